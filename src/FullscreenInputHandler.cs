/*
 * Relays EventSystem drag and pointer callbacks received on this object to C# events, so other
 * code can react to touches without implementing the handler interfaces itself. Each callback
 * invokes its matching event when it has subscribers and then marks the event data as used.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FullscreenInputHandler : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public event PointerHandler Drag;
    public event PointerHandler BeginDrag;
    public event PointerHandler EndDrag;
    public event PointerHandler PointerUp;
    public event PointerHandler PointerDown;

    public void OnDrag(PointerEventData eventData)
    {
        if (Drag != null)
        {
            Drag(eventData);
        }
        // The data is marked as used even when nobody subscribed, so the event counts as consumed
        // either way.
        eventData.Use();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (EndDrag != null)
        {
            EndDrag(eventData);
        }
        eventData.Use();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (BeginDrag != null)
        {
            BeginDrag(eventData);
        }
        eventData.Use();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (PointerDown != null)
        {
            PointerDown(eventData);
        }
        eventData.Use();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (PointerUp != null)
        {
            PointerUp(eventData);
        }
        eventData.Use();
    }

    public delegate void PointerHandler(PointerEventData eventData);
}
