/*
 * Animator state callback that flips the panel's Showed bool each time its state is entered, then
 * shows the editor's trashcan panel when Showed is now true and hides it when it is false.
 */
using UnityEngine;

public class LevelEditorPanelSwitcher: StateMachineBehaviour
{
    override public void OnStateEnter(
        Animator animator,
        AnimatorStateInfo stateInfo,
        int layerIndex)
    {
        animator.SetBool("Showed", !animator.GetBool("Showed"));
        
        if(animator.GetBool("Showed"))
        {
            LevelEditorStatic.getInstance().trashcanPanelAnimator.SetTrigger("Show");
        }
        else
        {
            LevelEditorStatic.getInstance().trashcanPanelAnimator.SetTrigger("Hide");
        }

    }

}
