using UnityEngine;
using System.Collections.Generic;

/*
    HomeHoleBehaviour:
    Destroy balls in Sprite Hole and Mask
*/
public class HomeHoleBehaviour : MonoBehaviour {
    public SpriteRenderer hole;
    public DelayedDestroyer mask;

    /// <summary>
    /// Holds balls touching the hole until they drop in or leave. It is null until Start runs.
    /// </summary>
    private List<Collider2D> balls;

    void Start() {
        balls = new List<Collider2D>();
    }
	void OnTriggerStay2D(Collider2D other) {
        if (other.tag == "Ball" && ControlStatic.getInstance().canControl) {        //if any ball is to touch hole
            // Ignores stay events that arrive before Start has created the list.
            if (balls == null) return;                                      //only start the fall when balls is initiated
			if(InList(other)) return;                                        // ball is still in list and it's falling
			balls.Add(other);
			// Records where the ball was when first tracked. BallInHole uses this as the direction
			// the ball came from.
			other.transform.parent.GetComponent<BallBehaviour>().oldPos = other.transform.position;
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.tag == "Ball" && ControlStatic.getInstance().canControl) {
            for (int i = balls.Count - 1; i >= 0; i--) {
                // A ball already marked inHole stays listed while leaving, so it is not added
                // again with a new oldPos during its fall.
                if (balls[i] == other && !other.transform.parent.GetComponent<BallBehaviour>().inHole) {
					balls.Remove(balls[i]);
                        return;
                }
            }
        }
    }
	
	
	bool InList(Collider2D ball){
		if (balls == null || balls.Count == 0) return false;
            for (int i = balls.Count - 1; i >= 0; i--) {
                if (balls[i] == ball) {
                        return true;
                }
            }
        return false;
	}
    public void ClearList() {
        balls = new List<Collider2D>();
    }

    void BallInHole(Collider2D ball) {
        // Set on the source object before cloning, so each clone copies the 0.5 value.
        mask.desTime = 0.5f;

        // Gives the direction from the hole center to the entry point raised by 0.105. An entry
        // straight above gives d = (0,1) and an angle of 90°.
        Vector3 d = ball.transform.parent.GetComponent<BallBehaviour>().oldPos + new Vector3(0, 0.105f, 0) - transform.position;
        d.Normalize();
        // Only entries from above spawn a rotated mask clone; entries from below create none.
        if (d.y > 0) {                                                                                              //if ball fell down from up (don't destroy mask)
            float angle = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;
            Instantiate(mask.gameObject, transform.position, Quaternion.Euler(0, 0, angle));
        }
        ball.transform.parent.GetComponent<BallBehaviour>().inHole = true;
        ControlStatic.getInstance().BallInHomeHole(this);
	}

	void FixedUpdate() {
		// FixedUpdate can run before a Control has been registered.
		if (ControlStatic.getInstance() == null) return;
		if (!ControlStatic.getInstance().canControl) return;

		foreach (Collider2D ball in balls) {
            /*Because of the lack of time the desing of jump isn't as satisfying and that's the reason for centered dropdown
				But, the game-play test proved it was still best solution
				*/
			if (!ball.transform.parent.GetComponent<BallBehaviour>().inHole) {
                Vector3 posBall = ball.transform.position;
                // The ball drops once its center is within 0.15 of the hole center.
                if ((posBall - transform.position).magnitude < 0.15f)
                    BallInHole(ball);
            }
        }
	}
}
