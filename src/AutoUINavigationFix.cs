/*
 * The button list stays empty until GetButtons runs, so FixNavigation does nothing before it.
 * GetButtons must run again whenever the buttons change.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Links the active child buttons up and down in their order.
/// </summary>
public class AutoUINavigationFix : MonoBehaviour
{
    private Button[] buttons = new Button[0];

    public void GetButtons()
    {
        buttons = GetComponentsInChildren<Button>();
    }

    public void FixNavigation()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            Navigation navigation = buttons[i].navigation;
            navigation.mode = Navigation.Mode.Explicit;
            // The ends do not wrap: the top button has no up link and the bottom one no down link.
            navigation.selectOnUp = i > 0 ? buttons[i - 1] : null;
            navigation.selectOnDown = i < buttons.Length - 1 ? buttons[i + 1] : null;
            buttons[i].navigation = navigation;
        }
    }
}
