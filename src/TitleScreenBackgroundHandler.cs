/*
 * Backs a menu toggle for the title backdrop. cakeMode holds a pending 0 or 1 that ToggleCake
 * flips and the label mirrors. Only Save writes it to the global save and refreshes
 * TitleScreenBackground. HasAnyChanged marks toggles not yet saved.
 */
using TMPro;
using UnityEngine;

public class TitleScreenBackgroundHandler : MonoBehaviour
{
    public bool HasAnyChanged { get; private set; } = false;
    [SerializeField] private TitleScreenBackground titleScreenBackground;
    [SerializeField] private TMP_Text toggleText;

    private int cakeMode = 0;

    private void Awake()
    {
        // Before completion the toggle hides itself, and any AutoUINavigationFix above it then
        // rebuilds navigation from its buttons.
        if (GlobalSave.Current.GetInt(TitleScreenBackground.NIGHTMARE_COMPLETE, 0) == 0)
        {
            gameObject.SetActive(false);
        }

        var fixNav = GetComponentInParent<AutoUINavigationFix>();

        if (fixNav != null)
        {
            fixNav.GetButtons();
            fixNav.FixNavigation();
        }
    }

    private void Start()
    {
        Load();
    }

    public void Load()
    {
        cakeMode = GlobalSave.Current.GetInt(TitleScreenBackground.TITLE_SCREEN_CAKE, 1);
        UpdateToggleText();
        HasAnyChanged = false;
    }

    public void ToggleCake()
    {
        cakeMode = cakeMode == 0 ? 1 : 0;
        UpdateToggleText();
        HasAnyChanged = true;
    }

    public void ToDefault()
    {
        // Unlike ToggleCake, this saves at once.
        cakeMode = 0;
        Save();
        UpdateToggleText();
    }

    public void Save()
    {
        // Before completion nothing is written and HasAnyChanged keeps its value.
        if (GlobalSave.Current.GetInt(TitleScreenBackground.NIGHTMARE_COMPLETE, 0) == 0)
        {
            return;
        }

        GlobalSave.Current.SetInt(TitleScreenBackground.TITLE_SCREEN_CAKE, cakeMode);
        titleScreenBackground.UpdateTitleScreenBackground();
        HasAnyChanged = false;
    }

    private void UpdateToggleText()
    {
        toggleText.text = cakeMode == 0 ? "Default" : "10th Anniversary";
    }
}
