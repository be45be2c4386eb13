/*
 * Builds the game's scene and its prefabs in code: each object with its name, parent, active flag,
 * components, tags and the inspector fields the game's scripts read. Make, Path and ButtonObject
 * create objects, Prefab makes parentless objects that it registers with Host under a load path,
 * and Build wires the whole scene. Build makes every root inactive and turns the roots on only at
 * its very end, in the order they were made, so every field and sibling object is in place before
 * any scene script wakes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityHost;

/// <summary>
/// The scene and prefabs that Unity would load from its scene and prefab files: the objects with the game's
/// scripts, the inspector fields and tags. No game logic.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The parent is set before the active flag, so a child made active under an inactive root
    /// stays inactive in the hierarchy until that root is switched on.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each '/'-separated segment becomes a new child of the one before, and the deepest is
    /// returned: "Scroll/Viewport/Content" under bigMap gives Scroll, then Viewport, then Content,
    /// and returns Content. Nothing existing is looked up, so two calls sharing a prefix make two
    /// separate chains.
    /// </summary>
    static GameObject Path(GameObject parent, string path)
    {
        foreach (string name in path.Split('/')) parent = Make(name, parent);
        return parent;
    }

    static GameObject ButtonObject(string name, GameObject parent, bool active = true)
    {
        GameObject go = Make(name, parent, active);
        go.AddComponent<Button>();
        go.AddComponent<Image>();
        return go;
    }

    /// <summary>
    /// The object is named after the text past the last '/', so "prefabs/btn1" gives btn1, while a
    /// path with no '/' (LastIndexOf gives -1) keeps the whole string. Host gets the full path.
    /// Unlike Make, this sets no parent and calls no SetActive.
    /// </summary>
    static GameObject Prefab(string path)
    {
        var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        Host.Register(path, go);
        return go;
    }

    /// <summary>
    /// Adds an inactive ShowImg subtree under the given panel: a Text at the end of a Scroll View
    /// chain, a close button and a title text. SetPanel and UserAgreePanel each get their own copy.
    /// </summary>
    static void ShowImg(GameObject panel)
    {
        GameObject showImg = Make("ShowImg", panel, false);
        showImg.AddComponent<Image>();
        Path(showImg, "Scroll View/Viewport/Content/showtxt").AddComponent<Text>();
        Make("closeBtn", showImg).AddComponent<Button>();
        Make("titleTxt", showImg).AddComponent<Text>();
    }

    /// <summary>
    /// Each call makes a 1 by 1 sprite on a new texture, pivoted at its centre, that differs from
    /// the others only by its name.
    /// </summary>
    static Sprite Blank(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    public static void Build()
    {
        BuildPrefabs();
        var roots = new List<GameObject>();
        // Every root is made inactive and kept in roots, and the loop at the end turns them on in
        // the order they were added here.
        GameObject Root(string name)
        {
            GameObject go = Make(name, null, false);
            roots.Add(go);
            return go;
        }

        GameObject msgCenter = Root("MsgCenter");
        msgCenter.AddComponent<MsgCenter>();
        msgCenter.AddComponent<AcountManager>();
        GameObject bgAudio = Root("BgAudio");
        bgAudio.AddComponent<BgAudio>();
        bgAudio.AddComponent<AudioSource>();
        GameObject effectAudio = Root("EffectAudio");
        effectAudio.AddComponent<EffectAudio>();
        effectAudio.AddComponent<AudioSource>();
        GameObject loader = Root("Loader");
        loader.AddComponent<AssetLoader>();
        loader.AddComponent<GameAssets>();
        Root("LevelCtrl").AddComponent<LevelCtrl>();
        Camera camera = Root("Main Camera").AddComponent<Camera>();

        GameObject map = Root("Map");
        MapPanel mapPanel = map.AddComponent<MapPanel>();
        Make("prop", map);
        Make("base", map);

        GameObject charator = Root("Charator");
        CharatorCtrl charatorCtrl = charator.AddComponent<CharatorCtrl>();
        GameObject car = Make("New Sprite", charator);
        car.AddComponent<CharatorObj>();
        car.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
        car.AddComponent<SpriteRenderer>();
        // Caution gets no parent and is not added to roots, so once switched off here it stays
        // inactive; it is reached through CharatorCtrl.Caution.
        GameObject caution = Make("Caution");
        caution.SetActive(false);
        charatorCtrl.CharatorCar = car.transform;
        charatorCtrl.Caution = caution;

        GameObject canvasObject = Root("Canvas");
        canvasObject.tag = "Canvas";
        Canvas canvas = canvasObject.AddComponent<Canvas>();
        canvas.worldCamera = camera;
        canvasObject.AddComponent<Setplatom>().platformEnum = PlatformEnum.ANDROID;

        // The level map and settings.
        GameObject bigMap = Make("BigMapPanel", canvasObject);
        bigMap.AddComponent<BigMapPanel>();
        GameObject levels = Path(bigMap, "Scroll/Viewport/Content");
        // Makes level1Btn to level6Btn, each a button with an Image child; i <= 2 leaves only
        // level1Btn and level2Btn active.
        for (int i = 1; i <= 6; i++)
            Make("Image", ButtonObject("level" + i + "Btn", levels, i <= 2));
        Make("biao", bigMap).AddComponent<BigMapBiao>();
        ButtonObject("SetBtn", bigMap);
        GameObject setPanel = Make("SetPanel", bigMap, false);
        setPanel.AddComponent<SetPanel>();
        ButtonObject("effectBtn", setPanel);
        ButtonObject("bgMusicBtn", setPanel);
        Make("effectSlider", setPanel).AddComponent<Slider>();
        Make("bgMusicSlider", setPanel).AddComponent<Slider>();
        foreach (string name in new[] { "closeBtn", "exitSysBtn", "switchAcountBtn", "UserAgreeBtn", "PrivacyPolicyBtn" })
            Make(name, setPanel).AddComponent<Button>();
        foreach (string name in new[] { "effectImg1", "voiceImg2", "effectImg3", "voiceImg4" })
            Path(setPanel, name + "/Image").AddComponent<Image>();
        ShowImg(setPanel);
        Make("ExpectPanel", bigMap, false);

        // The level: program, result and lose panels.
        GameObject mainPanel = Make("mainPanel", canvasObject, false);
        // MaskRect and RuningMaskPanel hang off the canvas rather than mainPanel, so whether they
        // show does not depend on mainPanel.
        GameObject maskRect = Make("MaskRect", canvasObject, false);
        maskRect.AddComponent<Image>();
        // The controller can go on before GuidanceEventPenetrate because MaskRect is inactive: as
        // in Unity, its Awake, which fetches that component, runs only once the object is active,
        // by which time both are present.
        maskRect.AddComponent<RectGuidanceController>();
        maskRect.AddComponent<GuidanceEventPenetrate>();
        GameObject runningMask = Make("RuningMaskPanel", canvasObject, false);
        GameObject left = Make("leftPanel", mainPanel);
        left.AddComponent<leftPanel>();
        GameObject retBtn = Make("retBtn", left);
        retBtn.AddComponent<Button>();
        GameObject runBtn = Make("runBtn", left);
        Button run = runBtn.AddComponent<Button>();
        runBtn.AddComponent<Image>();

        GameObject codePanel = Make("codePanel", mainPanel);
        codePanel.AddComponent<CodePanel>();
        GameObject selectPanel = Make("SelectPanel", codePanel);
        selectPanel.tag = "SelectPanel";
        GameObject selectContent = Path(selectPanel, "Scroll View/Viewport/Content");
        // The direction units are kept by enum so the tutorial wiring near the end can fetch
        // forward and right; backBtn gets no unit.
        var directions = new Dictionary<btnEnum, GameObject>();
        foreach (btnEnum direction in new[] { btnEnum.forwordBtn, btnEnum.rightBtn, btnEnum.leftBtn })
        {
            GameObject unit = Make(direction.ToString(), selectContent);
            unit.AddComponent<SelectDirectionUnit>().directionId = direction;
            unit.AddComponent<Image>();
            Path(unit, "countImg/Text").AddComponent<Text>();
            directions[direction] = unit;
        }
        foreach (countEnum count in new[] { countEnum.twoBtn, countEnum.threeBtn, countEnum.fourBtn, countEnum.fiveBtn })
        {
            GameObject unit = Make(count.ToString(), selectContent);
            // The enum value is the count, from twoBtn = 2 to fiveBtn = 5.
            unit.AddComponent<DragCount>().countenum = count;
            unit.AddComponent<Image>();
        }
        GameObject executePanel = Make("ExecutePanel", codePanel);
        executePanel.tag = "ExecutePanel";
        // In the host's layout, the active children of Content stack 120 apart (cell height 110
        // plus spacing 10), at y = 0, -120, -240 and so on.
        GridLayoutGroup grid = Path(executePanel, "Scroll View/Viewport/Content").AddComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(365, 110);
        grid.spacing = new Vector2(0, 10);
        // twoBtn and dragBtn sit directly under ExecutePanel, outside Content, so the grid never
        // places them; both start inactive.
        Make("Text", Make("twoBtn", executePanel, false)).AddComponent<Text>();
        Make("directionBtn", Make("dragBtn", executePanel, false)).AddComponent<Image>();
        GameObject trash = Make("trashPanel", codePanel);
        trash.tag = "trashPanel";
        Make("ImgClose", trash, false);
        Make("imgOpen", trash, false);

        GameObject result = Make("resultPanel", mainPanel);
        result.AddComponent<resultPanel>().RuningMaskPanel = (RectTransform)runningMask.transform;
        foreach (string name in new[] { "exitBtn", "nextBtn", "restartBtn" }) Make(name, result).AddComponent<Button>();
        GameObject stars = Make("starsPanel", result);
        for (int i = 1; i <= 3; i++) Make("star" + i, stars).AddComponent<Image>();

        GameObject lose = Make("LosePanel", mainPanel, false);
        LosePanel losePanel = lose.AddComponent<LosePanel>();
        GameObject reallyLose = Make("RealyLosePanel", lose);
        Make("exitBtn", reallyLose).AddComponent<Button>();
        Make("restartBtn", reallyLose).AddComponent<Button>();
        GameObject cautionImg = Make("cautionImg", lose, false);
        Make("Text", cautionImg).AddComponent<Text>();
        losePanel.cautionImg = cautionImg.AddComponent<Image>();
        // Charator is the car object, the same one CharatorCtrl holds as CharatorCar.
        losePanel.Charator = car;
        losePanel.CautionPanelCanvas = canvas;
        losePanel.RuningMaskPanel = (RectTransform)runningMask.transform;
        mapPanel.resultPanel = result;
        mapPanel.LosePanel = lose;

        GameObject prompt = Make("PromptPanel", mainPanel);
        prompt.AddComponent<PromptPanel>();
        GameObject promptText = Make("Text", prompt);
        promptText.AddComponent<Text>();
        promptText.AddComponent<CanvasGroup>();

        // Guidance, dialogue and the first-launch agreement.
        ButtonObject("ChangedBtn", canvasObject);

        GameObject guide = Make("GuidePanel", canvasObject);
        GuidePanel guidePanel = guide.AddComponent<GuidePanel>();
        GameObject hand = Make("HandImg", guide, false);
        HandImg handImg = hand.AddComponent<HandImg>();
        hand.AddComponent<Image>();
        // Ten frames named shou1 to shou10; i + 1 turns the zero-based index into the name's
        // number.
        handImg.imgs = new Sprite[10];
        for (int i = 0; i < 10; i++) handImg.imgs[i] = Blank("shou" + (i + 1));
        // Resources.Load gives null for a path it cannot find, so a missing texture leaves a null
        // entry.
        handImg.imgs_click = new[] { Resources.Load<Sprite>("texture/shouzhi"), Resources.Load<Sprite>("texture/shouzhi2") };

        GameObject chat = Make("ChatPanel", canvasObject, false);
        chat.AddComponent<ChatPanel>();
        // role and car each get an inactive kuangImg box holding a button and a text, plus an
        // inactive face image; only carImg also gets carImgCtrl.
        foreach (string who in new[] { "role", "car" })
        {
            GameObject box = Make(who + "kuangImg", chat, false);
            box.AddComponent<Button>();
            Make("btn", box).AddComponent<Button>();
            Make("Text", box).AddComponent<Text>();
            GameObject face = Make(who + "Img", chat, false);
            face.AddComponent<Image>();
            if (who == "car") face.AddComponent<carImgCtrl>();
        }
        Make("bgPanel", chat);
        Make("SkipBtn", chat, false).AddComponent<Button>();

        GameObject winCondition = Make("WinConditionPanel", canvasObject, false);
        winCondition.AddComponent<WinConditionPanel>();
        Make("closeBtn", winCondition).AddComponent<Button>();

        GameObject agree = Make("UserAgreePanel", canvasObject, false);
        agree.AddComponent<UserAgreePanel>();
        GameObject textBtn = Make("textBtn", agree);
        Make("UserAgreeBtn", textBtn).AddComponent<Button>();
        Make("PrivacyPolicyBtn", textBtn).AddComponent<Button>();
        Make("NoUseBtn", agree).AddComponent<Button>();
        Make("AgreeBtn", agree).AddComponent<Button>();
        ShowImg(agree);

        // Level 1's tutorial hand follows the begin-drags of forward and right.
        var forward = directions[btnEnum.forwordBtn];
        var right = directions[btnEnum.rightBtn];
        // Each Hook adds its own EventTrigger, so a begin-drag on forward calls OnBeginDrag1 and
        // one on right calls OnBeginDrag2.
        Hook(forward, guidePanel.OnBeginDrag1);
        Hook(right, guidePanel.OnBeginDrag2);
        // The Buttons for forward and right are added here, since the unit loop gave them none;
        // the order is forward, right, run.
        guidePanel.destiBtn = new[] { forward.AddComponent<Button>(), right.AddComponent<Button>(), run };
        guidePanel.MaskRect = (RectTransform)maskRect.transform;
        guidePanel.HandImg = (RectTransform)hand.transform;
        guidePanel.ChatPanel = (RectTransform)chat.transform;
        guidePanel.WinConditionPanel = (RectTransform)winCondition.transform;
        guidePanel.map = map;

        // The roots switch on in creation order; objects made inactive above, such as mainPanel,
        // SetPanel and ChatPanel, stay off.
        foreach (GameObject root in roots) root.SetActive(true);
    }

    static void Hook(GameObject target, System.Action call)
    {
        var entry = new EventTrigger.Entry { eventID = EventTriggerType.BeginDrag };
        entry.callback.AddListener(data => call());
        target.AddComponent<EventTrigger>().triggers.Add(entry);
    }

    static void BuildPrefabs()
    {
        // The host counts a trigger overlap when the centres are closer than half the summed box
        // sizes on both x and y, so against the car's 1 by 1 box this 1.77 box overlaps under
        // (1.77 + 1) / 2 = 1.385 on each axis.
        GameObject mapUnit = Prefab("prefabs/mapUnit");
        mapUnit.AddComponent<SpriteRenderer>();
        mapUnit.AddComponent<MapUnit>();
        mapUnit.AddComponent<BoxCollider>().size = new Vector3(1.77f, 1.77f, 1);

        GameObject btn = Prefab("prefabs/btn1");
        btn.AddComponent<DragUnit>();
        btn.AddComponent<Image>();
        Make("directionBtn", btn).AddComponent<Image>();
        GameObject countBtn = Make("countBtn", btn);
        countBtn.AddComponent<Image>();
        countBtn.AddComponent<Outline>();
        Make("Text", countBtn).AddComponent<Text>();
        Make("bgImg", btn).AddComponent<Image>();

        Prefab("prefabs/btn_kuang").AddComponent<Image>();
    }
}
