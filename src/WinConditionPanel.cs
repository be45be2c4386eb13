using UnityEngine;
using UnityEngine.UI;

public class WinConditionPanel : UIBase
{
    private Button closeBtn;
    // Start is called before the first frame update
    void Start()
    {
        closeBtn = transform.Find("closeBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            if (LevelCtrl.Instance.CurrentLevel <= 2)
            {   //打开通讯界面
                Dispatch(AreaEvent.UI, UIEvent.BEGIN_CHAT, null);
                //显示通讯界面
                transform.parent.Find("ChatPanel").gameObject.SetActive(true);
            }
            if (LevelCtrl.Instance.CurrentLevel > 2)
            {
                Dispatch(AreaEvent.UI, UIEvent.HIDEMASK, null);
            }
            Dispatch(AreaEvent.GUIDE, GuideEvent.DRAGENTER, null);
        });
    }

}
