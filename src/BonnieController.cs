/*
 * Hands out Spring Bonnie and keeps an AI flag that DisableAI turns off and logs.
 */
using UnityEngine;

public class BonnieController : SingletonMB<BonnieController>
{
    [SerializeField]
    private SpringBonnie springBonnie;

    [SerializeField]
    private bool isAIEnabled = true;

    public SpringBonnie GetSpringBonnie => springBonnie;

    public void DisableAI()
    {
        isAIEnabled = false;
        Debug.Log("Spring Bonnie AI disabled");
    }
}
