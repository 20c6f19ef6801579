/*
 * On Awake, sizes this RectTransform to the main camera's view: 2 × orthographicSize high and that
 * times the screen aspect wide.
 */
using UnityEngine;
[RequireComponent(typeof(RectTransform))]
public class CanvasAdjuster : MonoBehaviour 
{
    void Awake () 
    {
        float screenOrtSize = Camera.main.orthographicSize * 2f;
        float screenWidthSize = screenOrtSize / Screen.height * Screen.width;
        GetComponent<RectTransform> ().sizeDelta = new Vector2 (screenWidthSize, screenOrtSize);
    }
}
