/*
 * Switches the title backdrop between two sets of scene objects using two global-save integers.
 * Nothing changes until NIGHTMARE_COMPLETE equals 1, and TITLE_SCREEN_CAKE then picks which set is
 * active.
 */
using UnityEngine;

public class TitleScreenBackground : MonoBehaviour
{
    public const string NIGHTMARE_COMPLETE = "CompletedNightmareMode";
    public const string TITLE_SCREEN_CAKE = "TitleScreenCakeMode";
    
    [SerializeField] private GameObject[] bonnieObjects;
    [SerializeField] private GameObject[] cakeObjects;

    private void Awake()
    {
        if (GlobalSave.Current.GetInt(NIGHTMARE_COMPLETE, 0) == 1)
        {
            UpdateTitleScreenBackground();
        }
    }
    
    public void UpdateTitleScreenBackground()
    {
        // A missing cake key reads as 1, so after completion the cake objects show until the
        // setting is saved as 0.
        if (GlobalSave.Current.GetInt(TITLE_SCREEN_CAKE, 1) == 1)
        {
            foreach (GameObject bonnieObject in bonnieObjects)
            {
                bonnieObject.SetActive(false);
            }

            foreach (GameObject cakeObject in cakeObjects)
            {
                cakeObject.SetActive(true);
            }
        }
        else
        {
            foreach (GameObject bonnieObject in bonnieObjects)
            {
                bonnieObject.SetActive(true);
            }

            foreach (GameObject cakeObject in cakeObjects)
            {
                cakeObject.SetActive(false);
            }
        }
    }

    public static void SetNightmareComplete()
    {
        GlobalSave.Current.SetInt(NIGHTMARE_COMPLETE, 1);
    }
}
