using UnityEngine;

/*
	CounterBehaviour:
	Attach Change() fuction on Animator state
*/
public class CounterBehaviour : MonoBehaviour {
	public TextMesh textMesh;
	public bool isGameOverCounter = false;
	
	/*
		Change Counter:
		Call it to change hole counter level number
	*/
	public void Change() {
		textMesh.text = ControlStatic.getInstance().level.ToString();
		if(isGameOverCounter) return;
		// Levels of 100 and up get a smaller character size so three digits fit; the game-over
		// counter keeps its size.
		textMesh.characterSize = ControlStatic.getInstance().level > 99 ? 0.18f : 0.207f;
	}

	[SerializeField] float alpha = 0f;
	private Color color;
	void Update() {
		// Only alpha is taken from the serialized field each frame; the current RGB is kept.
		textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, alpha);
	}
}
