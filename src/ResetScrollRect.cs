/*
 * Zeroes the content's horizontal anchored position and keeps the vertical one.
 */
using UnityEngine;

public class ResetScrollRect : MonoBehaviour
{
    public RectTransform scrollRect;

    public void Reset()
    {
        scrollRect.anchoredPosition = new Vector2(0f, scrollRect.anchoredPosition.y);
    }
}
