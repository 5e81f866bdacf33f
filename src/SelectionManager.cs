using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Holds the selected Selectable and moves it to its neighbours, raising OnSelectionChanged.
/// </summary>
public class SelectionManager : MonoBehaviour
{
    public Selectable Selected;

    [SerializeField]
    private UnityEvent<Selectable> OnSelectionChanged = new UnityEvent<Selectable>();

    private void Start()
    {
        if (Selected)
        {
            OnSelectionChanged.Invoke(Selected);
        }
    }

    /// <summary>
    /// Moves along the direction's dominant axis, when there is a neighbour that way.
    /// </summary>
    public void Move(Vector2 direction)
    {
        if (!Selected)
        {
            return;
        }

        Selectable next;
        if (Mathf.Abs(direction.y) >= Mathf.Abs(direction.x))
        {
            next = direction.y > 0 ? Selected.FindSelectableOnUp() : direction.y < 0 ? Selected.FindSelectableOnDown() : null;
        }
        else
        {
            next = direction.x > 0 ? Selected.FindSelectableOnRight() : Selected.FindSelectableOnLeft();
        }

        if (next)
        {
            Selected = next;
            OnSelectionChanged.Invoke(next);
        }
    }
}
