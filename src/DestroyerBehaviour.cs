using UnityEngine;

/*
    DestroyerBehaviour:
    Attach DestroyerBehaviour to Destroyer object in home hole
*/
[RequireComponent(typeof(Collider2D))]
public class DestroyerBehaviour : MonoBehaviour {
    /// <summary>
    /// Every branch requires canControl. A ball already counted in a hole does not end the game,
    /// and other tagged objects only get their Hide trigger.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other) {
        /*  BALL:
            If player ball fell through background hole then GameOver
        */
		if (other.tag == "Ball" && ControlStatic.getInstance().canControl && !other.transform.parent.GetComponent<BallBehaviour>().inHole)
			ControlStatic.getInstance().gameObject.SendMessage("ShowGameOver", false);
		if (other.tag == "Antogonist" && ControlStatic.getInstance().canControl)
			other.transform.parent.GetComponent<Animator>().SetTrigger("Hide");
		if (other.tag == "Small" && ControlStatic.getInstance().canControl)
			other.transform.parent.GetComponent<Animator>().SetTrigger("Hide");

    }
}
