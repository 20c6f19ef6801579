/*
 * Acts as one button of the elements panel. Pressing it spawns a new editor element of the chosen
 * type at the world origin, set up the same way as the elements StartLevel loads. The new element
 * is added to the editor's levelElements so ButtonMenu saves it. Prefabs and the element list are
 * reached through LevelEditorStatic, so the LevelEditor must have registered in Awake first. The
 * new element carries LevelEditorMovableElement and can then be dragged into place by the editor's
 * touch handling.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class LevelEditorPanelElement: MonoBehaviour 
{

	/// <summary>
	/// Selects what a press creates: the three hex hole values choose a size, and the three peg
	/// values choose fixed up and down times.
	/// </summary>
	public enum LevelEditorElementTypes {
		HexHoleLarge,
		HexHoleMedium,
		HexHoleSimple,
		Peg3x3,
		Peg4x2,
		Peg2x1_5,
		HomeHole,
		Ball,
		AntogonistBall,
		SmallBall
	};

	/// <summary>
	/// Set per panel item in the inspector.
	/// </summary>
	public LevelEditorElementTypes type;

	/// <summary>
	/// Hold the most recently spawned instance of each kind; they are only used inside OnMouseDown.
	/// </summary>
	SmallBallBehaviour smallBall;
	AntogonistBallBehaviour antogonistBall;
	BallBehaviour ball;
	HomeHoleBehaviour homeHole;
	HexHoleBehaviour hexHole;
	PegBehaviour peg;

	/// <summary>
	/// Called by Unity when this object's collider is clicked or tapped.
	/// </summary>
	void OnMouseDown()
	{
		switch(type)
		{
			case LevelEditorElementTypes.SmallBall:
				smallBall = Instantiate(LevelEditorStatic.getInstance().prefSmallBall, Vector3.zero, Quaternion.identity);
				// The behaviour component and animator are turned off and the top and bottom
				// sprites turned on, as StartLevel does for loaded small balls apart from the
				// behaviour component.
				smallBall.enabled = false;
				smallBall.trBallTop.GetComponent<SpriteRenderer>().enabled = true;
				smallBall.trBallBottom.GetComponent<SpriteRenderer>().enabled = true;
				smallBall.GetComponent<BallShadow>().ActivateShadow();
				smallBall.gameObject.GetComponent<Animator>().enabled = false;
				smallBall.gameObject.AddComponent<LevelEditorMovableElement>();
				LevelEditorStatic.getInstance().levelElements.Add(smallBall.gameObject);
				break;
			case LevelEditorElementTypes.AntogonistBall:
				antogonistBall = Instantiate(LevelEditorStatic.getInstance().prefAntogonistBall, Vector3.zero, Quaternion.identity);
				antogonistBall.enabled = false;
				antogonistBall.GetComponent<BallShadow>().ActivateShadow();
				antogonistBall.gameObject.GetComponent<Animator>().enabled = false;
				antogonistBall.gameObject.AddComponent<LevelEditorMovableElement>();
				LevelEditorStatic.getInstance().levelElements.Add(antogonistBall.gameObject);
				break;
			case LevelEditorElementTypes.Ball:
				ball = Instantiate(LevelEditorStatic.getInstance().prefBall, Vector3.zero, Quaternion.identity);
				ball.enabled = false;
				ball.GetComponent<BallShadow>().ActivateShadow();
				ball.gameObject.GetComponent<Animator>().enabled = false;
				ball.gameObject.AddComponent<LevelEditorMovableElement>();
				LevelEditorStatic.getInstance().levelElements.Add(ball.gameObject);
				break;
			case LevelEditorElementTypes.HexHoleSimple:
				// The size is written to the shared prefab before cloning so the new hole takes
				// it; the prefab keeps the last size chosen.
				LevelEditorStatic.getInstance().prefHexHole.size = HexHoleSerializableSettings.HexHoleSize.Simple;
				hexHole = Instantiate(LevelEditorStatic.getInstance().prefHexHole, Vector3.zero, Quaternion.identity);
				hexHole.gameObject.GetComponent<Animator>().SetTrigger("Show");
				hexHole.gameObject.AddComponent<LevelEditorMovableElement>();
				LevelEditorStatic.getInstance().levelElements.Add(hexHole.gameObject);
				break;
			case LevelEditorElementTypes.HexHoleMedium:
				LevelEditorStatic.getInstance().prefHexHole.size = HexHoleSerializableSettings.HexHoleSize.Medium;
				hexHole = Instantiate(LevelEditorStatic.getInstance().prefHexHole, Vector3.zero, Quaternion.identity);
				hexHole.gameObject.GetComponent<Animator>().SetTrigger("Show");
				hexHole.gameObject.AddComponent<LevelEditorMovableElement>();
				LevelEditorStatic.getInstance().levelElements.Add(hexHole.gameObject);
				break;
			case LevelEditorElementTypes.HexHoleLarge:
				LevelEditorStatic.getInstance().prefHexHole.size = HexHoleSerializableSettings.HexHoleSize.Large;
				hexHole = Instantiate(LevelEditorStatic.getInstance().prefHexHole, Vector3.zero, Quaternion.identity);
				hexHole.gameObject.GetComponent<Animator>().SetTrigger("Show");
				hexHole.gameObject.AddComponent<LevelEditorMovableElement>();
				LevelEditorStatic.getInstance().levelElements.Add(hexHole.gameObject);
				break;
			case LevelEditorElementTypes.Peg3x3:
				// Peg3x3 gives upFor 3 and downFor 3, Peg4x2 gives 4 and 2, and Peg2x1_5 gives 2
				// and 1.5. Like the hex hole size, these are set on the prefab before cloning.
				LevelEditorStatic.getInstance().prefPeg.upFor = 3f;
				LevelEditorStatic.getInstance().prefPeg.downFor = 3f;
				peg = Instantiate(LevelEditorStatic.getInstance().prefPeg, Vector3.zero, Quaternion.identity);
				peg.gameObject.GetComponent<Animator>().SetTrigger("Show");
				peg.gameObject.AddComponent<LevelEditorMovableElement>();
				LevelEditorStatic.getInstance().levelElements.Add(peg.gameObject);
				break;
			case LevelEditorElementTypes.Peg4x2:
				LevelEditorStatic.getInstance().prefPeg.upFor = 4f;
				LevelEditorStatic.getInstance().prefPeg.downFor = 2f;
				peg = Instantiate(LevelEditorStatic.getInstance().prefPeg, Vector3.zero, Quaternion.identity);
				peg.gameObject.GetComponent<Animator>().SetTrigger("Show");
				peg.gameObject.AddComponent<LevelEditorMovableElement>();
				LevelEditorStatic.getInstance().levelElements.Add(peg.gameObject);
				break;
			case LevelEditorElementTypes.Peg2x1_5:
				LevelEditorStatic.getInstance().prefPeg.upFor = 2f;
				LevelEditorStatic.getInstance().prefPeg.downFor = 1.5f;
				peg = Instantiate(LevelEditorStatic.getInstance().prefPeg, Vector3.zero, Quaternion.identity);
				peg.gameObject.GetComponent<Animator>().SetTrigger("Show");
				peg.gameObject.AddComponent<LevelEditorMovableElement>();
				LevelEditorStatic.getInstance().levelElements.Add(peg.gameObject);
				break;
			case LevelEditorElementTypes.HomeHole:
				// Home holes take no settings; ButtonMenu saves only their position.
				homeHole = Instantiate(LevelEditorStatic.getInstance().prefHomeHole, Vector3.zero, Quaternion.identity);
				homeHole.gameObject.GetComponent<Animator>().SetTrigger("Show");
				homeHole.gameObject.AddComponent<LevelEditorMovableElement>();
				LevelEditorStatic.getInstance().levelElements.Add(homeHole.gameObject);
				break;
		}
	}
}
