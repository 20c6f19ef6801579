/*
 * Runs a peg that alternates between up and down on a timer once Initialize has been called,
 * firing the animator's PopUp or PopDown trigger on each change. A platform over the lowered peg
 * blocks it from rising, so it waits another full down period. The platform is reported either
 * through PlatformOver and PlatformOut or through trigger contacts with objects tagged Platform.
 * PopUp and PopDown switch the shadow, the sound and the solid colliders. Terminate resets the
 * timer and marks the peg up without firing a trigger.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]

public class PegBehaviour : MonoBehaviour
{

    public float upFor;
    public float downFor;

    public Shadow shadow;

    public SpriteRenderer pegUp;
    public SpriteRenderer pegDown;
    public Collider2D[] cols;
    public Collider2D trigger;

    public bool isInit = false;

    private bool _isUp;
    public bool isUp
    {
        get
        {
            return _isUp;
        }
        // Every assignment fires the matching animator trigger, even when the value does not
        // change; Start and Terminate write _isUp directly and so skip the trigger.
        private set
        {
            if (value)
            {
                anim.SetTrigger("PopUp");
            }
            else
            {
                anim.SetTrigger("PopDown");
            }
            _isUp = value;
        }
    }
    private float timer;

    private Animator anim;

    /// <summary>
    /// False while a platform overlaps the lowered peg; Update then keeps the peg down.
    /// </summary>
    private bool canUp = true;

    #region custom methods
    public void PlatformOver()
    {
        canUp = false;
    }

    public void PlatformOut()
    {
        canUp = true;
    }

    public void Initialize()
    {
        isInit = true;
        canUp = true;
    }

    public void Terminate()
    {
        canUp = true;
        isInit = false;
        timer = 0;
        _isUp = true;
    }


    public void PopUp()
    {
        shadow.Activate(true);
        if (!ControlStatic.getInstance().isMute && ControlStatic.getInstance().canControl)
            GetComponent<AudioSource>().Play();
        foreach (Collider2D col in cols)
        {
            col.isTrigger = false;
            col.enabled = true;
        }
    }

    public void PopDown()
    {
        shadow.Activate(false);
        foreach (Collider2D col in cols)
        {
            col.isTrigger = true;
            col.enabled = false;
        }
    }
    #endregion

    #region inherited methods

    #region private methods
    private void Awake()
    {
        anim = GetComponent<Animator>();
        // Pegs placed left of the world origin get the animator's FromLeft flag, set once here.
        if (transform.position.x < 0f)
            anim.SetBool("FromLeft", true);
    }

    private void Start()
    {
        _isUp = true;

    }
    #endregion


    #region public methods
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag != "Platform") return;

        // Contacts only count while the peg is down, so canUp changes only while it is lowered.
        if (isUp) return;

        canUp = false;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag != "Platform") return;

        if (isUp) return;

        canUp = true;
    }
    #endregion

    #region MonoBehaviour

    private void Update()
    {
        if (!isInit) return;

        timer += Time.deltaTime;

        // Example: with upFor 2 and downFor 1 the peg stays up for 2 seconds, then down for 1; if
        // canUp is false at that point the timer restarts and the peg waits another full second.
        if (timer < (isUp ? upFor : downFor)) return;

        if (!isUp)
        {
            if (canUp)
            {
                isUp = true;
                timer = 0;
            }
            else
            {
                timer = 0;
            }
        }
        else
        {
            isUp = false;
            timer = 0;
        }

    }

    #endregion

    #endregion
}
