/*
 * Every frame, copies the serialized _alpha into the color of up to two TextMesh objects, keeping
 * their RGB and skipping any unassigned one.
 */
using UnityEngine;

public class AlphaChanger : MonoBehaviour
{
    public TextMesh tm1;
    public TextMesh tm2;
    [SerializeField] private float _alpha;

    void Update()
    {
        if (tm1)
        {
            tm1.color = new Color(tm1.color.r, tm1.color.g, tm1.color.b, _alpha);
        }
        if (tm2)
        {
            tm2.color = new Color(tm2.color.r, tm2.color.g, tm2.color.b, _alpha);
        }
    }
}
