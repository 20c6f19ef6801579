/*
 * Builds the level editor scene in code and reuses GameScene's internal builders, so the editor's
 * holes, balls and peg match the game's. Build first registers the shared animator controllers and
 * makes the inactive Prefabs root. It then creates the camera and a LevelEditor, and fills its
 * fields with element prefabs, a palette of panel elements, two canvases and a level-button
 * template. The static prefabs field must be set before any GameScene builder runs, because those
 * builders parent their templates under it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The level editor scene as its scene file would hold it: the camera, LevelEditor with its
/// prefabs, the ten palette elements, the trashcan and elements panels, both canvases, the
/// level-button prefab and the counter.
/// </summary>
public static class EditorScene
{
    public static void Build()
    {
        // Registers the controllers that the Peg, Ball and Counter animators name, before any of
        // those objects is built.
        GameScene.Controllers();
        // GameScene's builders and Prefab read this shared field. Deactivating the root keeps
        // every template under it inactive, and Program treats objects under a root named Prefabs
        // as templates.
        prefabs = Obj("Prefabs", null, Vector3.zero).transform;
        prefabs.gameObject.SetActive(false);
        // An orthographic size of 10 shows y from -10 to 10, so the counter at 9 and the elements
        // panel at 7 sit near the top and the trashcan at -8.5 sits near the bottom.
        GameObject cameraObject = Obj("Main Camera", null, new Vector3(0f, 0f, -10f), typeof(Camera));
        cameraObject.tag = "MainCamera";
        cameraObject.GetComponent<Camera>().orthographicSize = 10f;

        LevelEditor editor = Obj("LevelEditor", null, Vector3.zero).AddComponent<LevelEditor>();
        editor.levelElements = new List<GameObject>();
        editor.counter = Txt(Obj("Counter", null, new Vector3(0f, 9f, 0f)), "");
        // At z = 10 the background lies behind the scene objects at z = 0, with the camera at z =
        // -10.
        editor.prefBackground = Prefab("Background", new Vector3(0f, 0f, 10f), typeof(MeshFilter), typeof(MeshRenderer), typeof(QuadScreenScaler)).GetComponent<QuadScreenScaler>();
        editor.prefBackground.texture = BlankTexture("Background");
        editor.prefHexHole = GameScene.HexHole();
        editor.prefHomeHole = GameScene.HomeHole();
        editor.prefBall = GameScene.Ball();
        editor.prefAntogonistBall = GameScene.AntogonistBall();
        editor.prefSmallBall = GameScene.SmallBall();
        editor.prefPeg = GameScene.Peg();

        editor.trashcanPanelAnimator = Animated("Trashcan Panel", null, new Vector3(0f, -8.5f, 0f));
        Spr(editor.trashcanPanelAnimator.gameObject, "Trashcan");
        editor.trashcanPanelAnimator.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(11f, 3f);
        // The Elements Panel controller is registered before the animator that names it is created
        // on the next line.
        Controller("Elements Panel").OnTrigger("Pressed", new LevelEditorPanelSwitcher());
        editor.elementsPanelAnimator = Animated("Elements Panel", null, new Vector3(0f, 7f, 0f), "Elements Panel");
        // One palette element is made per enum name. Element i sits at x = -4.5 + i, so i = 0 is
        // at -4.5 and i = 9 at 4.5, and its 0.9 collider leaves a 0.1 gap to its neighbour.
        string[] types = System.Enum.GetNames(typeof(LevelEditorPanelElement.LevelEditorElementTypes));
        for (int i = 0; i < types.Length; i++)
        {
            GameObject element = Obj(types[i], editor.elementsPanelAnimator.transform, new Vector3(-4.5f + i, 0f, 0f), typeof(BoxCollider2D));
            element.GetComponent<BoxCollider2D>().size = new Vector2(0.9f, 0.9f);
            Spr(element, types[i]);
            // The cast assumes the enum's values run 0, 1, 2 and so on, in the same order that
            // GetNames returns the names.
            element.AddComponent<LevelEditorPanelElement>().type = (LevelEditorPanelElement.LevelEditorElementTypes)i;
        }

        editor.editorCanvas = Obj("Editor Canvas", null, Vector3.zero, typeof(RectTransform), typeof(Canvas), typeof(CanvasAdjuster)).GetComponent<Canvas>();
        // The editor canvas starts hidden, so the menu canvas shows first, and Program's screen
        // listing skips anything under a disabled canvas.
        editor.editorCanvas.enabled = false;
        UIButton("ButtonMenu", editor.editorCanvas.transform, new Vector3(4.5f, 9f, 0f), editor, "ButtonMenu");
        editor.menuCanvas = Obj("Menu Canvas", null, Vector3.zero, typeof(RectTransform), typeof(Canvas), typeof(CanvasAdjuster)).GetComponent<Canvas>();
        UIButton("Create", editor.menuCanvas.transform, new Vector3(-3f, 9f, 0f), editor, "Create");
        UIButton("Save", editor.menuCanvas.transform, new Vector3(3f, 9f, 0f), editor, "Save");
        editor.content = (RectTransform)Obj("Content", editor.menuCanvas.transform, new Vector3(0f, 7f, 0f), typeof(RectTransform)).transform;

        GameObject levelButton = Prefab("Level Button", Vector3.zero, typeof(RectTransform), typeof(Image), typeof(Button), typeof(LevelEditorButton));
        Obj("Label", levelButton.transform, Vector3.zero, typeof(RectTransform), typeof(Text));
        editor.prefButton = levelButton.GetComponent<Button>();
        // The listener is stored by method name, so a click calls the prefab's
        // LevelEditorButton.Click.
        editor.prefButton.onClick.AddPersistentListener(levelButton.GetComponent<LevelEditorButton>(), "Click");
    }
}
