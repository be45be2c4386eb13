/*
 * Plays the lose sequence when UIEvent.GAMELOSE arrives with a reason id. A caution bubble with a
 * reason text appears above the character while RuningMaskPanel is shown. After 3 seconds the real
 * lose panel, with exit and restart buttons, takes its place. Exit clears the map and code and
 * returns to BigMapPanel; restart clears them and reinitialises the current level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LosePanel : UIBase
{
    private Button exitBtn;
    private Button restartBtn;
    public Image cautionImg;
    private Canvas canvas;
    public GameObject Charator;
    public Canvas CautionPanelCanvas;
    public RectTransform RuningMaskPanel;
    private Vector2 globalMousePos;
    private Vector2 screnVector;
    private void Awake()
    {
        Bind(UIEvent.GAMELOSE);
    }

    private void Start()
    {
        exitBtn = transform.Find("RealyLosePanel/exitBtn").GetComponent<Button>();
        restartBtn = transform.Find("RealyLosePanel/restartBtn").GetComponent<Button>();
        canvas = GameObject.FindWithTag("Canvas").GetComponent<Canvas>();
        exitBtn.onClick.AddListener(() => { ExitClick(); });
        restartBtn.onClick.AddListener(() => { RestartClick(); });
    }

    public override void Execute(int eventCode, object message)
    {
        base.Execute(eventCode, message);
        if (eventCode == UIEvent.GAMELOSE)
        {
            GameLose((int)message);
        }
    }
    private void GameLose(int loseId)
    {
        // Hidden first, so the real panel shows only after the delay in RealyLosePanel.
        transform.Find("RealyLosePanel").gameObject.SetActive(false);
        canvas = GameObject.FindWithTag("Canvas").GetComponent<Canvas>();
        cautionImg.gameObject.SetActive(true);

        Dispatch(AreaCode.ART, ArtEvent.FrameAnim, 1);
        Vector2 v;

        // The character's world position goes to screen space through the caution canvas's camera,
        // then into that canvas's local space. The bubble sits Screen.height / 5 above that point,
        // using integer division, so 216 on a 1080-pixel screen.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
           CautionPanelCanvas.transform as RectTransform,
           CautionPanelCanvas.worldCamera.WorldToScreenPoint(Charator.transform.position),
           CautionPanelCanvas.worldCamera,
           out v
          );
        cautionImg.transform.localPosition = new Vector3(v.x, v.y + Screen.height / 5, 0);

        // Ids 1 to 4 and 6 have texts; any other id leaves the previous text in place.
        switch (loseId)
        {
            case 1:
                cautionImg.transform.Find("Text").GetComponent<Text>().text = "还没到终点！";
                break;
            case 2:
                cautionImg.transform.Find("Text").GetComponent<Text>().text = "有路障走不了了！";
                break;
            case 3:
                cautionImg.transform.Find("Text").GetComponent<Text>().text = "没有路了！";
                break;
            case 4:
                cautionImg.transform.Find("Text").GetComponent<Text>().text = "超出地图边界了！";
                break;
            case 6:
                cautionImg.transform.Find("Text").GetComponent<Text>().text = "超出终点了！";
                break;
            default:
                break;
        }
        RuningMaskPanel.gameObject.SetActive(true);
        StartCoroutine(RealyLosePanel());
    }

    System.Collections.IEnumerator RealyLosePanel()
    {
        // After 3 s, swaps the bubble and mask for the real panel and requests RECOVER_BTN.
        yield return new WaitForSeconds(3f);
        transform.Find("RealyLosePanel").gameObject.SetActive(true);
        cautionImg.gameObject.SetActive(false);
        RuningMaskPanel.gameObject.SetActive(false);
        Dispatch(AreaCode.UI, UIEvent.RECOVER_BTN);
    }

    void ExitClick()
    {
        Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
        Dispatch(AreaCode.MAP, MapEvent.CLEAR_MAP);

        Dispatch(AreaCode.UI, UIEvent.CLEAR_CODE);
        transform.parent.gameObject.SetActive(false);
        // BigMapPanel is looked up as a child of this panel's grandparent, which makes it a
        // sibling of the parent being hidden.
        transform.parent.parent.Find("BigMapPanel").gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
    void RestartClick()
    {
        Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
        // The level id is read before clearing, so INIT_MAP can rebuild the same level.
        int lvId = LevelCtrl.Instance.CurrentLevel;
        Dispatch(AreaCode.MAP, MapEvent.CLEAR_MAP);
        Dispatch(AreaCode.UI, UIEvent.CLEAR_CODE);
        gameObject.SetActive(false);
        Dispatch(AreaCode.LEVEL, LevelEvent.INIT_MAP, lvId);
    }


}
