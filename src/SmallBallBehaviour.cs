using UnityEngine;

public class SmallBallBehaviour : MonoBehaviour
{
    public Transform body;
    public Transform trBallTop;
    public Transform trBallBottom;

    public bool onPlatform{
        get {
            return isOnPlatform();
        }
    }

    void Update()
    {
        // The top sits 0.1 units above the body, and neither part turns with the rolling body.
        trBallTop.eulerAngles = Vector3.zero;
        trBallTop.position = body.transform.position + new Vector3(0, 0.1f, 0);

        trBallBottom.eulerAngles = Vector3.zero;
    }

    /// <summary>
    /// With no platform registered this is always false; otherwise a 0.3 unit downward ray, shorter
    /// than the player ball's as the ball is smaller, must hit something tagged "Platform".
    /// </summary>
    bool isOnPlatform()
    {
        if (ControlStatic.getInstance().platform == null) {
            return false;
        }

        RaycastHit2D[] hits;

        hits = Physics2D.RaycastAll(body.position, Vector2.down, 0.3f);

        foreach (RaycastHit2D hit in hits)
        {
            if (hit.transform.tag == "Platform")
            {
                return true;
            }
        }
        return false;
    }
}
