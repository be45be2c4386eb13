/*
 * Checks the library layer and small scene scripts directly: assets read from the streaming
 * folder, local and in-memory data, the DOTween sequence helpers, reader lookup by content type,
 * the guidance mask's hit test and a few animated scripts. Most tests still Launch the scene first
 * so that singletons such as GameAssets exist, and files written to disk are deleted again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using JsonFx.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

/// <summary>The library jobs and the small scripts, run in the example's scene.</summary>
public class LibraryTests : Play
{
    /// <summary>
    /// The asset test creates files under this path and deletes the whole folder in its finally
    /// block.
    /// </summary>
    static readonly string streaming = Application.streamingAssetsPath;

    [Fact]
    public void AssetLoadingLoadsTheBundlesReportsProgressAndCallsBack()
    {
        Launch(("firstUserApp", 1));
        Directory.CreateDirectory(streaming + "/datas");
        Directory.CreateDirectory(streaming + "/spriteSheet");
        File.WriteAllText(streaming + "/datas/words.obj", "hello");
        File.WriteAllText(streaming + "/datas/notes.txt", "ignored");
        // Only words.obj and the sheet are expected to load; notes.txt shows other extensions are
        // skipped, and the sheet's slash becomes a dash in the sprite name.
        File.WriteAllText(streaming + "/spriteSheet/ui.sheet", "# made by hand\nicons/play;0;0;10;10;0.5;0.5\n");
        try
        {
            bool called = false;
            // The flag is checked right after the call, so initStarpRes must finish loading and
            // call back before it returns.
            GameAssets.instance.initStarpRes(() => called = true);
            Assert.True(called);
            AssetManager assets = GameAssets.instance.assetManager;
            Assert.Equal("hello", assets.getObject<string>("words"));
            Assert.Null(assets.getObject<string>("notes"));
            Assert.Equal("icons-play", assets.getSprite("icons-play").name);
            Assert.Null(assets.getSprite("icons/play"));
        }
        finally { Directory.Delete(streaming, true); }
    }

    [Fact]
    public void LocalDataKeepsObjectsAcrossLaunchesAndReadsConfigsOnce()
    {
        Launch(("firstUserApp", 1));
        // Saved objects go to prefs, which Relaunch keeps, so the level survives the restart.
        CacheData.saveLocalObject("best", new Level { LevelId = 2, BaseMapInt = "4,4" });
        Relaunch();
        Level best = CacheData.getLocalObject<Level>("best");
        Assert.Equal((2, "4,4"), (best.LevelId, best.BaseMapInt));
        Assert.Null(CacheData.getLocalObject<Level>("none"));
        // The same instance on two reads shows the config is read once and cached.
        Assert.Same(ReadInfo.GetChat2, ReadInfo.GetChat2);
        CacheData.saveRAMData("seen", 1);
        // Saving a RAM key again overwrites it, so the later value wins.
        CacheData.saveRAMData("seen", 2);
        Assert.Equal(2, CacheData.getRAMData<int>("seen"));
        Assert.Equal("CodeAara", ReadInfo.GetChat["15"].HighLight);
        Assert.Equal(3, ReadInfo.GetLevel["3"].AddStarStep);
        // Clearing local data removes the saved object as well.
        CacheData.clearLocalData();
        Assert.Null(CacheData.getLocalStr("best"));
    }

    [Fact]
    public void SequenceToolMovesWaitsRepeatsAndFadesOnDOTween()
    {
        Launch(("firstUserApp", 1));
        Transform box = new GameObject("box").transform;
        // The one second move to x 10 is checked halfway at 5 and again at the end.
        box.AddBaseLocalMove(new Vector3(10, 0, 0), 1);
        int repeats = 0;
        var calls = new List<string>();
        // Frame timing varies, so the repeated action is only required to run three to five times
        // in the first half second.
        SequenceTool.RepeatExcuteAct(0.1f, 0.5f, _ => repeats++);
        SequenceTool.WaitTime(0.4f, () => calls.Add("begin"), () => calls.Add("end"));
        // A fade in multiple mode starts paused; each PlayTween toggles direction, to 0 and then
        // back to 1.
        CanvasGroup group = box.gameObject.AddComponent<CanvasGroup>().AddMutipleFade(0.2f, SequenceTool.PlayMode.multiple);
        box.AddRotate(90, 0.2f);
        Image image = box.gameObject.AddComponent<Image>();
        // The single fade is paused and restarted with PlayTween, reaching alpha 0 within the 0.5
        // second wait.
        image.AddSingleFade(0.2f, 0).Pause();
        image.PlayTween();
        Wait(0.5f);
        Assert.Equal(90, box.localEulerAngles.z, 0.01);
        Assert.Equal(0, image.color.a);
        Assert.Equal(5, box.localPosition.x, 0.1);
        Assert.Equal(new[] { "begin", "end" }, calls);
        Assert.InRange(repeats, 3, 5);
        Assert.Equal(1, group.alpha);
        group.PlayTween();
        Wait(0.3f);
        Assert.Equal(0, group.alpha);
        group.PlayTween();
        Wait(0.3f);
        Assert.Equal(1, group.alpha);
        Wait(0.6f);
        Assert.Equal(10, box.localPosition.x);
    }

    /// <summary>
    /// Stub reader carrying only the content type the provider matches on.
    /// </summary>
    class Reader : IDataReader
    {
        public string ContentType { get; set; }
    }

    [Fact]
    public void DataReaderProviderFindsTheReaderForAContentTypeHeader()
    {
        var json = new Reader { ContentType = "application/json" };
        var newer = new Reader { ContentType = "text/xml" };
        var provider = new DataReaderProvider(new[] { new Reader { ContentType = "" }, new Reader { ContentType = "text/xml" }, json, newer });
        // Matching ignores case, parameters after a semicolon and surrounding spaces; of two
        // text/xml readers the later one is returned, and no match or null gives null.
        Assert.Same(json, provider.Find("Application/JSON; charset=utf-8"));
        Assert.Same(newer, provider.Find(" text/xml "));
        Assert.Null(provider.Find("text/plain"));
        Assert.Null(provider.Find(null));
    }

    [Fact]
    public void GuidanceMaskLetsTapsThroughOnlyInsideTheGuidedTarget()
    {
        Launch(("firstUserApp", 1));
        var penetrate = Get<GuidanceEventPenetrate>("Canvas/MaskRect");
        // With no target set, every point is valid, so the mask blocks taps everywhere.
        Assert.True(penetrate.IsRaycastLocationValid(new Vector2(300, 200), null));
        var run = (RectTransform)Find("Canvas/mainPanel/leftPanel/runBtn").transform;
        run.localPosition = new Vector3(300, 200, 0);
        run.sizeDelta = new Vector2(100, 50);
        // With the run button, 100 by 50, targeted at 300,200, the point 340,220 inside it is not
        // valid and the tap passes through, while 360,200 outside is still blocked.
        Get<GuidePanel>("Canvas/GuidePanel").SetTargetBtn(run.GetComponent<Button>());
        Assert.False(penetrate.IsRaycastLocationValid(new Vector2(340, 220), null));
        Assert.True(penetrate.IsRaycastLocationValid(new Vector2(360, 200), null));
    }

    [Fact]
    public void SmallScriptsBobTypeAndHoldTheirGrids()
    {
        Launch(("firstUserApp", 1), ("completeLevel", 2));
        Transform biao = Find("Canvas/BigMapPanel/biao").transform;
        // The map marker bobs between y 0 and 100, each half taking at most 0.6 seconds.
        WaitFor(() => biao.localPosition.y >= 100, 0.6f);
        WaitFor(() => biao.localPosition.y <= 0, 0.6f);
        Enter(2);
        Transform trophy = Find("Map/prop/23").transform;
        // Prop 23 bobs between about 0.611 and 0.809 within 1.1 seconds each way.
        WaitFor(() => trophy.localPosition.y >= 0.809f, 1.1f);
        WaitFor(() => trophy.localPosition.y <= 0.611f, 1.1f);

        var demo = new GameObject("demo");
        var typing = demo.AddComponent<test>();
        new GameObject("Text").transform.parent = demo.transform;
        Text text = demo.transform.Find("Text").gameObject.AddComponent<Text>();
        // The first Btn starts typing, partial after one second; a second Btn completes the text
        // at once.
        typing.Btn();
        Wait(1);
        Assert.InRange(text.text.Length, 1, 20);
        typing.Btn();
        Assert.EndsWith("或更多。", text.text);

        EditorMap editor = demo.AddComponent<EditorMap>();
        Host.Frame();
        // After one frame the map editor holds 36 cells; CustomArrays indexes as 0 by default and
        // the size constructor sets the array length.
        Assert.Equal(36, editor.mapInt.Length);
        Assert.Equal(0f, new CustomArrays()[3]);
        Assert.Equal(2, new CustomArrays(2).Array.Length);
    }

    [Fact]
    public void HandHintCyclesItsFrames()
    {
        Launch(("firstUserApp", 1));
        Enter(1);
        Drag("forwordBtn");
        HandImg hand = Get<HandImg>("Canvas/GuidePanel/HandImg");
        // The hand swaps frames roughly every 0.1 seconds, so two reads 0.1 apart differ.
        Wait(0.12f);
        Sprite first = Get<Image>("Canvas/GuidePanel/HandImg").sprite;
        Wait(0.1f);
        Assert.NotSame(first, Get<Image>("Canvas/GuidePanel/HandImg").sprite);
        Assert.Contains(first, hand.imgs);
        // ImgClick switches the cycle to the click frames.
        hand.ImgClick();
        Wait(0.12f);
        Assert.Contains(Get<Image>("Canvas/GuidePanel/HandImg").sprite, hand.imgs_click);
    }
}
