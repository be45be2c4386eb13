/*
 * Runs the scripted tutorial: it highlights one button at a time through a RectGuidanceController
 * mask, moves an animated hand onto it, and steps through chat lines read from config. START_GUIDE
 * must arrive first, because it chooses the chat table that APPLY_NEXT_GUIDE then reads by chatId.
 * Progress is kept in two counters. btn_i is advanced by the drag callbacks and by clicks on
 * destiBtn[2]. chatId is advanced by DealApply or pushed forward by SET_CHATID. ChangedBtn is a
 * sibling button that is made transparent and resized, so it can act as a free-form highlight
 * target.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuidePanel : UIBase
{
    public Button[] destiBtn;
    private Button ChangedBtn;

    public RectTransform MaskRect;
    public RectTransform HandImg;
    public RectTransform ChatPanel;
    public RectTransform WinConditionPanel;
    public GameObject map;
    Vector3[] _corners = new Vector3[4];
    public Vector3 offset_vec = new Vector3(100, -30, 0);
    public int btn_i = 0;

    private Dictionary<string, Chat> cfgs;
    private Chat chat;

    private Coroutine flashDestiPointCor;
    private Coroutine flashTurnPointCor;
    bool destiFlash;
    bool TurnFlash;
    private void Awake()
    {
        // Only in NickLevel: every click advances btn_i, and the click that arrives at btn_i 6
        // ends the drag lesson by hiding the mask and the hand.
        destiBtn[2].onClick.AddListener(() =>
        {
            if (LevelCtrl.Instance.CurrentLevel != GameConst.NickLevel) return;

            if (btn_i == 6)
            {
                MaskRect.gameObject.SetActive(false);
                HandImg.gameObject.SetActive(false);
            }
            btn_i++;
        });
        Bind(UIEvent.START_GUIDE, UIEvent.SET_GUIDE_BTN, UIEvent.APPLY_NEXT_GUIDE, UIEvent.SETACTIVEMASK, UIEvent.HIDEMASK, UIEvent.SET_CHATID);

    }

    private void Start()
    {
        ChangedBtn = transform.parent.Find("ChangedBtn").GetComponent<Button>();
    }

    /// <summary>
    /// Starts from an empty table and swaps in the chat table for either of the two guided levels.
    /// Any other level keeps the empty table, so lookups find nothing.
    /// </summary>
    private void Init(int level)
    {
        cfgs = new Dictionary<string, Chat>();
        if (level == GameConst.NickLevel)
        {
            cfgs.Clear();
            cfgs = ReadInfo.GetChat;
        }
        if (level == GameConst.ShaorenLevel)
        {
            cfgs.Clear();
            cfgs = ReadInfo.GetChat2;
        }
    }
    //通过这两个方法实现指引
    public void OnBeginDrag1()
    {
        // btn_i is one step counter shared with OnBeginDrag2 and the destiBtn[2] click, and every
        // call advances it whatever the step. A full run: drags here at 0, 1 and 2, a drag in
        // OnBeginDrag2 at 3, drags here at 4 and 5, then the click at 6, which leaves btn_i at 7.
        if (LevelCtrl.Instance.CurrentLevel != GameConst.NickLevel) return;

        if (btn_i < 2)
        {
            SetTargetBtn(destiBtn[0]);
        }
        if (btn_i == 2)
        {
            // At step 2 the highlight collapses onto a 1×1 transparent ChangedBtn, and a change of
            // the turning-point icon is requested.
            ChangedBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
            ChangedBtn.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            SetTargetBtn(ChangedBtn);
            Dispatch(AreaCode.UI, ArtEvent.ChangeTurningPointIcon);
        }
        if (btn_i == 4)
        {
            SetTargetBtn(destiBtn[0]);
        }
        if (btn_i == 5)
        {
            SetTargetBtn(destiBtn[2]);
        }
        btn_i++;
    }

    public void OnBeginDrag2()
    {
        if (LevelCtrl.Instance.CurrentLevel != GameConst.NickLevel) return;

        // Step 3 is the only step this callback acts on; at any other value it just advances
        // btn_i.
        if (btn_i == 3)
        {
            SetTargetBtn(destiBtn[0]);
        }
        btn_i++;
    }

    public override void Execute(int eventCode, object message)
    {
        base.Execute(eventCode, message);
        switch (eventCode)
        {
            // Shows the chat and win-condition panels, then loads the chat table for the level id
            // carried in the message.
            case UIEvent.START_GUIDE:
                ChatPanel.gameObject.SetActive(true);
                WinConditionPanel.gameObject.SetActive(true);
                Init((int)message);
                break;
            case UIEvent.SET_GUIDE_BTN:
                int btnId = (int)message;
                SetInitBtn(btnId);
                break;
            case UIEvent.APPLY_NEXT_GUIDE:
                DealApply();
                break;
            case UIEvent.SETACTIVEMASK:
                if (!MaskRect.gameObject.activeSelf)
                {
                    MaskRect.gameObject.SetActive(true);
                }
                ChangedBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
                ChangedBtn.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                SetTargetBtn(ChangedBtn, false);
                break;
            case UIEvent.HIDEMASK:
                MaskRect.gameObject.SetActive(false);
                break;

            case UIEvent.SET_CHATID:
                if (LevelCtrl.Instance.CurrentLevel == GameConst.NickLevel)
                {
                    // In NickLevel chatId skips ahead: values below 9 jump to 9, values 10 to 14
                    // jump to 15, and 9 or anything from 15 up stays. For example, chatId 12
                    // becomes 15.
                    if (chatId < 9)
                    {
                        chatId = 9;
                    }
                    if (chatId > 9 && chatId < 15)
                    {
                        chatId = 15;
                    }

                }
                else if (LevelCtrl.Instance.CurrentLevel == GameConst.ShaorenLevel)
                {
                    // In the Shaoren level this event instead hides the chat panel, each of its
                    // children and the mask.
                    ChatPanel.gameObject.SetActive(false);
                    MaskRect.gameObject.SetActive(false);
                    for (int i = 0; i < ChatPanel.transform.childCount; i++)
                    {
                        ChatPanel.GetChild(i).gameObject.SetActive(false);
                    }
                }
                break;
            default:
                break;
        }
    }
    void DealApply()
    {
        // chatId advances only while ChatPanel reports that its text is not fully shown; otherwise
        // the same entry, keyed by chatId as a string, is looked up again.
        if (!ChatPanel.GetComponent<ChatPanel>().isTxtAllShow)
        {
            chatId++;
        }
        cfgs.TryGetValue(chatId.ToString(), out chat);
        if (chat.Content != null)
        {
            Dispatch(AreaCode.UI, UIEvent.SEND_NEXT_GUIDE, chat);
        }


        // When chatId reaches 7 or 8 in NickLevel, the matching flash coroutine is stopped and its
        // map prop forced visible, so the prop is not left hidden in mid-blink.
        if (chatId == 7 && LevelCtrl.Instance.CurrentLevel == GameConst.NickLevel)
        {
            StopCoroutine(flashDestiPointCor);
            Debug.Log("stopdesti");
            map.transform.Find("prop/24").gameObject.SetActive(true);
        }
        if (chatId == 8 && LevelCtrl.Instance.CurrentLevel == GameConst.NickLevel)
        {
            StopCoroutine(flashTurnPointCor);
            Debug.Log("stopturn");
            map.transform.Find("prop/22").gameObject.SetActive(true);

        }
        // HighLight "CodeAara" stretches ChangedBtn into a 700×2016 box at (994, 0), makes it the
        // highlight without the hand, then asks for the chat panel to close.
        if (chat.HighLight == "CodeAara")
        {
            ChangedBtn.GetComponent<RectTransform>().localPosition = new Vector3(994, 0, 0);

            ChangedBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(700, 2016);
            ChangedBtn.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            SetTargetBtn(ChangedBtn, false);
            Dispatch(AreaCode.UI, UIEvent.JUST_CLOSE_CHATPANEL);
        }
        // Flicker values put a 220×240 transparent highlight on a map point and start blinking the
        // matching prop: (133, 75) for Road and (-210, 75) for TurningPoint.
        if (chat.Flicker == "Road")
        {
            ChangedBtn.GetComponent<RectTransform>().localPosition = new Vector3(133, 75, 0);

            ChangedBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 240);
            ChangedBtn.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            SetTargetBtn(ChangedBtn, false);
            flashDestiPointCor = StartCoroutine(flashDestiPoint());
        }
        if (chat.Flicker == "TurningPoint")
        {
            ChangedBtn.GetComponent<RectTransform>().localPosition = new Vector3(-210, 75, 0);
            ChangedBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(220, 240);
            ChangedBtn.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            SetTargetBtn(ChangedBtn, false);
            flashTurnPointCor = StartCoroutine(flashTurnPoint());
        }
        // CodeTeach "1" or "2" points the hand at destiBtn[0] or destiBtn[1] and closes the chat
        // panel.
        if (chat.CodeTeach == "1")
        {
            SetTargetBtn(destiBtn[0]);
            Dispatch(AreaCode.UI, UIEvent.CLOSE_CHATPANEL);
        }
        if (chat.CodeTeach == "2")
        {
            SetTargetBtn(destiBtn[1]);
            Dispatch(AreaCode.UI, UIEvent.CLOSE_CHATPANEL);
        }
        // In NickLevel these chat steps end on the collapsed 1×1 highlight. Because this check
        // runs after the ones above, it overrides any target they set.
        if ((chatId == 4 || chatId == 8 || chatId == 10) && LevelCtrl.Instance.CurrentLevel == GameConst.NickLevel)
        {
            ChangedBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
            ChangedBtn.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            SetTargetBtn(ChangedBtn, false);
        }
        if (chatId == 8 && LevelCtrl.Instance.CurrentLevel == GameConst.ShaorenLevel)
        {
            Dispatch(AreaCode.UI, UIEvent.CLOSE_CHATPANEL);
            MaskRect.gameObject.SetActive(false);
        }
    }
    public int chatId = 1;
    /// <summary>
    /// Blinks prop 24 by toggling it every 0.3 s for 10 rounds, about 3 s, then leaves it shown.
    /// destiFlash starts false and ten toggles bring it back there, so each run starts hidden.
    /// </summary>
    IEnumerator flashDestiPoint()
    {
        int timef = 10;
        while (timef > 0)
        {

            map.transform.Find("prop/24").gameObject.SetActive(destiFlash);
            yield return new WaitForSeconds(0.3f);
            timef--;
            destiFlash = !destiFlash;
        }
        map.transform.Find("prop/24").gameObject.SetActive(true);
    }
    IEnumerator flashTurnPoint()
    {
        int timef = 10;
        while (timef > 0)
        {

            map.transform.Find("prop/22").gameObject.SetActive(TurnFlash);
            yield return new WaitForSeconds(0.3f);
            timef--;
            TurnFlash = !TurnFlash;
        }
        map.transform.Find("prop/22").gameObject.SetActive(true);
    }

    void SetInitBtn(int btnId)
    {
        SetTargetBtn(destiBtn[btnId]);
    }

    /// <summary>
    /// Retargets the mask by assigning the button's Image and calling the controller's Awake again,
    /// then places the hand. The hand goes to the button's position, mapped with no camera, plus
    /// offset_vec, which is (100, -30) by default. A name containing "run" starts the click loop,
    /// "forword" or "rightBtn" starts the move loop, and any other name leaves the running loop as
    /// it is.
    /// </summary>
    public void SetTargetBtn(Button btn, bool hand = true)
    {
        HandImg.gameObject.SetActive(hand);
        MaskRect.GetComponent<RectGuidanceController>().Target = btn.GetComponent<Image>();
        MaskRect.GetComponent<RectGuidanceController>().Awake();
        btn.GetComponent<RectTransform>().GetWorldCorners(_corners);
        float middle_x = _corners[0].x + (_corners[3].x - _corners[0].x) / 2;
        float middle_y = _corners[0].y + (_corners[1].y - _corners[0].y) / 2;
        Vector3 middle_vec = new Vector3(middle_x, middle_y, 0);

        Vector3 position;

        RectTransformUtility.ScreenPointToWorldPointInRectangle(HandImg, btn.transform.position, null, out position);

        HandImg.position = position + offset_vec;
        if (btn.name.Contains("run"))
        {
            HandImg.GetComponent<HandImg>().ImgClick();
        }
        else if (btn.name.Contains("forword") || btn.name.Contains("rightBtn"))
        {
            HandImg.GetComponent<HandImg>().ImgMove();
        }
    }
}
