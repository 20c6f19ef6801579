/*
 * Holds inspector references to the logo's sprite renderer and its shadow's renderer.
 */
using UnityEngine;

public class MainMenuLogoBehaviour : MonoBehaviour {
	public SpriteRenderer srLogo;
	public SpriteRenderer srShadow;
}
