/*
 * Opens its assigned level in the registered LevelEditor when clicked.
 */
using UnityEngine;

public class LevelEditorButton : MonoBehaviour 
{
	public int level = -1;
	
	public void Click()
	{
        LevelEditorStatic.getInstance().StartLevel(level);
	}
}
