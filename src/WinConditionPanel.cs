/*
 * Closing this panel always starts level timing through a LEVEL event and then hides the panel;
 * any other step depends on LevelCtrl.Instance.CurrentLevel.
 */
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
            // Levels 2 and below begin the chat and show the sibling ChatPanel, while level 3 and
            // above only send HIDEMASK.
            if (LevelCtrl.Instance.CurrentLevel <= 2)
            {   //打开通讯界面
                Dispatch(AreaCode.UI, UIEvent.BEGIN_CHAT, null);
                //显示通讯界面
                transform.parent.Find("ChatPanel").gameObject.SetActive(true);
            }
            if (LevelCtrl.Instance.CurrentLevel > 2)
            {
                Dispatch(AreaCode.UI, UIEvent.HIDEMASK, null);
            }
            Dispatch(AreaCode.LEVEL, LevelEvent.BEGIN_TIMING, null);
            setPanelActive(false);
        });
    }

}
