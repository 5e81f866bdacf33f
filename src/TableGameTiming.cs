using System.Collections;
using UnityEngine;

/// <summary>
/// Drives the table minigame: Bonnie's passes alternate sides, and after each the minigame may
/// peek; passes that all end without a peek or a mistake win it.
/// </summary>
public class TableGameTiming : MonoBehaviour
{
    [SerializeField]
    private TableReactionHidingMinigame minigame;

    [SerializeField]
    private Animator passes;

    [SerializeField]
    private GameObject jumpscare;

    public ScreenShake ScreenShake;
    public CleverRandom EndAnimationDelay;
    public IntRange Iterations;

    public Animator GetAnimations => passes;

    private IEnumerator Start()
    {
        // One frame lets the minigame's Start apply the difficulty, which may change the fields.
        yield return null;

        int count = Iterations.Next();
        bool isLeft = false;
        for (int i = 0; i < count; i++)
        {
            passes.Play("Pass");
            yield return new WaitUntil(() => passes.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1);

            float delay = EndAnimationDelay.Next();
            if (minigame.isTutorial)
            {
                minigame.GuarunteedPeek(isLeft);
                yield break;
            }

            // A peek decides the end from here.
            if (minigame.PeekChance(delay, isLeft))
            {
                yield break;
            }

            yield return new WaitForSeconds(delay);
            isLeft = !isLeft;
        }

        // An early flash has already started the loss.
        if (minigame.PlayerMadeMistake)
        {
            yield break;
        }

        minigame.MinigameSuccess(true);
        minigame.EndMinigame();
    }

    public void flipJumpscareToBonnieSide()
    {
        jumpscare.transform.localScale = new Vector3(-1, 1, 1);
    }

    public void OnJumpscareAppear()
    {
        jumpscare.SetActive(true);
        Debug.Log("Jumpscare");
    }
}
