/*
 * Drives a ball made of a physics body plus separate top, bottom and mask sprites. Update keeps
 * the top part and one mask above the body without rotation, the hole setters swap masks, shadow
 * and collider mode, and onPlatform raycasts below the body.
 */
using UnityEngine;

public class BallBehaviour : MonoBehaviour
{
    public Vector3 oldPos;
    public AudioClip aClip;

    bool _inHole;
    bool _inHexHole;

    public Transform body;
    public Transform trBallTop;
    public Transform trBallBottom;

    public SpriteRenderer mask1;
    public SpriteRenderer mask2;

    Rigidbody2D rb;
    AudioSource audioSource;

    public bool onPlatform{
        get {
            return isOnPlatform();
        }
    }

    /// <summary>
    /// Entering a hole hides both masks, hides the BallShadow on this object and turns the body and
    /// top colliders into triggers; leaving restores all three.
    /// </summary>
    public bool inHole {
        get {
            return _inHole;
        }
        set { 
            _inHole = value;
            mask1.enabled = mask2.enabled = !value;
            if(value){
                GetComponent<BallShadow>().DeactivateShadow();
            } else {
                GetComponent<BallShadow>().ActivateShadow();                
            }
            body.GetComponent<CircleCollider2D>().isTrigger = value;
            trBallTop.GetComponent<CircleCollider2D>().isTrigger = value;
        }
    }

    /// <summary>
    /// Same side effects as inHole under a separate flag; neither setter reads the other flag, so
    /// clearing either one restores masks, shadow and solid colliders.
    /// </summary>
    public bool inHexHole {
        get {
            return _inHexHole;
        }
        set { 
            _inHexHole = value;
            mask1.enabled = mask2.enabled = !value;
            if(value){
                GetComponent<BallShadow>().DeactivateShadow();
            } else {
                GetComponent<BallShadow>().ActivateShadow();                
            }
            body.GetComponent<CircleCollider2D>().isTrigger = value;
            trBallTop.GetComponent<CircleCollider2D>().isTrigger = value;
        }
    }

    public Vector3 position{
        get {
            return (trBallBottom.position + trBallTop.position)/2f;
        }
    }

    void Start()
    {
        // The body object must carry an AudioSource, which is given aClip here.
        audioSource = body.gameObject.GetComponent<AudioSource>();   
        audioSource.clip = aClip;
        rb = body.GetComponent<Rigidbody2D>();
    }
     
    void Update()
    {
        // The top part and mask2 sit 0.1 units above the body with zero rotation; the bottom part
        // and mask1 only have their rotation reset.
        trBallTop.eulerAngles = Vector3.zero;
        trBallTop.position = body.transform.position + new Vector3(0, 0.1f, 0);

        mask2.transform.eulerAngles = Vector3.zero;
        mask2.transform.position = body.transform.position + new Vector3(0, 0.1f, 0);

        trBallBottom.eulerAngles = Vector3.zero;
        mask1.transform.eulerAngles = Vector3.zero;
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

        // Only 0.4 units below the body counts here, against 0.7 in AntogonistBallBehaviour.
        hits = Physics2D.RaycastAll(body.position, Vector2.down, 0.4f);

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
