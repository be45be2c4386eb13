/*
 * Shows the level-select map. Start finds the six level buttons and a settings button, wires the
 * first three to EnterGame and the fourth to Expect, and reveals one content child per configured
 * level. Start then dispatches ENTER_BIGMAP, the code Awake binds. Execute handles it by setting
 * the sprite, marker Image and interactable state of the first three buttons from
 * LevelCtrl.Instance.CompleteLevel. Choosing a level stores it in LevelCtrl, shows mainPanel,
 * dispatches INIT_MAP and hides this panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BigMapPanel : UIBase
{
    /// <summary>
    /// The button references are assigned only in Start, so an ENTER_BIGMAP handled before Start
    /// would dereference null.
    /// </summary>
    Button level1Btn;
    Button level2Btn;
    Button level3Btn;
    Button level4Btn;
    Button level5Btn;
    Button level6Btn;
    Button SetBtn;

    /// <summary>
    /// This is a sibling of this panel, found through the parent. It is shown when a level is
    /// entered.
    /// </summary>
    Transform mainPanel;
    void Awake()
    {
        Bind(new int[] { UIEvent.ENTER_BIGMAP });
    }

    void Start()
    {

        // Only the entry count of this table is used, to decide how many content children to
        // reveal.
        Dictionary<string, Level> cfgs = ReadInfo.GetLevel;
        mainPanel = this.transform.parent.Find("mainPanel");
        level1Btn = transform.Find("Scroll/Viewport/Content/level1Btn").GetComponent<Button>();
        level2Btn = transform.Find("Scroll/Viewport/Content/level2Btn").GetComponent<Button>();
        level3Btn = transform.Find("Scroll/Viewport/Content/level3Btn").GetComponent<Button>();
        level4Btn = transform.Find("Scroll/Viewport/Content/level4Btn").GetComponent<Button>();
        level5Btn = transform.Find("Scroll/Viewport/Content/level5Btn").GetComponent<Button>();
        level6Btn = transform.Find("Scroll/Viewport/Content/level6Btn").GetComponent<Button>();

        SetBtn = this.transform.Find("SetBtn").GetComponent<Button>();

        level1Btn.onClick.AddListener(() => { EnterGame(1); });
        level2Btn.onClick.AddListener(() => { EnterGame(2); });
        level3Btn.onClick.AddListener(() => { EnterGame(3); });
        // The fourth button does not enter a level; it only runs Expect.
        level4Btn.onClick.AddListener(() => { Expect(); });
        SetBtn.onClick.AddListener(() =>
        {
            Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
            transform.Find("SetPanel").gameObject.SetActive(true);
        });
        // Revealing starts at child index 2. For example, with 3 configured levels, children 2, 3
        // and 4 are activated and children 0 and 1 are left as they are. Content needs at least
        // cfgs.Count + 2 children, or GetChild throws.
        for (int i = 0; i < cfgs.Count; i++)
        {
            transform.Find("Scroll/Viewport/Content").GetChild(i + 2).gameObject.SetActive(true);
        }
        // This is dispatched last, after every button is found, so the ENTER_BIGMAP handling in
        // Execute has non-null references.
        Dispatch(AreaCode.UI, UIEvent.ENTER_BIGMAP, null);

    }

    public override void Execute(int eventCode, object message)
    {
        base.Execute(eventCode, message);
        switch (eventCode)
        {
            case UIEvent.ENTER_BIGMAP:
                // The three checks unlock buttons progressively. CompleteLevel 0 makes only button
                // 1 interactable and shows its marker Image. A value of 1 unlocks buttons 1–2 and
                // moves the marker to button 2. A value of 2 or more unlocks all three with the
                // marker on button 3. A negative value matches no branch and leaves the buttons
                // unchanged.
                if (LevelCtrl.Instance.CompleteLevel == 0)
                {
                    level1Btn.GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/guanka1");
                    level1Btn.transform.Find("Image").gameObject.SetActive(true);
                    level2Btn.GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/guanka2");
                    level2Btn.transform.Find("Image").gameObject.SetActive(false);
                    level3Btn.GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/guanka2");
                    level3Btn.transform.Find("Image").gameObject.SetActive(false);
                    level1Btn.interactable = true;
                    level2Btn.interactable = false;
                    level3Btn.interactable = false;



                }
                if (LevelCtrl.Instance.CompleteLevel == 1)
                {
                    level1Btn.GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/guanka1");
                    level1Btn.transform.Find("Image").gameObject.SetActive(false);
                    level2Btn.GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/guanka1");
                    level2Btn.transform.Find("Image").gameObject.SetActive(true);
                    level3Btn.GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/guanka2");
                    level3Btn.transform.Find("Image").gameObject.SetActive(false);
                    level1Btn.interactable = true;
                    level2Btn.interactable = true;
                    level3Btn.interactable = false;


                }
                if (LevelCtrl.Instance.CompleteLevel >= 2)
                {
                    level1Btn.GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/guanka1");
                    level1Btn.transform.Find("Image").gameObject.SetActive(false);
                    level2Btn.GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/guanka1");
                    level2Btn.transform.Find("Image").gameObject.SetActive(false);
                    level3Btn.GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/guanka1");
                    level3Btn.transform.Find("Image").gameObject.SetActive(true);
                    level1Btn.interactable = true;
                    level2Btn.interactable = true;
                    level3Btn.interactable = true;

                }
                break;

        }



    }

    /// <summary>
    /// 进入关卡主界面
    /// </summary>
    /// <param name="gameId"></param>
    void EnterGame(int gameId)
    {
        int lastGameId = LevelCtrl.Instance.CurrentLevel;
        // CurrentLevel is set before the dispatches below, so any handler that reads it sees the
        // chosen id.
        LevelCtrl.Instance.CurrentLevel = gameId;
        mainPanel.gameObject.SetActive(true);

        Dispatch(AreaCode.LEVEL, LevelEvent.INIT_MAP, gameId);
        // Only these two levels dispatch SETACTIVEMASK. They are also the two levels for which
        // ChatPanel's BEGIN_CHAT loads a chat table.
        if (gameId == GameConst.NickLevel || gameId == GameConst.ShaorenLevel)
        {
            Dispatch(AreaCode.UI, UIEvent.SETACTIVEMASK, null);

        }
        Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
        // The panel hides itself last, after mainPanel is shown and the events are sent.
        this.gameObject.SetActive(false);

    }

    public void Expect()
    {
        // Expect checks the stored current level, not the clicked button. The fourth button's
        // listener never changes CurrentLevel, so ExpectPanel appears only when CurrentLevel is
        // already 4.
        if (LevelCtrl.Instance.CurrentLevel == 4)
        {
            transform.Find("ExpectPanel").gameObject.SetActive(true);
        }
    }

}
