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
        Dispatch(AreaEvent.AUDIO, AudioEvent.PLAY_SOUND, "click");
        Dispatch(AreaEvent.CAR, 4, null);
        Dispatch(AreaEvent.UI, UIEvent.CLEAR_CODE, null);
        transform.parent.gameObject.SetActive(false);
        transform.parent.parent.Find("BigMapPanel").gameObject.SetActive(true);
        Dispatch(AreaEvent.UI, UIEvent.ENTER_BIGMAP, null);
    }
    void runBtnClick()//点击运行
    {
        Dispatch(AreaEvent.AUDIO, AudioEvent.PLAY_SOUND, "click");
        Dispatch(AreaEvent.UI, UIEvent.START_BTN, null);
        retBtn.interactable = false;
        runBtn.interactable = false;
    }
}
