using UnityEngine;

/*
    HexHoleBehaviour:
	Background holes:
	Simple is the smallest one, it's radius is 0.525
	Medium radius is 0.79
	Large radius is 1.185
 */ 
[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(CircleCollider2D))]
public class HexHoleBehaviour : MonoBehaviour {
    public Sprite sprSimple, sprMedium, sprLarge;  //add sprites for size
	public SpriteRenderer srMask;
	public Sprite sprSimpleMask, sprMediumMask, sprLargeMask;
    public HexHoleSerializableSettings.HexHoleSize size;

    private Vector3 _skullPosition = Vector3.zero;
    public Vector3 skullPosition {
        get { return _skullPosition; }
        private set { _skullPosition = value; }
    }
    private float confidenceInterval;                    //confidenceInterval is minimal distance from the center of the hole to player ball, so the ball could become the child of the hole
    private float confidenceIntervalSimple = 0.2f;       
    private float confidenceIntervalMedium = 0.4f;       
	private float confidenceIntervalLarge = 0.8f;         
    
	/*	HexHoleBehaviour Public Construcror:
		Used to instantiate holes with different sizes
		But mostly, wasn't used

		Check ComputerScience_Level::Control::setSmallLevel() functions for better doc
	*/
	public HexHoleBehaviour(HexHoleSerializableSettings.HexHoleSize size) {
        this.size = size;
    }

	public HexHoleBehaviour() {
	}

	/*  field radius
	    Hole's raduis that are in use
	*/
    private float radiusSimple = 0.525f;
    private float radiusMedium = 0.79f;
    private float radiusLarge = 1.185f;

    /// <summary>
    /// Size must already be set on the prefab. A size outside the three cases leaves
    /// confidenceInterval at 0, so no ball is ever captured.
    /// </summary>
    void Awake() {          //Holes in prefab came withShosen size
	switch(size){

		case HexHoleSerializableSettings.HexHoleSize.Simple:
		
			//set stats and position
				GetComponent<CircleCollider2D>().radius = radiusSimple;
				GetComponent<SpriteRenderer>().sprite = sprSimple;
				confidenceInterval = confidenceIntervalSimple;
				// The skull position is fixed from the transform at Awake, so a later move does
				// not update it. Its offset above the center grows with size: 0.99, 1.27, 1.74.
				_skullPosition = transform.position + new Vector3(0,0.99f,0);
				srMask.sprite = sprSimpleMask;
				break;
		case HexHoleSerializableSettings.HexHoleSize.Medium:
				GetComponent<CircleCollider2D>().radius = radiusMedium;
				GetComponent<SpriteRenderer>().sprite = sprMedium;
				confidenceInterval = confidenceIntervalMedium;
				_skullPosition = transform.position + new Vector3(0,1.27f,0);
				srMask.sprite = sprMediumMask;
				break;
		case HexHoleSerializableSettings.HexHoleSize.Large:
				GetComponent<CircleCollider2D>().radius = radiusLarge;
				GetComponent<SpriteRenderer>().sprite = sprLarge;
				confidenceInterval = confidenceIntervalLarge;
				_skullPosition = transform.position + new Vector3(0,1.74f,0);
				srMask.sprite = sprLargeMask;
				break;
		default:
			break;
    }

	 // The mask starts hidden and is shown only briefly after a capture.
	 srMask.enabled = false;
	}

	void DeactivateMask(){
		srMask.enabled = false;
	}
    void OnTriggerStay2D(Collider2D other) {
        if (other.tag == "Ball" && ControlStatic.getInstance().canControl && !other.transform.parent.GetComponent<BallBehaviour>().inHole) {
            // Capture needs the ball center within confidenceInterval of the hole center. For
            // example, a Simple hole with radius 0.525 captures only within 0.2, well inside its
            // collider.
            if ((transform.position - other.transform.position).magnitude < confidenceInterval) {       
				srMask.enabled=true;
				// The stay event repeats every physics step, so this can be scheduled several
				// times. Each call only disables the mask, about 0.5 s after a capture.
				Invoke("DeactivateMask",0.5f);	
                other.transform.parent.GetComponent<BallBehaviour>().inHexHole = true;   //if started circle and touched that hole
                ControlStatic.getInstance().BallInHexHole(this, other.transform.parent.gameObject);
            }
        }
    }
}
