/*
 * Keeps a ball's top part on its physics body and reports whether the ball stands on a platform.
 */
using UnityEngine;

public class AntogonistBallBehaviour : MonoBehaviour
{
    public Transform body;
    public Transform trBallTop;
    public Transform trBallBottom;

    Rigidbody2D rb;
    AudioSource audioSource;

    public bool onPlatform{
        get {
            return isOnPlatform();
        }
    }

    public Vector3 position{
        get {
            // Midpoint between the top and bottom parts, not the body's own position.
            return (trBallBottom.position + trBallTop.position)/2f;
        }
    }

    void Start()
    {
        rb = body.GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        // The top part takes the body's rotation and sits 0.1 units above it, while the bottom
        // part's rotation is held at zero.
        trBallTop.eulerAngles = body.transform.eulerAngles;
        trBallTop.position = body.transform.position + new Vector3(0, 0.1f, 0);

        trBallBottom.eulerAngles = Vector3.zero;
    }

    public void DisableAnimator()
    {
        GetComponent<Animator>().enabled = false;
    }

    bool isOnPlatform()
    {
        if (ControlStatic.getInstance().platform == null) {
            return false;
        }

        RaycastHit2D[] hits;

        // Casts 0.7 units straight down from the body; any hit tagged Platform counts, and a null
        // platform in ControlStatic gives false first.
        hits = Physics2D.RaycastAll(body.position, Vector2.down, 0.7f);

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
