/*
 * Draws a flat shadow for an object as a quad mesh on a separate game object. The quad's top edge
 * runs between pointLeft and pointRight, and its bottom edge is that edge shifted 25 units left
 * and down; platforms get a second quad shifted only 0.2 units. Awake builds the meshes and
 * objects with their renderers off, and Activate shows or hides them. While the shadow is not
 * hooked, UpdateShadow rebuilds the vertices from the current point positions and keeps the shadow
 * objects at the body's position with zero rotation, so the shadow stays axis aligned as the body
 * turns. The Hook methods parent the shadow objects to the body; updates are then skipped and the
 * shadow moves with the body.
 */
using UnityEngine;
using System;
using UnityEngine.Rendering;


public class Shadow : MonoBehaviour
{
    public Transform body;

    public Transform pointLeft;
    public Transform pointRight;

    public Material matMain;
    public Material matOptional;

    public string layerName;
    public uint order;

    /// <summary>
    /// When set, a second, shorter shadow object is built and handled alongside the first.
    /// </summary>
    public bool isPlatform;

    /// <summary>
    /// True while the shadow objects are parented to body; UpdateShadow and FixedUpdate then leave
    /// them alone. Set in the inspector, it also makes Awake parent them at once.
    /// </summary>
    public bool isChild;

    #region private fields
    private GameObject go1;
    private Vector3[] verts;
    private int[] tris;

    private Mesh mesh;
    private MeshRenderer mr1;

    private GameObject go2;
    private Vector3[] verts2;
    private int[] tris2;

    private Mesh mesh2;
    private MeshRenderer mr2;
    #endregion

    #region public methods
    public void HookOn()
    {
        isChild = true;

        go1.transform.parent = body;
        if (isPlatform)
            go2.transform.parent = body;
    }

    /// <summary>
    /// Like HookOn, but it first zeroes the body's rotation and rebuilds both quads once, so the
    /// shadow keeps its unrotated shape as it follows the body.
    /// </summary>
    public void HookOn2()
    {
        isChild = true;

        go1.transform.parent = body;
        if (isPlatform)
            go2.transform.parent = body;

        body.transform.eulerAngles = Vector3.zero;

        go1.transform.eulerAngles = Vector3.zero;

        verts[0] = (Vector2)pointLeft.position - (Vector2)body.transform.position;
        verts[1] = (Vector2)pointRight.position - (Vector2)body.transform.position;
        verts[2] = (Vector2)pointRight.position - (Vector2)body.transform.position - new Vector2(25f, 25f);
        verts[3] = (Vector2)pointLeft.position - (Vector2)body.transform.position - new Vector2(25f, 25f);

        mesh.vertices = verts;

        go1.transform.position = body.transform.position;

        if (!isPlatform)
            return;

        go2.transform.eulerAngles = Vector3.zero;

        verts2[0] = (Vector2)pointLeft.position - (Vector2)body.transform.position;
        verts2[1] = (Vector2)pointRight.position - (Vector2)body.transform.position;
        verts2[2] = (Vector2)pointRight.position - (Vector2)body.transform.position - new Vector2(0.2f, 0.2f);
        verts2[3] = (Vector2)pointLeft.position - (Vector2)body.transform.position - new Vector2(0.2f, 0.2f);

        mesh2.vertices = verts2;

        go2.transform.position = body.transform.position;
    }



    /// <summary>
    /// Unparents the shadow objects, so UpdateShadow resumes placing them each frame.
    /// </summary>
    public void HookOff()
    {
        isChild = false;

        go1.transform.parent = null;
        if (isPlatform)
            go2.transform.parent = null;
    }
    #endregion

    #region MonoBehaviour
    #region private methods
    private void Awake()
    {
        // Without an assigned body the shadow follows this object; pointLeft and pointRight must
        // be assigned, since every vertex is measured from them.
        if (body == null) body = this.transform;

        mesh = new Mesh();
        verts = new Vector3[4];
        verts[0] = (Vector2)pointLeft.position - (Vector2)body.transform.position;
        verts[1] = (Vector2)pointRight.position - (Vector2)body.transform.position;
        // Example: points at (-1, 0) and (1, 0) relative to the body give vertices (-1, 0), (1,
        // 0), (-24, -25) and (-26, -25).
        verts[2] = (Vector2)pointRight.position - (Vector2)body.transform.position - new Vector2(25f, 25f);
        verts[3] = (Vector2)pointLeft.position - (Vector2)body.transform.position - new Vector2(25f, 25f);

        mesh.vertices = verts;

        tris = new int[6];
        // Two triangles, 0-1-2 and 2-3-0, cover the four corners in order.
        tris[0] = 0;
        tris[1] = 1;
        tris[2] = 2;
        tris[3] = 2;
        tris[4] = 3;
        tris[5] = 0;
        mesh.triangles = tris;

        go1 = new GameObject();
        go1.name = this.name + " Shadow";
        var mf = go1.AddComponent<MeshFilter>();
        mf.mesh = mesh;
        mr1 = go1.AddComponent<MeshRenderer>();
        mr1.material = matMain;
        mr1.shadowCastingMode = ShadowCastingMode.Off;
        mr1.receiveShadows = false;
        mr1.useLightProbes = false;
        mr1.reflectionProbeUsage = ReflectionProbeUsage.Off;
        mr1.sortingLayerName = layerName;
        mr1.sortingOrder = (int)order;
        // Vertices are relative to body, so the object must sit at body's position for them to
        // land on the points.
        go1.transform.position = body.transform.position;
        if (isChild)
            go1.transform.parent = body;
        // Shadows start hidden until Activate(true) is called.
        mr1.enabled = false;

        if (!isPlatform)
            return;

        mesh2 = new Mesh();
        verts2 = new Vector3[4];
        verts2[0] = (Vector2)pointLeft.position - (Vector2)body.transform.position;
        verts2[1] = (Vector2)pointRight.position - (Vector2)body.transform.position;
        verts2[2] = (Vector2)pointRight.position - (Vector2)body.transform.position - new Vector2(0.2f, 0.2f);
        verts2[3] = (Vector2)pointLeft.position - (Vector2)body.transform.position - new Vector2(0.2f, 0.2f);
        mesh2.vertices = verts2;

        tris2 = new int[6];
        tris2[0] = 0;
        tris2[1] = 1;
        tris2[2] = 2;
        tris2[3] = 2;
        tris2[4] = 3;
        tris2[5] = 0;
        mesh2.triangles = tris2;

        go2 = new GameObject();
        go2.name = this.name + " Shadow 2";
        var mf2 = go2.AddComponent<MeshFilter>();
        mf2.mesh = mesh2;
        mr2 = go2.AddComponent<MeshRenderer>();
        mr2.shadowCastingMode = ShadowCastingMode.Off;
        mr2.receiveShadows = false;
        mr2.useLightProbes = false;
        mr2.reflectionProbeUsage = ReflectionProbeUsage.Off;
        mr2.material = matOptional;
        // Unlike the main shadow, this one always uses the Shadow sorting layer and order 0 rather
        // than layerName and order.
        mr2.sortingLayerName = "Shadow";
        mr2.sortingOrder = 0;
        go2.transform.position = body.transform.position;
        if (isChild)
            go2.transform.parent = body;
        mr2.enabled = false;
    }

    private void OnDestroy()
    {
        // Shadow objects are unparented roots unless hooked, so they are destroyed explicitly with
        // their owner, as are the meshes made for them.
        GameObject.Destroy(go1);
        GameObject.Destroy(mesh);
        if (go2 != null)
            GameObject.Destroy(go2);
        if (mesh2 != null)
            GameObject.Destroy(mesh2);
    }
    #endregion

    #region public methods
    public void ActivateShadow()
    {
        // When the graphics device name contains MP3, this method shows nothing; Activate itself
        // has no such check.
        if (SystemInfo.graphicsDeviceName.Contains("MP3"))
            return;

        Activate(true);
    }

    public void DeactivateShadow()
    {
        Activate(false);
    }

    /// <summary>
    /// mr2 exists only for platforms, so the second renderer is touched only when isPlatform is
    /// set.
    /// </summary>
    public void Activate(bool flag)
    {
        mr1.enabled = flag;

        if (!isPlatform)
            return;

        mr2.enabled = flag;
    }
    #endregion

    private void Update()
    {
        UpdateShadow();
    }

    private void FixedUpdate()
    {
        if (isChild)
            return;

        go1.transform.eulerAngles = Vector3.zero;

        if (!isPlatform)
            return;

        go2.transform.eulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Called each frame by this component's Update and also from outside, as PlatformBehaviour
    /// does. The unparented shadow objects do not follow body on their own, so each call copies
    /// body's position and rebuilds the vertices.
    /// </summary>
    public void UpdateShadow()
    {
        if (isChild)
            return;

        go1.transform.eulerAngles = Vector3.zero;

        verts[0] = (Vector2)pointLeft.position - (Vector2)body.transform.position;
        verts[1] = (Vector2)pointRight.position - (Vector2)body.transform.position;
        verts[2] = (Vector2)pointRight.position - (Vector2)body.transform.position - new Vector2(25f, 25f);
        verts[3] = (Vector2)pointLeft.position - (Vector2)body.transform.position - new Vector2(25f, 25f);

        mesh.vertices = verts;

        go1.transform.position = body.transform.position;

        if (!isPlatform)
            return;

        go2.transform.eulerAngles = Vector3.zero;

        verts2[0] = (Vector2)pointLeft.position - (Vector2)body.transform.position;
        verts2[1] = (Vector2)pointRight.position - (Vector2)body.transform.position;
        verts2[2] = (Vector2)pointRight.position - (Vector2)body.transform.position - new Vector2(0.2f, 0.2f);
        verts2[3] = (Vector2)pointLeft.position - (Vector2)body.transform.position - new Vector2(0.2f, 0.2f);

        // mesh2 exists only when isPlatform is set, which the return above ensures here.
        mesh2.vertices = verts2;

        go2.transform.position = body.transform.position;
    }
    #endregion
}
