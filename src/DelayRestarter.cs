using UnityEngine;

/*
	DelayRestarter:
	Attach DelayRestarter to mouth Animatior state
*/
public class DelayRestarter : StateMachineBehaviour {
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Restores the normal playback speed that Delayer changes on the idle state.
		animator.speed = 1;
	}
}
