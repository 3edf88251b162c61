/*
 * Turns UI drags into static events: onDragStart when a drag begins, then uiSwipe on each drag
 * frame with the current position, the press position and that frame's delta.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class UITouchControl : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    public delegate void UISwipe(Vector2 swipeValue,Vector2 startPos,Vector2 delta);
    public static event UISwipe uiSwipe;
    public static event System.Action onDragStart;
    Vector2 startSwipe;
    Vector2 lastSwipePos;

    public void OnBeginDrag(PointerEventData data)
    {
        // This is the press position, not the point where the drag threshold was crossed.
        startSwipe = data.pressPosition;

        if (onDragStart != null)
        {
            onDragStart();
        }
    }

    public void OnDrag(PointerEventData data)
    {
        if (uiSwipe != null)
            uiSwipe(data.position, startSwipe, data.delta);
    }
}
