/*
 * Turns a direction palette button into a drag source that adds a code unit to the execute list.
 * Dragging reuses one shared dragBtn ghost under ExecutePanel, showing the direction's sprite,
 * while a btn_kuang placeholder sits in the list's Content. Dropping hides the ghost, asks
 * CodePanel to add the unit and removes the placeholders. InitCount is the number of uses left; it
 * is 4 after Awake and after Init.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class SelectDirectionUnit : DragBtn
{

    //此 btn 的 id
    public btnEnum directionId;

    //当前被拖拽的 可拖拽的按钮
    private RectTransform curRecTran;

    public int InitCount;

    private RectTransform Content;
    private Vector3 globalMousePos;

    private void Awake()
    {
        curRecTran = GameObject.FindGameObjectWithTag("ExecutePanel").transform.Find("dragBtn").GetComponent<RectTransform>();
        InitCount = 4;

        Content = GameObject.FindWithTag("ExecutePanel").transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>();
    }
    public void Init()
    {
        InitCount = 4;
        transform.Find("countImg/Text").GetComponent<Text>().text = InitCount.ToString();
    }

    private void OnEnable()
    {
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // With no uses left the drag is ignored and the base handler is not called; OnDrag and
        // OnEndDrag make the same check.
        if (InitCount <= 0) return;
        base.OnBeginDrag(eventData);
        curRecTran.gameObject.SetActive(true);
        switch (directionId)
        {
            case btnEnum.forwordBtn:
                curRecTran.Find("directionBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/yuan_shang");
                break;
            case btnEnum.backBtn:
                curRecTran.Find("directionBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/yuan_xia");
                break;
            case btnEnum.rightBtn:
                curRecTran.Find("directionBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/yuan_you");
                break;
            case btnEnum.leftBtn:
                curRecTran.Find("directionBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("texture/yuan_zuo");
                break;
        }
        // The label shows one less during the drag; InitCount itself changes only in OnEndDrag.
        transform.Find("countImg/Text").GetComponent<Text>().text = (InitCount - 1).ToString();

        // The placeholder is scaled by 1.4 inside Content. Its instance name contains "kuang",
        // which is how OnEndDrag finds it.
        GameObject btnkuang = Instantiate(Resources.Load<GameObject>("prefabs/btn_kuang"));
        btnkuang.transform.parent = Content.transform;
        btnkuang.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        Dispatch(AreaCode.AUDIO,AudioEvent.PLAY_EFFECT_AUDIO, "click");
    }
    /// <summary>
    /// Gives one use back and refreshes the label.
    /// </summary>
    public void PlusCount()
    {
        InitCount++;
        transform.Find("countImg/Text").GetComponent<Text>().text = (InitCount).ToString();
    }
    public override void OnDrag(PointerEventData eventData)
    {
        if (InitCount <= 0) return;
        base.OnDrag(eventData);
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(curRecTran, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            curRecTran.position = globalMousePos;
        }
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (InitCount <= 0) return;
        base.OnEndDrag(eventData);
        curRecTran.gameObject.SetActive(false);
        //通知CodePanel 组装成代码
        GameObject.FindGameObjectWithTag("ExecutePanel").transform.parent.GetComponent<CodePanel>().AddBtnUnit(directionId);
        // Removes every Content child whose name contains "kuang". Destroy takes effect at the end
        // of the frame, so the child indices stay valid during the loop.
        for (int i = 0; i < Content.transform.childCount; i++)
        {
            if (Content.transform.GetChild(i).name.Contains("kuang"))
            {

                Destroy(Content.transform.GetChild(i).gameObject);
            }
        }
        // Uses are spent only outside NickLevel.
        if(LevelCtrl.Instance.CurrentLevel != GameConst.NickLevel) InitCount--;

    }

}
