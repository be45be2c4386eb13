/*
 * UI element that receives begin-drag, drag and end-drag events. Only the start of a drag does
 * anything, caching the RectTransform, and the handlers are virtual so subclasses can extend them.
 */
using UnityEngine;

public class DragBtn : UIBase, UnityEngine.EventSystems.IBeginDragHandler, UnityEngine.EventSystems.IEventSystemHandler, UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IEndDragHandler
{
    private RectTransform curRecTran;
    public virtual void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        curRecTran = this.GetComponent<RectTransform>();
    }

    public virtual void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {

    }
    public virtual void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {

    }

    void Start () {
		
	}
}
