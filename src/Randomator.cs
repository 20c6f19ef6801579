/*
 * On each entry to its animator state, sets the Random integer parameter to a value from 0 to
 * numberOfStates minus 1; with numberOfStates 0 it is 0.
 */
using System;
using UnityEngine;


public class Randomator : StateMachineBehaviour
{
    public int numberOfStates;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetInteger("Random", UnityEngine.Random.Range(0, numberOfStates));
    }
}
