/*
 * Runs the level editor: on Start it downloads the level collection as JSON and builds one menu
 * button per level. Choosing a level through StartLevel spawns that level's saved elements as
 * draggable objects and switches to the editor canvas. While the editor canvas is shown, Update
 * drags the touched element with the first finger and deletes it if it is released over the
 * trashcan panel. ButtonMenu writes the placed elements back into the current level's entry,
 * destroys them and returns to the menu, and Save uploads the whole collection as JSON. Awake
 * registers this instance with LevelEditorStatic so buttons and panel elements can reach its
 * prefabs and element list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class LevelEditor: MonoBehaviour {
    /// <summary>
    /// Scene objects of the level being edited. StartLevel replaces it with a new list, panel
    /// elements append to it, Untouch removes from it, and ButtonMenu reads it to rebuild the level
    /// data.
    /// </summary>
    public List<GameObject> levelElements;

    public TextMesh counter;
    public QuadScreenScaler prefBackground;
    public HexHoleBehaviour prefHexHole;
    public HomeHoleBehaviour prefHomeHole;
    public BallBehaviour prefBall;
    public AntogonistBallBehaviour prefAntogonistBall;
    public SmallBallBehaviour prefSmallBall;
    public PegBehaviour prefPeg;
    public Animator trashcanPanelAnimator;
    public Animator elementsPanelAnimator;

    public Button prefButton;
    public Canvas editorCanvas;
    public Canvas menuCanvas;
    public RectTransform content;

    Touch touch;
    /// <summary>
    /// Element currently being dragged. Touch sets it on a movable element and Untouch clears it;
    /// while it is set, Update moves it to the finger every frame.
    /// </summary>
    GameObject target = null;

    /// <summary>
    /// Number of level buttons built so far, which is also the index given to the next button made
    /// by Create().
    /// </summary>
    int levelsNumber;

    string json;

    private string downloadUrl = "http://levels.example/editor/levels.json";
    private string uploadUrl = "http://levels.example/editor/";
    /// <summary>
    /// Downloaded level collection. It stays null until GetLevels succeeds, so Create(),
    /// StartLevel, ButtonMenu and Save all need the download to have finished.
    /// </summary>
    LevelEditorLevels levels;

    /// <summary>
    /// Index into levels.levels of the level opened by StartLevel; ButtonMenu writes back to this
    /// slot.
    /// </summary>
    int currentLevel;

	// Use this for initialization
	void Awake()
    {
        // Registered in Awake so it is in place before any other object's Start or click handler
        // calls LevelEditorStatic.getInstance(); only the first registration takes effect.
        LevelEditorStatic.setLevelEditor(this);
        Instantiate(prefBackground, Vector3.zero, Quaternion.identity);
    }

    void Start()
    {
        StartCoroutine(GetLevels());
    }

    /// <summary>
    /// Downloads the level list and builds one button per level. An error is logged, and no level
    /// buttons are built.
    /// </summary>
    IEnumerator GetLevels()
    {
        WWW www = new WWW(downloadUrl);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            www.Dispose();
            yield break;
        }

        // The downloaded bytes are reinterpreted in memory order as two-byte chars, matching how
        // SaveLevels packs the string; for example, 200 bytes become 100 chars. No text encoding
        // is decoded.
        char[] chars = new char[www.bytes.Length / sizeof(char)];
        System.Buffer.BlockCopy(www.bytes, 0, chars, 0, www.bytes.Length);
        json = new string(chars);

        levels = JsonUtility.FromJson<LevelEditorLevels>(json);
        // Only buttons are built here. The level entries themselves come from the JSON, so the
        // button count matches levels.levels.
        Create(levels.levels.Count);

        www.Dispose();
    }

    void Menu()
    {
        // Hides the trashcan and forces the elements panel closed, then swaps the editor canvas
        // for the menu canvas, which also stops Update from handling touches.
        trashcanPanelAnimator.SetTrigger("Hide");
        elementsPanelAnimator.SetBool("Showed", true);
        elementsPanelAnimator.SetTrigger("Pressed");
        elementsPanelAnimator.SetTrigger("Force Hide");

        editorCanvas.enabled = false;
        menuCanvas.enabled = true;
    }

    void Editor()
    {
        // Mirror of Menu: shows the trashcan, triggers the elements panel with Showed false, and
        // swaps back to the editor canvas so Update handles touches again.
        trashcanPanelAnimator.SetTrigger("Show");
        elementsPanelAnimator.SetBool("Showed", false);
        elementsPanelAnimator.SetTrigger("Pressed");

        editorCanvas.enabled = true;
        menuCanvas.enabled = false;

    }

    public void ButtonMenu()
    {
        // The current level's entry is replaced with an empty one and refilled from the scene, so
        // any saved element that was deleted in the editor is dropped.
        LevelEditorLevelInfo levelInfo = new LevelEditorLevelInfo();
        levels.levels[currentLevel] = levelInfo;

        // Each object is checked against every element type. A matching object's position, plus
        // its size for hex holes or its up and down times for pegs, is recorded and the object is
        // destroyed.
        foreach (GameObject obj in levelElements)
        {
            BallBehaviour ball = obj.GetComponent <BallBehaviour>();
            if(ball != null)
            {
                BallSerializableSettings settings = new BallSerializableSettings();
                settings.position = ball.transform.position;
                levelInfo.balls.Add(settings);
                Destroy(obj);
            }

            SmallBallBehaviour smallBall = obj.GetComponent<SmallBallBehaviour>();
            if (smallBall != null)
            {
                SmallBallSerializableSettings settings = new SmallBallSerializableSettings();
                settings.position = smallBall.transform.position;
                levelInfo.smallBalls.Add(settings);
                Destroy(obj);
            }

            AntogonistBallBehaviour antogonistBall = obj.GetComponent<AntogonistBallBehaviour>();
            if (antogonistBall != null)
            {
                AntogonistBallSerializableSettings settings = new AntogonistBallSerializableSettings();
                settings.position = antogonistBall.transform.position;
                levelInfo.antogonistBalls.Add(settings);
                Destroy(obj);
            }

            HexHoleBehaviour hexHole = obj.GetComponent<HexHoleBehaviour>();
            if (hexHole != null)
            {
                HexHoleSerializableSettings settings = new HexHoleSerializableSettings();
                settings.position = hexHole.transform.position;
                settings.size = hexHole.size;
                levelInfo.hexHoles.Add(settings);
                Destroy(obj);
            }

            PegBehaviour peg = obj.GetComponent<PegBehaviour>();
            if (peg != null)
            {
                PegSerializableSettings settings = new PegSerializableSettings();
                settings.position = peg.transform.position;
                settings.upFor = peg.upFor;
                settings.downFor = peg.downFor;
                levelInfo.pegs.Add(settings);
                Destroy(obj);
            }

            HomeHoleBehaviour homeHole = obj.GetComponent<HomeHoleBehaviour>();
            if (homeHole != null)
            {
                HomeHoleSerializableSettings settings = new HomeHoleSerializableSettings();
                settings.position = homeHole.transform.position;
                levelInfo.homeHoles.Add(settings);
                Destroy(obj);
            }
        }



        Menu();
    }

    /// <summary>
    /// Converts a screen point to world space with the main camera; the z part is dropped by the
    /// Vector2 conversion.
    /// </summary>
    Vector2 getCursorWorldPosition(Vector2 point)
    {
        return Camera.main.ScreenToWorldPoint(point);
    }

    GameObject getObjectByRaycastHit(Vector2 point)
    {
        // A ray with zero direction only tests colliders at its start point, so this returns the
        // object under the touch, or null.
        RaycastHit2D hit = Physics2D.Raycast(getCursorWorldPosition(point), Vector2.zero);

        if(hit.collider == null)
        {
            return null;
        }

        return hit.transform.gameObject;
    }

    GameObject[] getObjectByRaycastHitAll(Vector2 point)
    {
        RaycastHit2D[] hit = Physics2D.RaycastAll(getCursorWorldPosition(point), Vector2.zero);
        // Returns null rather than an empty array when nothing is under the point; Untouch checks
        // for that.
        if(hit.Length == 0)
        {
            return null;
        }

        GameObject[] objects = new GameObject[hit.Length];
        for(int i = 0; i < hit.Length; i++)
        {
            objects[i] = hit[i].collider.gameObject;
        }

        return objects;
    }

    void Touch(Vector2 pos)
    {
        GameObject hitObject = getObjectByRaycastHit(pos);

        if(hitObject == null)
        {
            return;
        }

        // Only objects carrying LevelEditorMovableElement, which gives them a collider, can be
        // picked up; any other collider under the finger is ignored.
        if(hitObject.GetComponent<LevelEditorMovableElement>() == null)
        {
            return;
        }

        target = hitObject;
    }

    void Untouch(Vector2 pos)
    {
        GameObject[] targets = getObjectByRaycastHitAll(pos);
        if(targets != null)
        {
            foreach (GameObject obj in targets)
            {
                // Dropping over any collider named exactly Trashcan Panel deletes the dragged
                // element from the scene and from levelElements, so ButtonMenu will not save it.
                if (obj.name == "Trashcan Panel")
                {
                    levelElements.Remove(target);
                    Destroy(target);
                }
            }
        }

        target = null;
    }

	// Update is called once per frame
	void Update () 
    {
        if(menuCanvas.enabled)
        {
            return;
        }

        if(Input.touchCount == 0)
        {
            return;
        }

        // Only the first finger is tracked. Began picks a target, Ended releases it, and every
        // other phase just keeps dragging.
        touch = Input.GetTouch(0);

        switch(touch.phase)
        {
            case TouchPhase.Began:
                Touch(touch.position);
                break;
            case TouchPhase.Ended:
                Untouch(touch.position);
                break;
        }

        if(target == null)
        {
            return;
        }

        // On the Ended frame Untouch has already cleared target, so the element stays where the
        // previous frame left it.
        target.transform.position = getCursorWorldPosition(touch.position);
    }


    /// <summary>
    /// Adds an empty level and its button at the end of the list. Example: with three levels, the
    /// new button reads Level 3 and sits at y = 3 * -2.5 = -7.5, and levelsNumber becomes 4.
    /// </summary>
    public void Create()
    {
        levels.levels.Add(new LevelEditorLevelInfo());

        Button instance = Instantiate(prefButton, Vector3.zero, Quaternion.identity);
        instance.GetComponentInChildren<Text>().text = "Level " + levelsNumber;
        instance.GetComponent<LevelEditorButton>().level = levelsNumber;
        RectTransform t = instance.GetComponent<RectTransform>();
        t.SetParent(content, false);
        t.localPosition = new Vector3 (0f, levelsNumber++ * (-2.5f), 0f);
        // Each button grows the scroll content by 2.5, the same step used between buttons.
        content.sizeDelta += new Vector2(0f, 2.5f);
    }

    /// <summary>
    /// Builds buttons for levels already present, numbered from 0. Example: number 2 gives Level 0
    /// at y 0 and Level 1 at y -2.5, and grows the content by 5.
    /// </summary>
    public void Create(int number)
    {
        levelsNumber = number;
        for(int i = 1; i <= number; i++)
        {
            Button instance = Instantiate(prefButton, Vector3.zero, Quaternion.identity);
            instance.GetComponentInChildren<Text>().text = "Level " + (i - 1);
            instance.GetComponent<LevelEditorButton>().level = i - 1;
            RectTransform t = instance.GetComponent<RectTransform>();
            t.SetParent(content, false);
            t.localPosition = new Vector3(0f, (i - 1) * (-2.5f), 0f);
            content.sizeDelta += new Vector2(0f, 2.5f);
        }
    }

    public void Save()
    {
        StartCoroutine(SaveLevels());
    }

    IEnumerator SaveLevels()
    {
        WWWForm form = new WWWForm();

        // The upload covers every level in the collection. Edits to a level reach levels only
        // after ButtonMenu has written them back.
        string json = JsonUtility.ToJson(levels);

        // Each char is copied as two raw bytes, the layout GetLevels expects when reading the file
        // back; a 100-char string gives 200 bytes.
        byte[] bytes = new byte[json.Length * sizeof(char)];
        System.Buffer.BlockCopy(json.ToCharArray(), 0, bytes, 0, bytes.Length);

        // Sent as the form file field userfile, with file name empty and type text/plain.
        form.AddBinaryData(
            "userfile",
            bytes,
            "empty",
            "text/plain"
        );

        WWW www = new WWW(uploadUrl, form);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            print(www.error);
        }
        else
        {
            Debug.Log("Finished Uploading Levels");
        }

        www.Dispose();
    }

    public void StartLevel(int level)
    {
        currentLevel = level;
        counter.text = currentLevel.ToString();
        // A new list is used so elements from a previously opened level are not saved into this
        // one.
        levelElements = new List<GameObject>();

        Editor();

        // level must be a valid index into levels.levels, which the button numbering keeps for
        // both downloaded and created levels.
        LevelEditorLevelInfo levelInfo = levels.levels[level]; 

        foreach(BallSerializableSettings settings in levelInfo.balls)
        {
            // Balls keep only their saved x; y comes from the prefab and z is 0.
            BallBehaviour ball = Instantiate(prefBall, new Vector3(settings.position.x, prefBall.transform.position.y, 0f), Quaternion.identity);
            ball.enabled = false;
            ball.GetComponent<BallShadow>().ActivateShadow();
            ball.gameObject.GetComponent<Animator>().enabled = false;
            // LevelEditorMovableElement makes each spawned element pickable by Touch, here and in
            // each loop below.
            ball.gameObject.AddComponent<LevelEditorMovableElement>();
            levelElements.Add(ball.gameObject);
        }

        foreach (SmallBallSerializableSettings settings in levelInfo.smallBalls)
        {
            SmallBallBehaviour smallBall = Instantiate(prefSmallBall, settings.position, Quaternion.identity);
            smallBall.trBallTop.GetComponent<SpriteRenderer>().enabled = true;
            smallBall.trBallBottom.GetComponent<SpriteRenderer>().enabled = true;
            smallBall.GetComponent<BallShadow>().ActivateShadow();
            smallBall.gameObject.GetComponent<Animator>().enabled = false;
            smallBall.gameObject.AddComponent<LevelEditorMovableElement>();
            levelElements.Add(smallBall.gameObject);
        }

        foreach (AntogonistBallSerializableSettings settings in levelInfo.antogonistBalls)
        {
            AntogonistBallBehaviour antogonistBall = Instantiate(prefAntogonistBall, settings.position, Quaternion.identity);
            
            antogonistBall.GetComponent<BallShadow>().ActivateShadow();
            antogonistBall.gameObject.GetComponent<Animator>().enabled = false;
            antogonistBall.gameObject.AddComponent<LevelEditorMovableElement>();
            levelElements.Add(antogonistBall.gameObject);
        }

        foreach (HexHoleSerializableSettings settings in levelInfo.hexHoles)
        {
            // Size is set on the prefab before cloning so the instance copies it. The prefab keeps
            // this value afterwards, as it does when panel elements set it.
            prefHexHole.size = settings.size;
            HexHoleBehaviour hexHole = Instantiate(prefHexHole, settings.position, Quaternion.identity);
            hexHole.gameObject.GetComponent<Animator>().SetTrigger("Show");
            hexHole.gameObject.AddComponent<LevelEditorMovableElement>();
            levelElements.Add(hexHole.gameObject);
        }

        foreach (PegSerializableSettings settings in levelInfo.pegs)
        {
            // Up and down times are written to the prefab before cloning, the same way as the hex
            // hole size.
            prefPeg.upFor = settings.upFor;
            prefPeg.downFor = settings.downFor;
            PegBehaviour peg = Instantiate(prefPeg, settings.position, Quaternion.identity);
            peg.gameObject.GetComponent<Animator>().SetTrigger("Show");
            peg.gameObject.AddComponent<LevelEditorMovableElement>();
            levelElements.Add(peg.gameObject);
        }

        foreach (HomeHoleSerializableSettings settings in levelInfo.homeHoles)
        {
            HomeHoleBehaviour homeHole = Instantiate(prefHomeHole, settings.position, Quaternion.identity);
            homeHole.gameObject.GetComponent<Animator>().SetTrigger("Show");
            homeHole.gameObject.AddComponent<LevelEditorMovableElement>();
            levelElements.Add(homeHole.gameObject);
        }
    }
}
