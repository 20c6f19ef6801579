/*
 * At start, fills the camera's view with a centered grid of copies of one sprite on the Background
 * sorting layer.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundCreator : MonoBehaviour
{
    public Sprite tile;
    List<GameObject> gos;

    void Start()
    {
        float PPU = tile.pixelsPerUnit;
        float screenOrtSize = Camera.main.orthographicSize * 2f;
        float screenWidthSize = screenOrtSize / Screen.height * Screen.width;
        // Counts are view size in pixels over tile size, truncated, plus 2 for margin; a
        // 17.78-unit-wide view at 100 PPU with 256-pixel tiles gives (int)6.94 + 2 = 8.
        int Xcount = (int) (screenWidthSize * PPU / tile.textureRect.width) + 2;
        int Ycount = (int) (screenOrtSize * PPU / tile.textureRect.height) + 2;
        float width = tile.textureRect.width / PPU;
        float height = tile.textureRect.height / PPU;
        gos = new List<GameObject>();
        GameObject go1 = new GameObject();
        go1.name = "BG Tile";
        go1.transform.parent = transform;
        SpriteRenderer sr1 = go1.AddComponent<SpriteRenderer>();
        sr1.sprite = tile;
        sr1.sortingLayerName = "Background";
        for (int i = 0; i < Ycount; i++)
        {
            for (int j = 0; j < Xcount; j++)
            {
                GameObject go = Instantiate(go1, new Vector3(j * width - ((width * Xcount) / 2f), i * height - ((height * Ycount) / 2f)), Quaternion.identity);
                gos.Add(go);
                go.transform.parent = transform;
            }
        }
        // The template serves only for cloning, so it is destroyed once the grid exists.
        Destroy(go1);

    }

}
