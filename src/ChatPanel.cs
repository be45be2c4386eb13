/*
 * Runs a two-speaker dialogue overlay. BEGIN_CHAT picks a chat table by current level and shows
 * entry "1", while SEND_NEXT_GUIDE shows the Chat it carries. ContinueChatBtn switches between the
 * car and GiGi frames, types the line with DOTween's DOText and sets a face sprite. The frame
 * buttons and SkipBtn dispatch APPLY_NEXT_GUIDE to request more. The isTxtAllShow flag is shared
 * by these handlers, ContinueChatBtn and the tween's completion callback. CLOSE_CHATPANEL hides
 * the speakers and shows a mask for two seconds before requesting the next guide;
 * JUST_CLOSE_CHATPANEL only hides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
public class ChatPanel : UIBase
{
    Button rolekuangImg;
    Image roleImg;

    Button carkuangImg;
    Image carImg;
    public GameObject bgPanel;
    RectTransform MaskRect;
    Button SkipBtn;
    RectTransform RuningMaskPanel;
    /// <summary>
    /// When true, the next ContinueChatBtn call draws nothing new. Instead it clears the flag and
    /// completes the running tween.
    /// </summary>
    public bool isTxtAllShow=false;
    /// <summary>
    /// This holds the latest typing tween so a later call can finish it instantly with Complete.
    /// </summary>
    private TweenerCore<string, string, StringOptions> dotxt;
    Button ChangedBtn;
    void Awake()
    {
        Bind(new int[] { UIEvent.BEGIN_CHAT, UIEvent.SEND_NEXT_GUIDE, UIEvent.CLOSE_CHATPANEL, UIEvent.JUST_CLOSE_CHATPANEL });
    }
    void Start()
    {
        // Setting a large sibling index moves the panel to the end of its parent's children, so it
        // draws above its siblings.
        transform.SetSiblingIndex(100);
        rolekuangImg = transform.Find("rolekuangImg").GetComponent<Button>();
        roleImg = transform.Find("roleImg").GetComponent<Image>();
        carkuangImg = transform.Find("carkuangImg").GetComponent<Button>();
        carImg = transform.Find("carImg").GetComponent<Image>();
         bgPanel = transform.Find("bgPanel").gameObject;
        // MaskRect and RuningMaskPanel must be siblings of this panel, since both are found
        // through the parent.
        MaskRect = transform.parent.Find("MaskRect").GetComponent<RectTransform>();

        SkipBtn = transform.Find("SkipBtn").GetComponent<Button>();
        RuningMaskPanel = transform.parent.Find("RuningMaskPanel").GetComponent<RectTransform>();

        SkipBtn.onClick.AddListener(() => 
        {
            // With the flag set first, the next ContinueChatBtn call completes the current tween
            // instead of starting a new line.
            isTxtAllShow = true;
            Dispatch(AreaCode.UI, UIEvent.SET_CHATID, null);
            Dispatch(AreaCode.UI, UIEvent.APPLY_NEXT_GUIDE, null);
            Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
            SkipBtn.gameObject.SetActive(false);
        });


        //人物对话
        rolekuangImg.transform.Find("btn").GetComponent<Button>().onClick.AddListener(
            () => {
                // Both frame buttons request the next step without touching isTxtAllShow. Whether
                // the next ContinueChatBtn call types a new line or finishes the current one
                // depends on the flag's state.
                Dispatch(AreaCode.UI, UIEvent.APPLY_NEXT_GUIDE, null);
                Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
            });
        carkuangImg.transform.Find("btn").GetComponent<Button>().onClick.AddListener(
            () => {
                Dispatch(AreaCode.UI, UIEvent.APPLY_NEXT_GUIDE, null);
                Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click"); 
            });

        ChangedBtn = transform.parent.Find("ChangedBtn").GetComponent<Button>();
    }
    public void SkipClick()
    {

    }
    /// <summary>
    /// A null chat returns before the flag is touched.
    /// </summary>
    private void ContinueChatBtn(Chat chat)
    {

        if (chat == null) { return; }

        // A new line is drawn only when the flag is false. A Name other than "car" or "GiGi" draws
        // nothing but still toggles the flag below.
        if (!isTxtAllShow)
        {
            switch (chat.Name)
            {
                case "car":
                    rolekuangImg.gameObject.SetActive(false);
                    roleImg.gameObject.SetActive(false);
                    carkuangImg.gameObject.SetActive(true);
                    carImg.gameObject.SetActive(true);

                    //修改小车文本
                    Text ccontext = carkuangImg.transform.Find("Text").GetComponent<Text>();
                    ccontext.text = "";
                    // Typing takes 0.1 s per character; for example, a 20-character line takes 2
                    // seconds.
                    float carDuration = chat.Content.Length * 0.1f;
                    dotxt = ccontext.DOText(chat.Content, carDuration).OnComplete(delegate ()
                    {
                        isTxtAllShow = false;
                    });

                    // Only faces "1" and "3" change the car sprite. Any other value keeps the
                    // previous sprite.
                    switch (chat.Face)
                    {
                        case "1":
                            carImg.GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/Face/kaka/1");
                            break;
                        case "3":
                            carImg.GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/Face/kaka/3");
                            break;

                    }
                    break;
                case "GiGi":
                    rolekuangImg.gameObject.SetActive(true);
                    roleImg.gameObject.SetActive(true);
                    carkuangImg.gameObject.SetActive(false);
                    carImg.gameObject.SetActive(false);

                    //修改人物文本
                    Text GiGicontext = rolekuangImg.transform.Find("Text").GetComponent<Text>();
                    GiGicontext.text = "";
                    float duration = chat.Content.Length * 0.1f;
                    dotxt = GiGicontext.DOText(chat.Content, duration).OnComplete(delegate ()
                    {
                        isTxtAllShow = false;
                    });
                    // Only "earnest", "smile" and "think" change the portrait; other faces keep
                    // the previous sprite.
                    switch (chat.Face)
                    {
                        case "earnest":
                            roleImg.GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/Face/GIGI/earnest");
                            break;
                        case "smile":
                            roleImg.GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/Face/GIGI/smile");
                            break;
                        case "think":
                            roleImg.GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/Face/GIGI/think");
                            break;
                    }
                    break;
            }
        }
        // The flag toggles on every non-null call. A call with the flag false starts a line and
        // sets it true. The next call, if the tween is still running, completes it and sets it
        // false. If the tween ends on its own, OnComplete clears the flag, so the following call
        // types the next line.
        if (isTxtAllShow)
        {
            isTxtAllShow = false;
            dotxt.Complete();
        }
        else
        {
            isTxtAllShow = true;
        }


    }
    IEnumerator closeChat()
    {
        yield return new WaitForSeconds(4f);
        MaskRect.gameObject.SetActive(true);
        Dispatch(AreaCode.UI, UIEvent.SET_GUIDE_BTN, 0);
        this.gameObject.SetActive(false);
    }

    Dictionary<string, Chat> cfgs;
    Chat chat_1;
    public override void Execute(int eventCode, object message)
    {
        base.Execute(eventCode, message);
        switch (eventCode)
        {

            case UIEvent.BEGIN_CHAT:
                // If the current level matches neither chat level, cfgs stays empty and chat_1
                // becomes null. ContinueChatBtn then returns at once, but SkipBtn is still shown.
                cfgs = new Dictionary<string, Chat>();
                Dispatch(AreaCode.UI, UIEvent.SETACTIVEMASK, null);
                if (LevelCtrl.Instance.CurrentLevel == GameConst.NickLevel)
                {
                    cfgs.Clear();
                    cfgs = ReadInfo.GetChat;
                }
                if (LevelCtrl.Instance.CurrentLevel == GameConst.ShaorenLevel)
                {
                    cfgs.Clear();
                    cfgs = ReadInfo.GetChat2;
                }
                // Key "1" is the opening line of the selected chat table.
                cfgs.TryGetValue("1", out chat_1);
                ContinueChatBtn(chat_1);
                SkipBtn.gameObject.SetActive(true);
                break;
            case UIEvent.SEND_NEXT_GUIDE:
                // The message must be a Chat or null. Null is handled by ContinueChatBtn, but any
                // other type makes this cast throw.
                Chat chat = (Chat)message;
                ContinueChatBtn(chat);
                SkipBtn.gameObject.SetActive(true);
                break;
            case UIEvent.CLOSE_CHATPANEL:
                rolekuangImg.gameObject.SetActive(false);
                roleImg.gameObject.SetActive(false);
                carkuangImg.gameObject.SetActive(false);
                carImg.gameObject.SetActive(false);
                // The mask stays up during the two-second wait in continnueBtn.
                RuningMaskPanel.gameObject.SetActive(true);
                SkipBtn.gameObject.SetActive(false);
                StartCoroutine(continnueBtn());
                break;


            // Unlike CLOSE_CHATPANEL, this neither shows the mask nor requests the next guide
            // step.
            case UIEvent.JUST_CLOSE_CHATPANEL:

                rolekuangImg.gameObject.SetActive(false);
                roleImg.gameObject.SetActive(false);
                carkuangImg.gameObject.SetActive(false);
                carImg.gameObject.SetActive(false);
                SkipBtn.gameObject.SetActive(false);
                break;

        }
    }
    IEnumerator continnueBtn()
    {
        // After the pause, Skip is restored, the mask is lifted and the next guide step is
        // requested.
        yield return new WaitForSeconds(2f);
        SkipBtn.gameObject.SetActive(true);
        RuningMaskPanel.gameObject.SetActive(false);
        Dispatch(AreaCode.UI, UIEvent.APPLY_NEXT_GUIDE, null);
    }
}
