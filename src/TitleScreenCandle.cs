/*
 * Replays a candle animation at random intervals. After a random wait between minTime and maxTime
 * it plays Candle Pulse, then waits for that state to pass its end before the next random wait.
 */
using System.Collections;
using UnityEngine;

public class TitleScreenCandle : MonoBehaviour
{
    [SerializeField] Animator animator;
    [SerializeField] float minTime;
    [SerializeField] float maxTime;

    Coroutine animationCoroutine;

    void Start()
    {
        animationCoroutine = StartCoroutine(PlayAnimationAtARandomTime());
    }

    public IEnumerator PlayAnimationAtARandomTime()
    {
        yield return new WaitForSeconds(Random.Range(minTime, maxTime));
        animator.Play("Candle Pulse");

        while (true)
        {
            // A normalizedTime above 1 means layer 0's current state has played past one full
            // length.
            yield return new WaitUntil(() => animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1);
            yield return new WaitForSeconds(Random.Range(minTime, maxTime));
            animator.Play("Candle Pulse");
        }
    }

    private void OnDestroy()
    {
        if (animationCoroutine != null)
            StopCoroutine(animationCoroutine);
    }
}
