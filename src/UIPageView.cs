using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A paged scroll: one child of content per page, a screen wide. A swipe left turns to the next
/// page, a swipe right to the one before.
/// </summary>
public class UIPageView : MonoBehaviour, IEndDragHandler
{
    public Transform content;

    public Action<int> OnPageChanged;

    private int curPage;

    private void Awake()
    {
        content = transform.Find("Content");
    }

    /// <summary>Clamps index to the pages, moves content to it and reports it.</summary>
    public void pageTo(int index)
    {
        curPage = Mathf.Clamp(index, 0, content.childCount - 1);
        content.DOLocalMove(new Vector3(-curPage * Screen.width, 0, 0), 0.3f);
        OnPageChanged?.Invoke(curPage);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        float dx = eventData.position.x - eventData.pressPosition.x;
        if (dx != 0)
        {
            pageTo(dx < 0 ? curPage + 1 : curPage - 1);
        }
    }
}
