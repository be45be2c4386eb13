/*
 * Plays the game's main jobs end to end through the Play helpers. Each test starts from a wiped
 * prefs file through Launch, sometimes seeding prefs such as firstUserApp or completeLevel, then
 * clicks, drags and waits on the host clock before checking scene objects by path. Relaunch builds
 * a fresh scene over the prefs saved so far, which is how tests check what survives a restart.
 * Enter already spends three seconds, and Run drops repeat blocks at -120 times the block's index.
 * Disposal asserts the host logged no exceptions, so a test also fails on any error the game
 * throws.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

/// <summary>One test a job of the game, played through the example's scene.</summary>
public class JobTests : Play
{
    [Fact]
    public void StartShowsTheAgreementOnFirstLaunchOnlyAndPlaysMusicWhenSwitchedOn()
    {
        // With no prefs this is a first launch: the agreement panel opens over the map, and with
        // no saved music switch the background source stays silent.
        Launch();
        Assert.True(Active("Canvas/UserAgreePanel"));
        Assert.True(Active("Canvas/BigMapPanel"));
        Assert.False(Get<AudioSource>("BgAudio").isPlaying);

        // Both music prefs are written before Relaunch, so the assertions below show that startup
        // reads the switch and the volume; on this second launch the agreement no longer opens.
        PlayerPrefs.SetInt("bgMusicOnOff", 1);
        PlayerPrefs.SetFloat("bgMusicSize", 0.5f);
        Relaunch();
        Assert.False(Active("Canvas/UserAgreePanel"));
        AudioSource music = Get<AudioSource>("BgAudio");
        Assert.True(music.isPlaying);
        // Comparing a tuple checks the clip name and the volume in one assertion and reports both
        // on failure.
        Assert.Equal(("bg", 0.5f), (music.clip.name, music.volume));
    }

    [Fact]
    public void AgreementShowsItsTextsAndAgreeClosesIt()
    {
        Launch();
        // The trailing slash lets the child paths below be appended directly.
        const string panel = "Canvas/UserAgreePanel/";
        Click(panel + "textBtn/UserAgreeBtn");
        Assert.Equal("《用户协议》", TextOf(panel + "ShowImg/titleTxt"));
        // The shown text must match the bundled agreement file exactly; the relative path is read
        // from the test's working directory.
        Assert.Equal(File.ReadAllText("Resources/file/UserAgreement.txt"), TextOf(panel + "ShowImg/Scroll View/Viewport/Content/showtxt"));
        // Closing hides only the text view, so the privacy button can be tested on the same panel
        // straight after.
        Click(panel + "ShowImg/closeBtn");
        Assert.False(Active(panel + "ShowImg"));
        Click(panel + "textBtn/PrivacyPolicyBtn");
        Assert.Equal("《隐私保护指引》", TextOf(panel + "ShowImg/titleTxt"));
        // Agreeing closes the whole panel without requesting a quit, unlike the refuse button in
        // the next test.
        Click(panel + "AgreeBtn");
        Assert.False(Active("Canvas/UserAgreePanel"));
        Assert.False(Host.QuitRequested);
    }

    [Fact]
    public void AgreementOnXiaomiOpensTheAddressesAndRefusingQuits()
    {
        Launch();
        // The platform is switched after launch, so the privacy button must read it at click time;
        // on this platform the click logs an OpenURL and the in-game text view stays hidden.
        Setplatom.instance.platformEnum = PlatformEnum.ANDROID_XIAOMI;
        Click("Canvas/UserAgreePanel/textBtn/PrivacyPolicyBtn");
        Assert.Contains("OpenURL https://policy.example/policy/privacyPolicy.html", Host.Log);
        Assert.False(Active("Canvas/UserAgreePanel/ShowImg"));
        // Refusing the agreement requests a quit from the host.
        Click("Canvas/UserAgreePanel/NoUseBtn");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void LevelMapLocksLevelsUntilThePreviousIsWonAndKeepsProgress()
    {
        // completeLevel 1 means level 1 is won, so level 2 is playable while level 3 stays
        // disabled and shows the guanka2 sprite.
        Launch(("firstUserApp", 1), ("completeLevel", 1));
        Assert.True(Get<Button>(Levels + "level2Btn").interactable);
        Assert.False(Get<Button>(Levels + "level3Btn").interactable);
        Assert.Equal("guanka2", SpriteOf(Levels + "level3Btn"));
        // At this progress buttons one to five are active and the sixth is hidden.
        Assert.Equal(new[] { true, true, true, true, true, false },
            Enumerable.Range(1, 6).Select(i => Active(Levels + "level" + i + "Btn")));

        // Entering a level swaps the map panel for the main panel and records the level number on
        // LevelCtrl.
        Click(Levels + "level2Btn");
        Assert.True(Active("Canvas/mainPanel"));
        Assert.False(Active("Canvas/BigMapPanel"));
        Assert.Equal(2, LevelCtrl.Instance.CurrentLevel);
    }

    [Fact]
    public void SettingsAreAppliedAndKeptAcrossLaunches()
    {
        Launch(("firstUserApp", 1));
        Click("Canvas/BigMapPanel/SetBtn");
        // Each button click switches its source on, and each slider then sets that source's volume
        // at once.
        Click("Canvas/BigMapPanel/SetPanel/effectBtn");
        Host.Slide("Canvas/BigMapPanel/SetPanel/effectSlider", 0.3f);
        Click("Canvas/BigMapPanel/SetPanel/bgMusicBtn");
        Host.Slide("Canvas/BigMapPanel/SetPanel/bgMusicSlider", 0.6f);
        Assert.Equal(0.3f, Get<AudioSource>("EffectAudio").volume);
        Assert.True(Get<AudioSource>("BgAudio").isPlaying);
        Assert.Equal(0.6f, Get<AudioSource>("BgAudio").volume);
        // NameStr is written directly so the account switch can be seen clearing it to an empty
        // string.
        PlayerPrefs.SetString("NameStr", "kid");
        Click("Canvas/BigMapPanel/SetPanel/switchAcountBtn");
        Assert.Equal("", PlayerPrefs.GetString("NameStr"));
        Click("Canvas/BigMapPanel/SetPanel/closeBtn");
        Assert.False(Active("Canvas/BigMapPanel/SetPanel"));

        // After Relaunch the settings panel must show the saved effect volume and the kai and
        // music_ON sprites, and the music comes back at its saved volume.
        Relaunch();
        Click("Canvas/BigMapPanel/SetBtn");
        Assert.Equal(0.3f, Get<Slider>("Canvas/BigMapPanel/SetPanel/effectSlider").value);
        Assert.Equal("kai", SpriteOf("Canvas/BigMapPanel/SetPanel/effectBtn"));
        Assert.Equal("music_ON", SpriteOf("Canvas/BigMapPanel/SetPanel/effectImg1/Image"));
        Assert.Equal(0.6f, Get<AudioSource>("BgAudio").volume);
        // Exit from settings requests a quit, the same result the refuse and Escape paths give.
        Click("Canvas/BigMapPanel/SetPanel/exitSysBtn");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void LevelSetupBuildsTheMapPlacesTheCarAndSetsTheBlocks()
    {
        // completeLevel 2 unlocks levels two and three so either can be entered directly.
        Launch(("firstUserApp", 1), ("completeLevel", 2));
        Click(Levels + "level2Btn");
        // Level 2 lays out 36 base tiles and creates its props in the order 23, 50, 54.
        Assert.Equal(36, Find("Map/base").transform.childCount);
        Assert.Equal(new[] { "23", "50", "54" }, Enumerable.Range(0, 3).Select(i => Find("Map/prop").transform.GetChild(i).name));
        Transform car = Find("Charator/New Sprite").transform;
        // The car starts on the tile of prop 50, turned to 270 degrees.
        Assert.Equal(Find("Map/prop/50").transform.localPosition, car.localPosition);
        Assert.Equal(270, car.localEulerAngles.z);
        // Level 2 offers four left blocks and the five repeat block, and on entry the mask and win
        // condition panel cover the board.
        Assert.Equal("4", TextOf(Select + "leftBtn/countImg/Text"));
        Assert.True(Active(Select + "fiveBtn"));
        Assert.True(Active("Canvas/MaskRect"));
        Assert.True(Active("Canvas/WinConditionPanel"));

        // Going back and entering level 1 shows that counts and repeat blocks are set per level:
        // there the forward count badge and the two repeat block are hidden.
        Click("Canvas/mainPanel/leftPanel/retBtn");
        Click(Levels + "level1Btn");
        Assert.False(Active(Select + "forwordBtn/countImg"));
        Assert.False(Active(Select + "twoBtn"));
    }

    [Fact]
    public void WinConditionStartsTheTimerAndOpensTheDialogueOrLiftsTheMask()
    {
        Launch(("firstUserApp", 1), ("completeLevel", 2));
        Click(Levels + "level3Btn");
        // The 30 second wait before closing makes the checks at 89 and 91 seconds after the close
        // count from the close rather than from entry; level 3 has no dialogue, so the close also
        // lifts the mask.
        Wait(30);
        Click("Canvas/WinConditionPanel/closeBtn");
        Assert.False(Active("Canvas/WinConditionPanel"));
        Assert.False(Active("Canvas/MaskRect"));
        Wait(89);
        Assert.True(LevelCtrl.Instance.IsAddTimeStar());
        Wait(2);
        Assert.False(LevelCtrl.Instance.IsAddTimeStar());

        Click("Canvas/mainPanel/leftPanel/retBtn");
        Click(Levels + "level1Btn");
        // On level 1 the close opens the dialogue instead, and its first line has finished typing
        // within two seconds.
        Click("Canvas/WinConditionPanel/closeBtn");
        Wait(2);
        Assert.Equal("你好，我是GiGi！", TextOf("Canvas/ChatPanel/rolekuangImg/Text"));
    }

    [Fact]
    public void DialogueTypesLinesAndTheTutorialHandFollowsTheFirstProgram()
    {
        Launch(("firstUserApp", 1));
        Click(Levels + "level1Btn");
        Click("Canvas/WinConditionPanel/closeBtn");
        string box = "Canvas/ChatPanel/rolekuangImg/";
        // Just after the close the first line is still typing, so the first click completes it at
        // once and the second moves on to the car's line.
        Assert.NotEqual("你好，我是GiGi！", TextOf(box + "Text"));
        Click(box + "btn");
        Assert.Equal("你好，我是GiGi！", TextOf(box + "Text"));
        Click(box + "btn");
        Wait(1);
        Assert.Equal("我是小车卡卡。", TextOf("Canvas/ChatPanel/carkuangImg/Text"));
        Assert.Equal("1", SpriteOf("Canvas/ChatPanel/carImg"));
        // Skip jumps the tutorial straight to chat step 9.
        Click("Canvas/ChatPanel/SkipBtn");
        Assert.Equal(9, Get<GuidePanel>("Canvas/GuidePanel").chatId);

        GuidePanel guide = Get<GuidePanel>("Canvas/GuidePanel");
        // Five guided drags advance btn_i one per block, and the hand stays visible to lead the
        // next one.
        foreach (string block in new[] { "forwordBtn", "forwordBtn", "forwordBtn", "rightBtn", "forwordBtn" }) Drag(block);
        Assert.Equal(5, guide.btn_i);
        Assert.True(Active("Canvas/GuidePanel/HandImg"));
        // After the sixth forward block the hand moves to the run button's position plus the
        // guide's offset.
        Drag("forwordBtn");
        Assert.Equal(Find("Canvas/mainPanel/leftPanel/runBtn").transform.position + guide.offset_vec, Find("Canvas/GuidePanel/HandImg").transform.position);
        // Running the guided program lifts the mask and hides the hand.
        Click("Canvas/mainPanel/leftPanel/runBtn");
        Assert.False(Active("Canvas/MaskRect"));
        Assert.False(Active("Canvas/GuidePanel/HandImg"));
    }

    [Fact]
    public void WritingTheProgramUsesUpBlocksSetsRepeatsAndTrashGivesThemBack()
    {
        Launch(("firstUserApp", 1), ("completeLevel", 2));
        Enter(3);
        Drag("forwordBtn");
        Drag("forwordBtn");
        // Dropping at -120 targets the second program block, the same height Run uses for index 1,
        // so the repeat lands on it and not on the first.
        Drag("threeBtn", -120);
        // Level 3 starts with four forward blocks: two used leaves 2, and removing one below
        // brings it back to 3.
        Assert.Equal("2", TextOf(Select + "forwordBtn/countImg/Text"));
        Transform program = Find(Program).transform;
        Assert.Equal(new[] { "1", "3" }, Enumerable.Range(0, 2).Select(i => program.GetChild(i).Find("countBtn/Text").GetComponent<Text>().text));

        // Dragging the first program block 900 units down removes it, and the next frame lets the
        // layout and count update.
        Host.Drag(Program + "/" + program.GetChild(0).name, 0, -900);
        Host.Frame();
        Assert.Equal(1, program.childCount);
        Assert.Equal("3", TextOf(Select + "forwordBtn/countImg/Text"));
    }

    [Fact]
    public void RunningDrivesTheCarMakesChestsVanishAndHighlightsTheCurrentBlock()
    {
        Launch(("firstUserApp", 1), ("completeLevel", 2));
        Enter(3);
        // The level 3 winning program; 0.1 seconds in, the first block glows and run is disabled
        // until the run ends.
        Run("F2", "L", "F3");
        Wait(0.1f);
        Transform program = Find(Program).transform;
        Assert.Equal("kuang_faguang", program.GetChild(0).Find("bgImg").GetComponent<Image>().sprite.name);
        Assert.False(Get<Button>("Canvas/mainPanel/leftPanel/runBtn").interactable);
        // By 1.6 seconds the first block is back to daimakuang, the third glows, prop 21 on the
        // path is gone and prop 10 off the path remains.
        Wait(1.5f);
        Assert.Equal("daimakuang", program.GetChild(0).Find("bgImg").GetComponent<Image>().sprite.name);
        Assert.Equal("kuang_faguang", program.GetChild(2).Find("bgImg").GetComponent<Image>().sprite.name);
        Assert.False(Active("Map/prop/21"));
        Assert.True(Active("Map/prop/10"));
    }

    [Fact]
    public void WinningShowsTheResultSavesTheLevelAndGoesOn()
    {
        Launch(("firstUserApp", 1));
        Enter(1);
        Run("F", "F", "F", "R", "F", "F");
        // WaitFor polls frames until the win clip plays; the result panel then appears between 1.9
        // and 2.0 seconds later.
        WaitFor(() => Get<AudioSource>("BgAudio").clip?.name == "win");
        Wait(1.9f);
        Assert.False(Active("Canvas/mainPanel/resultPanel"));
        Wait(0.1f);
        Assert.True(Active("Canvas/mainPanel/resultPanel"));
        // Winning level 1 saves completeLevel as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("completeLevel"));
        // Restart stays on level 1, reopens the win condition panel and empties the program.
        Click("Canvas/mainPanel/resultPanel/restartBtn");
        Assert.Equal(1, LevelCtrl.Instance.CurrentLevel);
        Assert.True(Active("Canvas/WinConditionPanel"));
        Assert.Equal(0, Find(Program).transform.childCount);

        Click("Canvas/mainPanel/leftPanel/retBtn");
        // Level 2 is now playable on the map.
        Assert.True(Get<Button>(Levels + "level2Btn").interactable);
        Enter(1);
        Run("F", "F", "F", "R", "F", "F");
        Wait(6);
        // Next loads level 2, whose props include 54.
        Click("Canvas/mainPanel/resultPanel/nextBtn");
        Assert.Equal(2, LevelCtrl.Instance.CurrentLevel);
        Assert.True(Active("Map/prop/54"));
    }

    [Theory]
    [InlineData(1, new[] { "F" }, "还没到终点！")]
    [InlineData(2, new[] { "F5" }, "有路障走不了了！")]
    [InlineData(1, new[] { "F", "F", "F", "F" }, "没有路了！")]
    [InlineData(3, new[] { "R", "F" }, "超出地图边界了！")]
    [InlineData(2, new[] { "F3", "L", "F4" }, "超出终点了！")]
    public void LosingShowsItsCautionThenThePanel(int level, string[] program, string caution)
    {
        Launch(("firstUserApp", 1), ("completeLevel", 2));
        Enter(level);
        Run(program);
        // The caution and the fail music come first while run stays disabled; three seconds later
        // the final lose panel opens and run is enabled again.
        WaitFor(() => Active("Canvas/mainPanel/LosePanel/cautionImg"));
        Assert.Equal(caution, TextOf("Canvas/mainPanel/LosePanel/cautionImg/Text"));
        Assert.Equal("fail", Get<AudioSource>("BgAudio").clip.name);
        Assert.False(Get<Button>("Canvas/mainPanel/leftPanel/runBtn").interactable);
        Wait(3);
        Assert.True(Active("Canvas/mainPanel/LosePanel/RealyLosePanel"));
        Assert.True(Get<Button>("Canvas/mainPanel/leftPanel/runBtn").interactable);
    }

    [Fact]
    public void AfterLosingPlayAgainReloadsTheLevelAndExitGoesToTheMap()
    {
        Launch(("firstUserApp", 1), ("completeLevel", 2));
        Enter(2);
        // A single forward block loses on level 2; after four seconds the final lose panel is
        // open.
        Run("F");
        Wait(4);
        // Restart reloads level 2: the car is back on prop 50, the program is empty and all three
        // props exist again.
        Click("Canvas/mainPanel/LosePanel/RealyLosePanel/restartBtn");
        Assert.Equal(Find("Map/prop/50").transform.localPosition, Find("Charator/New Sprite").transform.localPosition);
        Assert.Equal(0, Find(Program).transform.childCount);
        Assert.Equal(3, Find("Map/prop").transform.childCount);
        // The level 2 winning program then wins on the reloaded board.
        Run("F3", "L", "F3");
        Wait(6);
        Assert.True(Active("Canvas/mainPanel/resultPanel"));
    }

    [Fact]
    public void ReturnGoesBackToTheMapAndClearsProgramAndMap()
    {
        Launch(("firstUserApp", 1), ("completeLevel", 2));
        Enter(3);
        Drag("forwordBtn");
        // Returning mid-level tears down the level: props, base tiles and program blocks are all
        // removed.
        Click("Canvas/mainPanel/leftPanel/retBtn");
        Assert.True(Active("Canvas/BigMapPanel"));
        Assert.False(Active("Canvas/mainPanel"));
        Assert.Equal(0, Find("Map/prop").transform.childCount);
        Assert.Equal(0, Find("Map/base").transform.childCount);
        Assert.Equal(0, Find(Program).transform.childCount);
    }

    [Fact]
    public void ClicksSoundOnlyWithEffectsOnAndJinglesReturnToTheMusic()
    {
        Launch(("firstUserApp", 1));
        Click("Canvas/BigMapPanel/SetBtn");
        // Opening settings plays no click because effects start switched off.
        Assert.False(Get<AudioSource>("EffectAudio").isPlaying);
        Click("Canvas/BigMapPanel/SetPanel/effectBtn");
        Click("Canvas/BigMapPanel/SetPanel/closeBtn");
        // After effects are switched on, the close click plays the click clip.
        Assert.Equal("click", Get<AudioSource>("EffectAudio").clip.name);
        Assert.True(Get<AudioSource>("EffectAudio").isPlaying);

        // A clip name dispatched on PLAY_BG_AUDIO plays as a short jingle: still fail after 0.9
        // seconds, back to bg by 1.1.
        MsgCenter.Instance.Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_BG_AUDIO, "fail");
        Wait(0.9f);
        Assert.Equal("fail", Get<AudioSource>("BgAudio").clip.name);
        Wait(0.2f);
        Assert.Equal("bg", Get<AudioSource>("BgAudio").clip.name);
        MsgCenter.Instance.Dispatch(AreaCode.AUDIO, AudioEvent.STOP_BG_AUDIO, null);
        Assert.False(Get<AudioSource>("BgAudio").isPlaying);
    }

    [Fact]
    public void PromptShowsItsTextInItsColourFadingInAndOut()
    {
        Launch(("firstUserApp", 1));
        Click(Levels + "level1Btn");
        // A PROMPT_MSG carries the text and its colour; here red shows as r 1 and g 0 at once.
        MsgCenter.Instance.Dispatch(AreaCode.UI, UIEvent.PROMPT_MSG, new PromptMsg("道具掉了", new Color(1, 0, 0)));
        Text text = Get<Text>("Canvas/mainPanel/PromptPanel/Text");
        CanvasGroup group = Get<CanvasGroup>("Canvas/mainPanel/PromptPanel/Text");
        Assert.Equal(("道具掉了", 1f, 0f), (text.text, text.color.r, text.color.g));
        // The text fades in fully within 0.6 seconds and out completely by 2.2.
        Wait(0.6f);
        Assert.True(group.alpha >= 1);
        Wait(1.6f);
        Assert.True(group.alpha <= 0);
    }

    [Fact]
    public void EscapeQuits()
    {
        Launch(("firstUserApp", 1));
        Host.Command("key Escape");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void ExpectPanelFollowsTheLastLevel()
    {
        // Winning level 3 from completeLevel 2 unlocks level 4, whose button opens the expect
        // panel on the map instead of a level.
        Launch(("firstUserApp", 1), ("completeLevel", 2));
        Enter(3);
        Run("F2", "L", "F3");
        Wait(6);
        Click("Canvas/mainPanel/resultPanel/exitBtn");
        Click(Levels + "level4Btn");
        Assert.True(Active("Canvas/BigMapPanel/ExpectPanel"));
    }
}
