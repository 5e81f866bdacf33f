/*
 * Fades a canvas group out when the hiding-game tutorial's display time ends. If the tutorial is
 * still needed, it waits for the shared close event. Otherwise it runs its own timer of the same
 * length. Either way it fades only while isActive is set.
 */
using System.Collections;
using UnityEngine;

// fades together with the tutorial screen layout 
public class FadeWithTutorial : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup CanvasGroup;

    [SerializeField]
    private bool isActive = true;

    [SerializeField]
    private HidingGameTutorialManager TutorialManager;

    [SerializeField]
    private bool isFirstTutorial;
    public void Awake()
    {
        // The answer is cached, so OnDestroy unsubscribes exactly when Awake subscribed.
        isFirstTutorial = TutorialManager.IsTutorialNeeded();

        if (isFirstTutorial)
        {
            HidingGameTutorialManager.OnClosed += fade;
        }
        else
        {
            StartCoroutine(SelfTiming());
        }
        
    }

    public void OnDestroy()
    {
        if(isFirstTutorial)
        {
            HidingGameTutorialManager.OnClosed -= fade;
        }   
    }

    private void fade()
    {
        if (!isActive)
        {
            return;
        }

        HidingGameTutorialManager.FadeAway(CanvasGroup);
    }

    private IEnumerator SelfTiming()
    {
        yield return new WaitForSeconds(TutorialManager.Duration);

        fade();
    }
}
