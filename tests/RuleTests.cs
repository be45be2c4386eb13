/*
 * Pins down the branches the game's jobs rest on: event routing in ManagerBase and MsgCenter,
 * sprite sheet parsing, the asset load queue, level unlocking, star rules, block counts, repeat
 * drops, restarted runs and the tutorial's steps. Several tests set fields such as
 * GuidePanel.chatId or level star limits directly to reach a branch without playing up to it, and
 * the shared level config is restored in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityHost;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests : Play
{
    class Receiver : MonoBase
    {
        public List<string> calls;
        /// <summary>
        /// Records name, code and message into a shared list, so one list shows the order across
        /// receivers.
        /// </summary>
        public override void Execute(int eventCode, object message) => calls.Add(name + eventCode + message);
    }

    [Fact]
    public void ManagersRouteCodesInRegistrationOrderAndWarnOnUnknownOnes()
    {
        Launch(("firstUserApp", 1));
        Host.Log.Clear();
        var calls = new List<string>();
        var manager = new GameObject("m").AddComponent<ManagerBase>();
        var a = new GameObject("a").AddComponent<Receiver>();
        var b = new GameObject("b").AddComponent<Receiver>();
        a.calls = b.calls = calls;
        // a is registered for codes 1 and 2 before b joins code 1, so code 1 calls a then b.
        manager.Add(new[] { 1, 2 }, a);
        manager.Add(1, b);
        manager.Execute(1, "x");
        manager.Execute(2, "y");
        Assert.Equal(new[] { "a1x", "b1x", "a2y" }, calls);
        // Removing a leaves code 2 without receivers, so executing it warns; removing from the
        // unknown code 7 logs the second warning.
        manager.Remove(2, a);
        manager.Execute(2, null);
        manager.Remove(7, a);
        Assert.Equal(new[] { "Warning: 没有注册：2", "Warning: 没有这个事件7注册" }, Host.Log.Where(l => l.StartsWith("Warning")));

        MsgCenter.Instance.Dispatch(AreaCode.ART, ArtEvent.FrameAnim, 1);
        MsgCenter.Instance.Dispatch(AreaCode.DESK, 1, null);
        // The count is still two, so dispatching to the ART and DESK areas logs no warnings.
        Assert.Equal(2, Host.Log.Count(l => l.StartsWith("Warning")));
    }

    [Fact]
    public void SpriteSheetSkipsCommentsRenamesSlashesAndStopsAtAShortLine()
    {
        // Blank, comment and meta lines are skipped, a/b is stored as a-b, and the short line ends
        // parsing, so late is never read.
        var sheet = new TPSpriteSheet(new Texture2D(), "\n# c\n:meta\na/b;1;2;3;4;0.5;0.5\na-b;9;9;9;9;0;0\nshort;1\nlate;0;0;1;1;0;0");
        Assert.NotNull(sheet.getSprite("a-b"));
        Assert.Null(sheet.getSprite("a/b"));
        Assert.Null(sheet.getSprite("late"));
        var assets = new AssetManager();
        // Sheet sprites are reachable through the manager only while the sheet is registered under
        // its name.
        assets.addTpSheet("s", sheet);
        Assert.Same(sheet.getSprite("a-b"), assets.getSprite("a-b"));
        assets.removeTpSheet("s");
        Assert.Null(assets.getSprite("a-b"));
    }

    [Fact]
    public void AssetQueueReportsProgressPerFileAndGoesOnPastAMissingOne()
    {
        Launch(("firstUserApp", 1));
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-assets");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "one.obj"), "1");
        var assets = new AssetManager();
        assets.enqueue(new FileInfo(Path.Combine(dir, "one.obj")));
        assets.enqueue(new FileInfo(Path.Combine(dir, "one.png")));
        assets.enqueueWithName("gone", "file://" + Path.Combine(dir, "gone.obj"));
        var progress = new List<float>();
        // With three queued entries progress is reported once, as 1, and the missing file only
        // leaves its name unloaded.
        assets.loadQueue(progress.Add);
        Assert.Equal(new[] { 1f }, progress);
        Assert.Equal("1", assets.getObject<string>("one"));
        Assert.Null(assets.getObject<string>("gone"));
        File.WriteAllText(Path.Combine(dir, "two.obj"), "2");
        // The queue can be filled and loaded again after a first load.
        assets.enqueue(new FileInfo(Path.Combine(dir, "two.obj")));
        assets.loadQueue(progress.Add);
        Assert.Equal("2", assets.getObject<string>("two"));
        Directory.Delete(dir, true);
    }

    [Theory]
    [InlineData(0, "guanka1", "guanka2", "guanka2", false, false)]
    [InlineData(2, "guanka1", "guanka1", "guanka1", true, true)]
    public void LevelButtonsFollowTheCompletedLevel(int complete, string one, string two, string three, bool second, bool third)
    {
        Launch(("firstUserApp", 1), ("completeLevel", complete));
        // completeLevel 0 leaves levels two and three with the guanka2 sprite and disabled; at 2
        // all three show guanka1 and are playable.
        Assert.Equal(new[] { one, two, three }, new[] { 1, 2, 3 }.Select(i => SpriteOf(Levels + "level" + i + "Btn")));
        Assert.Equal((second, third), (Get<Button>(Levels + "level2Btn").interactable, Get<Button>(Levels + "level3Btn").interactable));
        Assert.Equal(complete == 2, Active(Levels + "level3Btn/Image"));
    }

    /// <summary>
    /// Reads the three result stars' sprite names, null where no sprite is set.
    /// </summary>
    string[] Stars() => Enumerable.Range(0, 3).Select(i => SpriteOf("Canvas/mainPanel/resultPanel/starsPanel/star" + (i + 1))).ToArray();

    [Fact]
    public void StarsAreLostForTooManyBlocksOrTooMuchTimeButNeverOnLevelOne()
    {
        Launch(("firstUserApp", 1), ("completeLevel", 2));
        Enter(1);
        Wait(70);
        Run("F", "F", "F", "R", "F", "F");
        Wait(6);
        // On level 1 even a 70 second wait and six blocks keep stars two and three at
        // wujiaoxing_1.
        Assert.Equal(new[] { null, "wujiaoxing_1", "wujiaoxing_1" }, Stars());

        Click("Canvas/mainPanel/resultPanel/nextBtn");
        Click("Canvas/WinConditionPanel/closeBtn");
        Click("Canvas/ChatPanel/SkipBtn");
        Run("F", "F2", "L", "F3");
        Wait(6);
        // On level 2 this longer program costs the third star.
        Assert.Equal(new[] { null, "wujiaoxing_1", "xingxing_heo" }, Stars());

        Click("Canvas/mainPanel/resultPanel/nextBtn");
        Click("Canvas/WinConditionPanel/closeBtn");
        // Waiting 91 seconds with the longer program on level 3 costs both stars.
        Wait(91);
        Run("F", "F", "L", "F3");
        Wait(6);
        Assert.Equal(new[] { null, "xingxing_heo", "xingxing_heo" }, Stars());
        Assert.Equal(5, PlayerPrefs.GetInt("completeLevel"));

        Click("Canvas/mainPanel/resultPanel/restartBtn");
        Click("Canvas/WinConditionPanel/closeBtn");
        Run("F2", "L", "F3");
        Wait(6);
        // The quick short program on level 3 keeps both.
        Assert.Equal(new[] { null, "wujiaoxing_1", "wujiaoxing_1" }, Stars());

        Level three = ReadInfo.GetLevel["3"];
        // ReadInfo caches Level objects, so zeroed limits would leak into later tests without the
        // restore in finally.
        var limits = (three.AddStarTime, three.AddStarStep);
        (three.AddStarTime, three.AddStarStep) = (0, 0);
        try
        {
            Click("Canvas/mainPanel/resultPanel/restartBtn");
            Click("Canvas/WinConditionPanel/closeBtn");
            Wait(91);
            Run("F", "F", "L", "F3");
            Wait(6);
            // With both limits at 0, the slow long program keeps both stars, so 0 disables the
            // checks.
            Assert.Equal(new[] { null, "wujiaoxing_1", "wujiaoxing_1" }, Stars());
        }
        finally { (three.AddStarTime, three.AddStarStep) = limits; }
    }

    [Fact]
    public void DirectionCountsStopAtZeroAndLevelOneSpendsNone()
    {
        Launch(("firstUserApp", 1), ("completeLevel", 2));
        Enter(3);
        // Level 3 has four right blocks: the fifth drag adds nothing, the count stays at 0 and the
        // execute panel's drag button hides.
        for (int i = 0; i < 5; i++) Drag("rightBtn");
        Assert.Equal("0", TextOf(Select + "rightBtn/countImg/Text"));
        Assert.Equal(4, Find(Program).transform.childCount);
        Assert.False(Active("Canvas/mainPanel/codePanel/ExecutePanel/dragBtn"));

        Click("Canvas/mainPanel/leftPanel/retBtn");
        Enter(1);
        for (int i = 0; i < 5; i++) Drag("rightBtn");
        // On level 1 the same five drags all land, so counts are not spent there.
        Assert.Equal(5, Find(Program).transform.childCount);
    }

    [Fact]
    public void ACountDroppedAwayFromEveryBlockChangesNothing()
    {
        Launch(("firstUserApp", 1), ("completeLevel", 2));
        Enter(3);
        Drag("forwordBtn");
        // A five repeat dropped at -60 hits no block, leaving the count at 1 and the outline off.
        Drag("fiveBtn", -60);
        Assert.Equal("1", Find(Program).transform.GetChild(0).Find("countBtn/Text").GetComponent<Text>().text);
        Assert.False(Find(Program).transform.GetChild(0).Find("countBtn").GetComponent<Outline>().enabled);

        DragCount five = Get<DragCount>(Select + "fiveBtn");
        var pointer = new PointerEventData { position = new Vector2(0, 0) };
        // Calling the drag handlers directly replays the same drop without the host and must also
        // change nothing.
        five.OnBeginDrag(pointer);
        five.OnDrag(pointer);
        pointer.position = new Vector2(0, -60);
        five.OnDrag(pointer);
        five.OnEndDrag(pointer);
        Assert.Equal("1", Find(Program).transform.GetChild(0).Find("countBtn/Text").GetComponent<Text>().text);
    }

    [Fact]
    public void StartingAgainReplacesTheProgramStillPlaying()
    {
        Launch(("firstUserApp", 1), ("completeLevel", 2));
        Enter(3);
        Run("R", "R");
        // A second START_BTN while the program runs restarts it; RunList holds the two right
        // turns.
        MsgCenter.Instance.Dispatch(AreaCode.UI, UIEvent.START_BTN, null);
        Assert.Equal(new[] { 2, 2 }, Get<CodePanel>("Canvas/mainPanel/codePanel").RunList);
        // Game over comes between 0.8 and 1.2 seconds after the restart, timed from the new start.
        Wait(0.8f);
        Assert.False(LevelCtrl.Instance.IsGameOver);
        Wait(0.4f);
        Assert.True(LevelCtrl.Instance.IsGameOver);
    }

    [Fact]
    public void GuidingAgainClearsTheProgramAndShowsTheHiddenProp()
    {
        Launch(("firstUserApp", 1), ("completeLevel", 2));
        Enter(3);
        Drag("forwordBtn");
        // A deactivated prop named 33 stands in the level's props so the guide reset can be seen
        // reactivating it.
        var hidden = new GameObject("33");
        hidden.transform.parent = Find("Map/prop").transform;
        hidden.SetActive(false);
        MsgCenter.Instance.Dispatch(AreaCode.MAP, MapEvent.AGAIN_GUIDE, null);
        Host.Frame();
        Assert.True(hidden.activeSelf);
        Assert.Equal(0, Find(Program).transform.childCount);
    }

    [Fact]
    public void SkippingTheSecondDialogueClosesItAndTheFirstJumpsAhead()
    {
        Launch(("firstUserApp", 1), ("completeLevel", 2));
        Click(Levels + "level2Btn");
        Click("Canvas/WinConditionPanel/closeBtn");
        // Skipping level 2's dialogue closes it and lifts the mask together.
        Click("Canvas/ChatPanel/SkipBtn");
        Assert.False(Active("Canvas/ChatPanel"));
        Assert.False(Active("Canvas/MaskRect"));

        Click("Canvas/mainPanel/leftPanel/retBtn");
        Click(Levels + "level1Btn");
        Click("Canvas/WinConditionPanel/closeBtn");
        GuidePanel guide = Get<GuidePanel>("Canvas/GuidePanel");
        // From step 12, skip jumps ahead to step 15, hides the role box and sizes ChangedBtn to
        // 700 by 2016.
        guide.chatId = 12;
        Click("Canvas/ChatPanel/SkipBtn");
        Assert.Equal(15, guide.chatId);
        Assert.False(Active("Canvas/ChatPanel/rolekuangImg"));
        Assert.Equal(new Vector2(700, 2016), ((RectTransform)Find("Canvas/ChangedBtn").transform).sizeDelta);
    }

    [Fact]
    public void TutorialLinesFlashTheRoadAndHandTheTeachingToTheHand()
    {
        Launch(("firstUserApp", 1));
        Click(Levels + "level1Btn");
        Click("Canvas/WinConditionPanel/closeBtn");
        GuidePanel guide = Get<GuidePanel>("Canvas/GuidePanel");
        guide.chatId = 5;
        // The two second wait lets the line finish typing, so the click advances the step instead
        // of completing the text.
        Wait(2);
        Click("Canvas/ChatPanel/rolekuangImg/btn");
        Wait(0.3f);
        Assert.Equal(6, guide.chatId);
        bool seenOff = false;
        // Prop 24 flashes, so over 50 frames it must be seen switched off at least once.
        for (int i = 0; i < 50; i++) { Host.Frame(); seenOff |= !Find("Map/prop/24").activeSelf; }
        Assert.True(seenOff);

        guide.chatId = 10;
        Wait(2);
        Click("Canvas/ChatPanel/rolekuangImg/btn");
        Assert.Equal(11, guide.chatId);
        // From step 11 the hand and the running mask take over, and steps then advance by
        // themselves about every two seconds.
        Assert.False(Active("Canvas/ChatPanel/rolekuangImg"));
        Assert.True(Active("Canvas/GuidePanel/HandImg"));
        Assert.True(Active("Canvas/RuningMaskPanel"));
        Wait(2.1f);
        Assert.Equal(12, guide.chatId);
        Wait(2.1f);
        Assert.Equal(13, guide.chatId);
        Wait(1);
        Assert.Equal("原来这么简单！", TextOf("Canvas/ChatPanel/carkuangImg/Text"));
    }
}
