using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a scene or prefab file would hold, made in code: objects with their components, blank
/// placeholder art, the animator controllers, the buttons' persistent calls.
/// </summary>
public static class SceneKit
{
    /// <summary>Prefabs are kept under this inactive object, so they never run, as assets don't.</summary>
    public static Transform prefabs;

    private static readonly Dictionary<string, RuntimeAnimatorController> controllers = new Dictionary<string, RuntimeAnimatorController>();

    public static GameObject Obj(string name, Transform parent, Vector3 local, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = local;
        return go;
    }

    public static GameObject Prefab(string name, Vector3 position, params Type[] types) => Obj(name, prefabs, position, types);

    /// <summary>A blank placeholder: a size and no picture.</summary>
    public static Sprite Blank(string name, int width = 100, int height = 100)
    {
        Sprite sprite = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 100f);
        sprite.name = name;
        return sprite;
    }

    public static Texture2D BlankTexture(string name)
    {
        Texture2D texture = new Texture2D(256, 256);
        texture.name = name;
        return texture;
    }

    public static SpriteRenderer Spr(GameObject go, string sprite)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = Blank(sprite);
        return renderer;
    }

    public static TextMesh Txt(GameObject go, string text, float characterSize = 0.2f)
    {
        TextMesh mesh = go.AddComponent<TextMesh>();
        go.AddComponent<MeshRenderer>();
        mesh.text = text;
        mesh.characterSize = characterSize;
        return mesh;
    }

    /// <summary>The stand-in of an animator controller, shared by name.</summary>
    public static RuntimeAnimatorController Controller(string name)
    {
        if (!controllers.TryGetValue(name, out RuntimeAnimatorController controller))
        {
            controller = new RuntimeAnimatorController { name = name };
            controllers[name] = controller;
        }
        return controller;
    }

    public static Animator Animated(string name, Transform parent, Vector3 position, string controller = "Show Hide")
    {
        Animator animator = Obj(name, parent, position, typeof(Animator)).GetComponent<Animator>();
        animator.runtimeAnimatorController = Controller(controller);
        return animator;
    }

    /// <summary>An animated sprite with its renderer on a child, as the menu's animated parts.</summary>
    public static Animator AnimatedChildSprite(string name, Transform parent, Vector3 position)
    {
        Animator animator = Animated(name, parent, position);
        Spr(Obj(name + " Sprite", animator.transform, Vector3.zero), name);
        return animator;
    }

    public static AudioClip Clip(string name) => AudioClip.Create(name, 1, 1, 44100, false);

    /// <summary>A UI button whose click calls a method of the target, as its persistent call.</summary>
    public static Button UIButton(string name, Transform parent, Vector3 local, UnityEngine.Object target, string method, object argument = null)
    {
        GameObject go = Obj(name, parent, local, typeof(RectTransform));
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        button.onClick.AddPersistentListener(target, method, argument);
        return button;
    }
}
