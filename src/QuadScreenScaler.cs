/*
 * Sizes a quad to cover the main orthographic camera's view with whole repeats of a texture at 100
 * pixels per world unit, then sets its material and sorting. Example: a 512 by 512 texture spans
 * 5.12 units; at orthographic size 5 on a 1920 by 1080 screen the view is 10 by about 17.78,
 * giving 2 rows and 4 columns, a quad scale of 20.48 by 10.24 and a texture scale of (4, 2).
 */
using UnityEngine;
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class QuadScreenScaler : MonoBehaviour
{

    public Texture texture;
    public string sortingLayerName = "Background";
    public uint sortingOrder;

    private MeshRenderer mr;

    public void SetTexture(Texture texture)
    {
        // mr is only assigned in Start, so calls made before Start do nothing.
        if (mr == null)
        {
            return;
        }
        mr.material.mainTexture = texture;
    }

    public void Start()
    {
        var textureHeight = texture.height / 100f;
        var textureWidth = texture.width / 100f;

        var screenHeight = Camera.main.orthographicSize * 2;
        var screenWidth = screenHeight / Screen.height * Screen.width;

        var verTextures = Mathf.CeilToInt(screenHeight / textureHeight);
        var horTextures = Mathf.CeilToInt(screenWidth / textureWidth);

        var totHeight = verTextures * textureHeight;
        var totWidth = horTextures * textureWidth;

        this.transform.localScale = new Vector3(totWidth, totHeight, 1);

        mr = GetComponent<MeshRenderer>();
        mr.material.mainTexture = texture;
        mr.material.mainTextureScale = new Vector2(horTextures, verTextures);
        mr.sortingLayerName = sortingLayerName;
        mr.sortingOrder = (int)sortingOrder;
    }
}
