using UnityEngine;

public class ExitApp : MonoBehaviour {

	public GameObject exitApp = null;
	public static ExitApp current;
	private bool isOpenExitGame;
	private bool isClickEscapsHomepause;
	void Awake(){
		current = this;
		isOpenExitGame = true;
		isClickEscapsHomepause =false;
	}
	public bool IsOpenExitGame {
		get{ return isOpenExitGame; }
		set{ isOpenExitGame = value; }
	}
	public bool IsClickEscapsHomepause {
		
		set{ isClickEscapsHomepause = value; }
	}
	// Update is called once per frame
	void Update () {
		// Escape opens the exit prompt while isOpenExitGame is true; otherwise it asks Control for
		// the home pause, but only when that was enabled.
		if (isOpenExitGame) {
			SetExitAPP ();
		} else {
			SetClickEscapsHomePause ();
		}
	}
	
	
	
	private void SetClickEscapsHomePause(){
		if (Input.GetKey (KeyCode.Escape)) {
			if(isClickEscapsHomepause){
			ControlStatic.getInstance().SetHomePause();
			}
			
		}

	}

	private void SetExitAPP(){

		// GetKey stays true on every frame while Escape is held, so this runs repeatedly.
		if (Input.GetKey (KeyCode.Escape)) {
			
		
			ControlStatic.getInstance().IsOpenHomepause=false;
			exitApp.SetActive (true);
			// Game time stays frozen until NoClose sets it back to 1.
			Time.timeScale = 0;
		}
		
	}

	public void YseExit(){


		Application.Quit ();
	}

	// Touch event :click on no event
	public void NoClose(){
		exitApp.SetActive (false);
		Time.timeScale = 1f;
	}
}
