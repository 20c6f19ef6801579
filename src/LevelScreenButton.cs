/*
 * Forwards clicks to the ControlStatic instance, passing this button's level number, or nothing
 * for the video button.
 */
using UnityEngine;

public class LevelScreenButton : MonoBehaviour {

	public int level;

	public void Click()
	{
		ControlStatic.getInstance().LevelsScreenButton(level);
	}

	public void ClickVido()
	{
		ControlStatic.getInstance().levelsScreenVideoButton();
	}
}
