/*
 * Holds the return and run buttons of a level screen. Running sends START_BTN and locks both
 * buttons until a RECOVER_BTN event, bound in Awake, reaches Execute. Returning clears the map and
 * the code, hides the parent panel and shows BigMapPanel beside it.
 */
using UnityEngine;
using UnityEngine.UI;

public class leftPanel : UIBase
{
    private Button retBtn;
    private Button runBtn;
    // Start is called before the first frame update

    private void Awake()
    {
        Bind(UIEvent.RECOVER_BTN);
    }
    void Start()
    {
        retBtn = transform.Find("retBtn").GetComponent<Button>();
        runBtn = transform.Find("runBtn").GetComponent<Button>();

        retBtn.onClick.AddListener(() =>
        {
            retBtnClick();
        });
        runBtn.onClick.AddListener(() =>
        {
            runBtnClick();
        });
    }
    /// <summary>
    /// The base Execute runs first. Only RECOVER_BTN unlocks the two buttons; other codes are
    /// ignored here.
    /// </summary>
    public override void Execute(int eventCode, object message)
    {
        base.Execute(eventCode, message);
        if (eventCode == UIEvent.RECOVER_BTN)
        {
            retBtn.interactable = true;
            runBtn.interactable = true;
        }
    }

    void retBtnClick()
    {
        Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
        Dispatch(AreaCode.MAP, MapEvent.CLEAR_MAP, null);
        Dispatch(AreaCode.UI, UIEvent.CLEAR_CODE, null);
        transform.parent.gameObject.SetActive(false);
        // BigMapPanel is found under the grandparent, so it is a sibling of the panel just hidden,
        // and ENTER_BIGMAP is sent only after it is active.
        transform.parent.parent.Find("BigMapPanel").gameObject.SetActive(true);
        Dispatch(AreaCode.UI, UIEvent.ENTER_BIGMAP, null);
    }
    void runBtnClick()//点击运行
    {
        Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
        Dispatch(AreaCode.UI, UIEvent.START_BTN, null);
        retBtn.interactable = false;
        runBtn.interactable = false;
    }
}
