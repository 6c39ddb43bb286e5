using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The touch steering panel: while dragging, reports the angle in degrees of the drag from where it
/// began, screen-up being 0 and right 90.
/// </summary>
public class TouchCompoment : MonoBehaviour, IDragHandler
{
    public Action<float> OnAngleChangle;

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 drag = eventData.position - eventData.pressPosition;
        OnAngleChangle?.Invoke(Mathf.Atan2(drag.x, drag.y) * Mathf.Rad2Deg);
    }
}
