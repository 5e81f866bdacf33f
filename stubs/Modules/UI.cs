// Stand-in for the engine's UnityEngine.UI (Image, Selectable, Button, GridLayoutGroup) and TMPro's text components.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public struct Navigation
    {
        public enum Mode { None, Explicit }

        public Mode mode;
        public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
    }

    /// <summary>Explicit navigation only: each neighbour is the one set in navigation.</summary>
    public class Selectable : Behaviour
    {
        public Navigation navigation;

        public Selectable FindSelectableOnUp() => navigation.selectOnUp;
        public Selectable FindSelectableOnDown() => navigation.selectOnDown;
        public Selectable FindSelectableOnLeft() => navigation.selectOnLeft;
        public Selectable FindSelectableOnRight() => navigation.selectOnRight;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>Lays its children out in rows of cells, left to right and top down, once a frame.</summary>
    public class GridLayoutGroup : Behaviour, IStepped
    {
        public Vector2 cellSize;

        void IStepped.Step(float deltaTime)
        {
            int columns = Mathf.Max(1, cellSize.x > 0 ? (int)(((RectTransform)transform).sizeDelta.x / cellSize.x) : 1);
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).localPosition = new Vector3(i % columns * cellSize.x, -(i / columns) * cellSize.y, 0);
            }
        }
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : Behaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}
