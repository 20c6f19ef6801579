/*
 * Initializes the text database on Awake and localization on Start, then draws a top-right button
 * that switches to Simplified Chinese.
 */
using UnityEngine;
using YGLanguage;
public class GameMain : MonoBehaviour {

	private static GUIStyle style = new GUIStyle();
	void Awake(){
		TextDatabase.GetInstance().Init();
	}

	void Start () {

		LocalizationController.Init();

		style.fontSize = 40;
		style.normal.textColor = Color.white;
	}

	void OnGUI()
	{
		if (GUI.Button(new Rect(Screen.width - 230, 0, 200, 100), "中文",style)) 
		{
			LocalizationController.SetLanguage(Internal_Language.Chinese_Simplified);
		}
	}
}
