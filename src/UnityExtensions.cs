/*
 * Extension helpers that shorten common transform work. The RectTransform cast uses as, so it
 * gives null for a plain Transform, and the size setters change one axis of sizeDelta while
 * keeping the other.
 */
using UnityEngine;

public static class UnityExtensions
{
    public static GameObject GetChild(this GameObject gameObject, int index)
    {
        return gameObject.transform.GetChild(index).gameObject;
    }

    public static RectTransform GetRectTransform(this Transform transform)
    {
        return transform as RectTransform;
    }

    public static void SetWidth(this RectTransform rect, float width)
    {
        rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);
    }

    public static void SetHeight(this RectTransform rect, float height)
    {
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
    }
}
