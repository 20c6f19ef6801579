/*
 * Gives an editor element a trigger circle collider in Start so touch raycasts can hit it.
 */
using UnityEngine;

public class LevelEditorMovableElement : MonoBehaviour 
{
	void Start() 
	{
		CircleCollider2D col = gameObject.AddComponent<CircleCollider2D>();
		col.radius = 1.185f;
		col.isTrigger = true;
	}
}
