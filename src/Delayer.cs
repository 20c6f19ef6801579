using UnityEngine;

/*
	Delayer:
	Attach Delayer to idle Animator state
*/
public class Delayer : StateMachineBehaviour {
	public float min;
	public float max;
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Speed is the inverse of the bound: min 2 and max 4 give a speed between 0.25 and 0.5.
		animator.speed = Random.Range(1/min, 1/max);
	}
}
