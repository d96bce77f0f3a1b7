/*
 * Starts the current animator state at a random normalized time, so copies of the same idle
 * animation play out of step.
 */
using UnityEngine;

public class RandomIdleAnimation : MonoBehaviour
{
    Animator myAnimator;

    private void Awake()
    {
        myAnimator = GetComponent<Animator>();
    }
    private void Start()
    {
        if (myAnimator == null)
            return;

        AnimatorStateInfo stateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
        myAnimator.Play(stateInfo.fullPathHash, -1, Random.Range(0f, 1f));
    }
}
