/*
 * Builds a four-vertex quad from pointLeft and pointRight on its own GameObject parented to the
 * ball body and renders it as a shadow. The renderer starts disabled until ActivateShadow, and
 * Update holds the shadow object's rotation at zero while the body turns.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class BallShadow : MonoBehaviour
{

    public Transform body;
    public Transform pointLeft;
    public Transform pointRight;

    public Material mat;
    public string layerName;
    public uint order;

    GameObject go1;

    Vector3[] verts;

    int[] tris;

    Mesh mesh; 

    MeshRenderer mr;

    void Awake ()
    {
        mesh = new Mesh();
        verts = new Vector3[4];   
        // Vertices are the two points' local positions with z dropped, plus the same points
        // shifted by (-25, -25).
        verts[0] = (Vector2)pointLeft.localPosition;
        verts[1] = (Vector2)pointRight.localPosition;
        verts[2] = (Vector2)pointRight.localPosition - new Vector2(25, 25);
        verts[3] = (Vector2)pointLeft.localPosition - new Vector2(25, 25);

        mesh.vertices = verts;

        tris = new int[6];
        // Triangles 0-1-2 and 2-3-0 cover the quad, sharing the edge from vertex 0 to vertex 2.
        tris[0] = 0;
        tris[1] = 1;
        tris[2] = 2;
        tris[3] = 2;
        tris[4] = 3;
        tris[5] = 0;

        mesh.triangles = tris;  

        go1 = new GameObject();
        go1.name = name + " Shadow";
        MeshFilter mf1 = go1.AddComponent<MeshFilter>();
        mf1.mesh = mesh;
        mr = go1.AddComponent<MeshRenderer>();
        mr.shadowCastingMode = ShadowCastingMode.Off;
        mr.receiveShadows = false;
        mr.useLightProbes = false;
        mr.reflectionProbeUsage = ReflectionProbeUsage.Off;
        mr.material = mat;
        mr.sortingLayerName = layerName;
        mr.sortingOrder = (int)order;
        mr.enabled = false;
        go1.transform.position = body.position;
        go1.transform.parent = body;
    }

    public void ActivateShadow()
    {
        // On a device whose graphics name contains MP3, the shadow is never enabled.
        if (SystemInfo.graphicsDeviceName.Contains ("MP3"))
            return;
        mr.enabled = true;
    }

    public void DeactivateShadow()
    {
        mr.enabled = false;
    }

    void OnDestroy ()
    {
        // The shadow object is a separate GameObject, so it is destroyed together with this
        // component.
        Destroy (go1);
    }

    void UpdateBallShadow()
    {
        go1.transform.eulerAngles = Vector3.zero;
    }

    void Update ()
    {
        UpdateBallShadow();
    }

}
