/*
 * Lets a code unit already placed in the execute list be dragged around and dropped on a trash
 * area to delete it. Start caches the list's Content, the unit's own RectTransform and the trash
 * panel. OnBeginDrag lifts the unit out of its grid onto ExecutePanel, OnDrag makes it follow the
 * pointer and switches the trash icons by height, and OnEndDrag puts it back under Content or
 * deletes it when it is dropped low enough. The trash panel's two children, ImgClose and imgOpen,
 * are the icons being switched.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class DragUnit : DragBtn
{
    public btnEnum type;
    private int count;
    public int Count
    {
        get
        {
            return count;
        }
        set
        {
            count = value;
            // The setter also writes the number into the countBtn/Text child, so after each
            // assignment the label matches the field.
            transform.Find("countBtn/Text").GetComponent<Text>().text = count.ToString();
        }
    }

    private RectTransform Content;
    private RectTransform curRecTran;
    private RectTransform trashPanel;
    private Vector3 globalMousePos;
    void Start()
    {
        curRecTran = GetComponent<RectTransform>();
        Content = GameObject.FindWithTag("ExecutePanel").transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>();
        trashPanel = GameObject.FindWithTag("trashPanel").GetComponent<RectTransform>();
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        // Turning off the parent's grid stops it from re-laying out siblings while this unit is
        // away. Reparenting to ExecutePanel lets the unit move outside the scroll viewport.
        transform.parent.GetComponent<GridLayoutGroup>().enabled = false;
        curRecTran.parent = GameObject.FindWithTag("ExecutePanel").transform;
        trashPanel.Find("ImgClose").gameObject.SetActive(true);
        trashPanel.Find("imgOpen").gameObject.SetActive(false);
    }
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(curRecTran, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            curRecTran.position = globalMousePos;
        }
        // Measured in ExecutePanel's space, a y below -380 counts as over the trash and shows the
        // open icon; anything higher shows the closed one.
        if (curRecTran.localPosition.y < -380)
        {
            trashPanel.Find("ImgClose").gameObject.SetActive(false);
            trashPanel.Find("imgOpen").gameObject.SetActive(true);

        }
        else
        {
            trashPanel.Find("ImgClose").gameObject.SetActive(true);
            trashPanel.Find("imgOpen").gameObject.SetActive(false);

        }
    }
    IEnumerator closeTrashPanel()
    {
        yield return new WaitForSeconds(1f);
        trashPanel.Find("ImgClose").gameObject.SetActive(false);
        trashPanel.Find("imgOpen").gameObject.SetActive(false);


    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        Content.GetComponent<GridLayoutGroup>().enabled = true;
        curRecTran.parent = Content.transform;

        Debug.Log(curRecTran.localPosition.y);
        // Assigning parent keeps the world position, so this y is measured in Content's space.
        // Below -850 the unit's type is sent with DELETE_BTN and the object is destroyed.
        if (curRecTran.localPosition.y < -850)
        {
            trashPanel.Find("ImgClose").gameObject.SetActive(false);
            trashPanel.Find("imgOpen").gameObject.SetActive(false);

            Dispatch(AreaCode.UI, UIEvent.DELETE_BTN, curRecTran.GetComponent<DragUnit>().type);
            Destroy(curRecTran.gameObject);

        }
        else
        {

            trashPanel.Find("ImgClose").gameObject.SetActive(false);
            trashPanel.Find("imgOpen").gameObject.SetActive(false);
        }
    }
}
