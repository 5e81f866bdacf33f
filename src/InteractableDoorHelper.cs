/*
 * Holds a target object set from events and fires OnTargetIsPlayer when that target is the game
 * manager's Oswald.
 */
using UnityEngine;
using UnityEngine.Events;

public class InteractableDoorHelper : MonoBehaviour
{
    public GameObject Target;
    public UnityEvent OnTargetIsPlayer;

    public void SetTarget(GameObject Target)
    {
        this.Target = Target;
    }
    public void SetTargetNull()
    {
        SetTarget(null);
    }
    public void SetTargetOswald()
    {
        // Without a game manager instance, the target is left unchanged.
        if (SingletonMB<GameManager>.Instance)
            SetTarget(SingletonMB<GameManager>.Instance.Oswald.gameObject);
    }
    public void SetTargetBonnie()
    {
        if (SingletonMB<GameManager>.Instance)
            SetTarget(SingletonMB<GameManager>.Instance.SpringBonnie.gameObject);
    }
    public void IfTargetIsPlayer()
    {
        // A null target or a missing manager never fires the event.
        if (SingletonMB<GameManager>.Instance && Target != null && Target == SingletonMB<GameManager>.Instance.Oswald.gameObject)
            OnTargetIsPlayer?.Invoke();
    }
}
