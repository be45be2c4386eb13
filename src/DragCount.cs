/*
 * Lets the player drag a repeat count onto a code block. While dragging, a shared marker follows
 * the pointer showing countenum's integer value. Any content block within 30 units vertically gets
 * its countBtn outline lit. On release, the last matching block's DragUnit.Count is set to that
 * value, and the marker returns under the ExecutePanel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragCount : DragBtn
{
    RectTransform curRecTran;
    RectTransform content;
    public countEnum countenum;
    Vector3 globalMousePos;

    float btnDistance;

    /// <summary>
    /// A value of -1 means no block is currently targeted; it is reset at drag start and on every
    /// drag event.
    /// </summary>
    int currentId = -1;//Id

    void Awake()
    {
        curRecTran = GameObject.FindGameObjectWithTag("ExecutePanel").transform.Find("twoBtn").GetComponent<RectTransform>();
        content = GameObject.FindGameObjectWithTag("ExecutePanel").transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>();

    }
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        currentId = -1;
        curRecTran.gameObject.SetActive(true);
        curRecTran.Find("Text").GetComponent<Text>().text = ((int)countenum).ToString();
        curRecTran.parent = content.transform.parent;

        Dispatch(AreaCode.AUDIO, AudioEvent.PLAY_EFFECT_AUDIO, "click");
    }
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        // If the screen point can't be mapped onto the marker's plane, the marker keeps its last
        // position.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(curRecTran, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            curRecTran.position = globalMousePos;
        }

        if (content.transform.childCount > 0)
            GetUiDistanceY(curRecTran, content.transform.GetChild(0).GetComponent<RectTransform>());
        // When several blocks are within 30, the highest index wins. For example, blocks at
        // distances 10 and 25 leave currentId on the second one.
        currentId = -1;
        for (int i = 0; i < content.transform.childCount; i++)
        {

            if (GetUiDistanceY(curRecTran, content.transform.GetChild(i).GetComponent<RectTransform>()) < 30)
            {

                content.transform.GetChild(i).transform.Find("countBtn").GetComponent<Outline>().enabled = true;
                currentId = i;
            }
            else
            {
                content.transform.GetChild(i).transform.Find("countBtn").GetComponent<Outline>().enabled = false;
            }
        }
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        curRecTran.gameObject.SetActive(false);

        // If no block was targeted on the last drag event, release changes no count.
        if (content.transform.childCount > 0 && currentId != -1)
        {

            //设置outline为false
            content.transform.GetChild(currentId).GetComponent<DragUnit>().Count = (int)countenum;
            content.transform.GetChild(currentId).transform.Find("countBtn").GetComponent<Outline>().enabled = false;

        }
        // This returns the marker to the ExecutePanel, where Awake found it.
        curRecTran.parent = GameObject.FindGameObjectWithTag("ExecutePanel").transform;

    }
    /// <summary>
    /// 判定ui之家距离
    /// </summary>
    /// <param name="rectA"></param>
    /// <param name="rectB"></param>
    private float GetUiDistanceY(RectTransform rectA, RectTransform rectB)
    {
        // The square root of a square is the absolute y difference; for example, 120 and 95 give
        // 25.
        return Mathf.Sqrt((rectA.localPosition.y - rectB.localPosition.y) * (rectA.localPosition.y - rectB.localPosition.y));
    }
}
