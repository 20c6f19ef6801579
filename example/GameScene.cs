/*
 * Builds the game scene in code and supplies the prefab builders that the editor scene also uses.
 * Build registers the animator controllers, makes the inactive Prefabs root, then creates the
 * camera, GameMain, the background tiler and a Control. It fills Control's audio, sprites, colour
 * sets and animated prefabs one by one. The UI half adds a canvas with the levels scroll view,
 * hidden panels and buttons whose persistent listeners call Control or ExitApp methods by name.
 * The prefab helpers all read the static prefabs field, so it must be set before any of them runs.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The game scene as its scene file would hold it: the camera, GameMain, Control with every field
/// set and its prefabs, ExitApp, the levels screen, the panels and the buttons that call Control.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        // The controllers go first, because later Animated calls name them: Peg, Counter, Ball,
        // Skull and Bar.
        Controllers();
        prefabs = Obj("Prefabs", null, Vector3.zero).transform;
        // An inactive root keeps every template under it out of play until it is copied.
        prefabs.gameObject.SetActive(false);

        // The camera at z = -10 with orthographic size 10 shows y from -10 to 10. The UI positions
        // below rely on that range, such as 9 near the top edge and -9 near the bottom.
        GameObject cameraObject = Obj("Main Camera", null, new Vector3(0f, 0f, -10f), typeof(Camera));
        cameraObject.tag = "MainCamera";
        cameraObject.GetComponent<Camera>().orthographicSize = 10f;
        Obj("GameMain", null, Vector3.zero, typeof(GameMain));
        BackgroundCreator tiles = Obj("Background Tiles", null, Vector3.zero, typeof(BackgroundCreator)).GetComponent<BackgroundCreator>();
        // The tile the background tiler repeats is a 256 by 256 blank sprite.
        tiles.tile = Blank("Background Tile", 256, 256);

        GameObject controlObject = Obj("Control", null, Vector3.zero);
        Control control = controlObject.AddComponent<Control>();
        GameObject canvas = Obj("Canvas", null, Vector3.zero, typeof(RectTransform), typeof(Canvas), typeof(CanvasAdjuster));
        Transform ui = canvas.transform;

        control.levelCompleteAudio = Clip("Level Complete");
        control.gameOverAudio = Clip("Game Over");
        control.soundtrackAudio = Clip("Soundtrack");
        // The home and back buttons share the top-left spot (-4.5, 9). They get a null parent, so
        // they are live scene objects rather than templates under prefabs.
        control.buttonHomeAnimator = AnimatedChildSprite("Home Button", null, new Vector3(-4.5f, 9f, 0f));
        control.buttonBackAnimator = AnimatedChildSprite("Back Button", null, new Vector3(-4.5f, 9f, 0f));
        control.shareTexture = BlankTexture("Share");
        // The array holds one sprite per digit: index i is the sprite for digit i, built by the
        // loop below.
        control.spriteNumbers = new Sprite[10];
        for (int i = 0; i < 10; i++)
        {
            control.spriteNumbers[i] = Blank("Number " + i, 40, 60);
        }
        control.bgDefaultTile = BlankTexture("Default Tile");
        control.bgSplashTile = BlankTexture("Splash Tile");
        control.speed = 50f;
        control.maxAngle = 30f;

        control.prefLoader = Prefab("Loader", Vector3.zero);
        Spr(control.prefLoader, "Loader");
        control.prefAnimController = Prefab("Animation Controller", Vector3.zero, typeof(AnimationGroupController)).GetComponent<AnimationGroupController>();
        control.prefBackground = Prefab("Background", new Vector3(0f, 0f, 10f), typeof(MeshFilter), typeof(MeshRenderer), typeof(QuadScreenScaler)).GetComponent<QuadScreenScaler>();
        control.prefBackground.texture = BlankTexture("Background");
        // Only one language set, En, is supplied.
        control.languageSpritesSets = new[] { new LanguageSpritesSet { name = "En", mainMenuLogo = Blank("Logo En"), mainMenuLogoShadow = Blank("Logo Shadow En"), mainMenuMadeWidthLove = Blank("Made With Love En"), logo = Blank("Teeter Logo En") } };
        // There are two colour sets, indices 0 and 1. Colors suffixes each sprite name with the
        // index.
        control.colorSets = new[] { Colors(0, new Color(0.2f, 0.6f, 0.9f)), Colors(1, new Color(0.9f, 0.4f, 0.3f)) };

        control.prefSplashAnimator = AnimatedSprite("Splash", new Vector3(0f, 0f, 0f));
        control.prefMainMenuLogoAnimator = Animated("Main Menu Logo", prefabs, new Vector3(0f, 5f, 0f));
        MainMenuLogoBehaviour logo = control.prefMainMenuLogoAnimator.gameObject.AddComponent<MainMenuLogoBehaviour>();
        // The logo and its shadow are children of the logo object. The shadow sits 0.1 down and
        // 0.1 left to read as a drop shadow.
        logo.srLogo = Spr(Obj("Logo", logo.transform, Vector3.zero), "Logo");
        logo.srShadow = Spr(Obj("Logo Shadow", logo.transform, new Vector3(-0.1f, -0.1f, 0f)), "Logo Shadow");
        control.prefMainMenuMadeWithLoveAnimator = AnimatedChildSprite("Main Menu Made With Love", prefabs, new Vector3(0f, 2.5f, 0f));
        control.prefCopyrightAnimator = AnimatedChildSprite("Copyright", prefabs, new Vector3(0f, -9f, 0f));
        control.prefButtonPlayAnimator = AnimatedChildSprite("Play", prefabs, new Vector3(0f, 0f, 0f));
        control.prefButtonSettingsAnimator = AnimatedChildSprite("Settings", prefabs, new Vector3(-3f, -3f, 0f));
        control.prefButtonLevelsScreenAnimator = AnimatedChildSprite("Levels", prefabs, new Vector3(3f, -3f, 0f));

        control.prefTeeterLogoAnimator = AnimatedChildSprite("Teeter Logo", prefabs, new Vector3(4f, 9f, 0f));
        control.prefMadeWithLoveAnimator = AnimatedChildSprite("Made With Love", prefabs, new Vector3(-4f, -9f, 0f));
        // The 3D Touch notice gets two text lines. The shake notice gets only the first, so its
        // tm2 stays unset.
        control.pref3DTouchNoticeAnimator = Notice("3D Touch Notice", new Vector3(0f, 6f, 0f), true);
        control.prefShakeYourPhoneAnimator = Notice("Shake Your Phone", new Vector3(0f, 6f, 0f), false);
        control.prefTutorialHandsAnimator = AnimatedChildSprite("Tutorial Hands", prefabs, new Vector3(0f, -8f, 0f));
        control.prefSkullSmallAnimator = Animated("Skull", prefabs, Vector3.zero, "Skull");
        Spr(control.prefSkullSmallAnimator.gameObject, "Skull");
        // Bar returns the animated bar and hands back the PlatformBehaviour built inside it
        // through the out parameter.
        control.prefBarAnimator = Bar(out PlatformBehaviour platform);
        control.prefPlatform = platform;
        control.prefBall = Ball();
        control.prefCounterAnimator = Animated("Counter", prefabs, new Vector3(0f, 8f, 0f), "Counter");
        CounterBehaviour counter = control.prefCounterAnimator.gameObject.AddComponent<CounterBehaviour>();
        counter.textMesh = Txt(Obj("Counter Text", counter.transform, Vector3.zero), "0");
        control.prefButtonSkipAnimator = AnimatedChildSprite("Skip", prefabs, new Vector3(4.5f, -9f, 0f));
        control.prefHomeHole = HomeHole();
        control.prefAntogonistBall = AntogonistBall();
        control.prefSmallBall = SmallBall();
        control.prefHexHole = HexHole();
        control.prefPeg = Peg();
        // At y = -12 the destroyer sits below the visible range of -10 to 10. Its 40 by 2 trigger
        // spans far wider than the screen.
        control.prefDestroyer = Prefab("Destroyer", new Vector3(0f, -12f, 0f), typeof(BoxCollider2D), typeof(DestroyerBehaviour)).GetComponent<DestroyerBehaviour>();
        BoxCollider2D destroyerBox = control.prefDestroyer.GetComponent<BoxCollider2D>();
        destroyerBox.size = new Vector2(40f, 2f);
        destroyerBox.isTrigger = true;

        // The settings screen stacks the gear at y 6 and the text buttons at y 2, 0, -2 and -4. It
        // lines up four icon buttons at y -6, two units apart at x -3, -1, 1 and 3.
        control.prefBigLockAnimator = AnimatedSprite("Big Lock", new Vector3(0f, 7f, 0f));
        control.prefButtonUnlockAnimator = Animated("Unlock", prefabs, new Vector3(0f, -8f, 0f));
        Txt(Obj("Unlock Price", control.prefButtonUnlockAnimator.transform, Vector3.zero), "UNLOCK ALL");
        control.prefGearAnimator = AnimatedSprite("Gear", new Vector3(0f, 6f, 0f));
        control.prefButtonAudioAnimator = TextButton("Audio", new Vector3(0f, 2f, 0f));
        control.prefButtonMoreGamesAnimator = TextButton("More Games", new Vector3(0f, 0f, 0f));
        control.prefButtonFacebookAnimator = TextButton("Facebook", new Vector3(0f, -2f, 0f));
        control.prefButtonRestoreAnimator = TextButton("Restore", new Vector3(0f, -4f, 0f));
        control.prefButtonRateAnimator = AnimatedChildSprite("Rate", prefabs, new Vector3(-3f, -6f, 0f));
        control.prefButtonShareAnimator = AnimatedChildSprite("Share", prefabs, new Vector3(-1f, -6f, 0f));
        control.prefButtonGameCenterAnimator = AnimatedChildSprite("Game Center", prefabs, new Vector3(1f, -6f, 0f));
        control.prefButtonLeaderboardAnimator = AnimatedChildSprite("Leaderboard", prefabs, new Vector3(3f, -6f, 0f));

        // The levels screen is a scroll view on the canvas. Its Content child at y = 4 is the rect
        // that Control receives as the container for level buttons.
        GameObject scrollView = Obj("Levels Scroll View", ui, Vector3.zero, typeof(RectTransform), typeof(Image), typeof(ScrollRect));
        control.levelsScreenScrollViewRectTransform = (RectTransform)scrollView.transform;
        control.levelsScreenContentRectTransform = (RectTransform)Obj("Content", scrollView.transform, new Vector3(0f, 4f, 0f), typeof(RectTransform)).transform;
        // There are two level-button templates. The plain one labels itself with Text and calls
        // LevelScreenButton.Click. The locked one uses an Image and calls the method named
        // ClickVido.
        GameObject levelButton = Prefab("Level Button", Vector3.zero, typeof(RectTransform), typeof(Text), typeof(Button), typeof(LevelScreenButton));
        Button button = levelButton.GetComponent<Button>();
        button.onClick.AddPersistentListener(levelButton.GetComponent<LevelScreenButton>(), "Click");
        control.prefLevelsScreenButtonRectTransform = (RectTransform)levelButton.transform;
        GameObject videoButton = Prefab("Video", Vector3.zero, typeof(RectTransform), typeof(Image), typeof(Button), typeof(LevelScreenButton));
        videoButton.GetComponent<Button>().onClick.AddPersistentListener(videoButton.GetComponent<LevelScreenButton>(), "ClickVido");
        control.prefLevelScreenButtonRectTransformLock = (RectTransform)videoButton.transform;

        // Each panel starts inactive and holds its own buttons. Both the game-over panel and the
        // completed panel route Replay to the same Control method.
        control.prefGameOverObj = Panel("Game Over Panel", ui);
        control.prefGameOverText = Obj("Game Over Text", control.prefGameOverObj.transform, Vector3.zero, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        UIButton("Replay", control.prefGameOverObj.transform, new Vector3(0f, -3f, 0f), control, "ReplayGameOverPlay");
        control.preGameOvePanelCompleted = Panel("Completed Panel", ui);
        control.preGameOvePanelCompletedText = Obj("Completed Text", control.preGameOvePanelCompleted.transform, Vector3.zero, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        UIButton("Replay", control.preGameOvePanelCompleted.transform, new Vector3(0f, -3f, 0f), control, "ReplayGameOverPlay");
        control.prefButtonHomePause = Panel("Home Pause Panel", ui);
        UIButton("CloseGameHomePause", control.prefButtonHomePause.transform, Vector3.zero, control, "CloseGameHomePause");
        control.prefButtonEscapsHomePause = Panel("Back Key Pause Panel", ui);
        UIButton("CloseHomeEscapsPause", control.prefButtonEscapsHomePause.transform, Vector3.zero, control, "CloseHomeEscapsPause");
        control.prefGameCommentPanel = Panel("Comment Panel", ui);
        UIButton("ButtonThanksCommment", control.prefGameCommentPanel.transform, new Vector3(0f, 1f, 0f), control, "ButtonThanksCommment");
        UIButton("ButtonLaterOnComment", control.prefGameCommentPanel.transform, new Vector3(0f, 0f, 0f), control, "ButtonLaterOnComment");
        UIButton("ButtonNoComment", control.prefGameCommentPanel.transform, new Vector3(0f, -1f, 0f), control, "ButtonNoComment");

        // ExitApp owns the exit panel; its two buttons call ExitApp methods rather than Control
        // methods.
        ExitApp exitApp = Obj("ExitApp", null, Vector3.zero).AddComponent<ExitApp>();
        exitApp.exitApp = Panel("Exit Panel", ui);
        UIButton("YseExit", exitApp.exitApp.transform, new Vector3(-1f, 0f, 0f), exitApp, "YseExit");
        UIButton("NoClose", exitApp.exitApp.transform, new Vector3(1f, 0f, 0f), exitApp, "NoClose");

        // For these buttons, the object name equals the Control method it calls, so Program can
        // click them by handler name.
        foreach (string handler in new[] { "ButtonPlay", "ButtonSettings", "ButtonLevelsScreen", "ButtonBack", "ButtonHome", "ButtonUnlock",
            "ButtonMoreGames", "ButtonFacebook", "ButtonRate", "ButtonShare", "ButtonGamecenter", "ButtonRestoreIAP", "ButtonRemove",
            "ButtonWatch", "ButtonSkip" })
        {
            UIButton(handler, ui, Vector3.zero, control, handler);
        }
        // Here the button name and the method differ: the Leaderboard button calls
        // ShowLeaderboards.
        UIButton("ButtonLeaderboard", ui, Vector3.zero, control, "ShowLeaderboards");
        // Audio is a Toggle, so Control's ButtonAudio is wired to onValueChanged instead of
        // onClick.
        Toggle audio = Obj("ButtonAudio", ui, Vector3.zero, typeof(RectTransform), typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
        audio.onValueChanged.AddPersistentListener(control, "ButtonAudio");
    }

    /// <summary>
    /// Internal, so EditorScene's Build can register the same controllers. Each chain maps a
    /// trigger name to a method name or a behaviour object on the controller of that name.
    /// </summary>
    internal static void Controllers()
    {
        Controller("Peg").OnTrigger("PopUp", "PopUp").OnTrigger("PopDown", "PopDown");
        // Show, Change and ShowChanged all lead to Change, so every counter update, first or
        // later, runs the same handler.
        Controller("Counter").OnTrigger("Show", "Change").OnTrigger("Change", "Change").OnTrigger("ShowChanged", "Change");
        Controller("Ball").OnTrigger("Show", "DisableAnimator");
        // Show attaches two behaviours, a Delayer with a 2 to 4 range and a Randomator with 3
        // states, while Hide attaches a DelayRestarter.
        Controller("Skull").OnTrigger("Show", new Delayer { min = 2f, max = 4f }).OnTrigger("Show", new Randomator { numberOfStates = 3 })
            .OnTrigger("Hide", new DelayRestarter());
    }

    /// <summary>
    /// Every sprite name ends in n, so set 0 and set 1 get separate blanks, and all the colour
    /// fields take the one tint.
    /// </summary>
    private static ColorSet Colors(int n, Color tint) => new ColorSet
    {
        homeHole = Blank("Home Hole " + n), ballTop = Blank("Ball Top " + n), ballBottom = Blank("Ball Bottom " + n),
        hexHoleSimple = Blank("Hex Simple " + n), hexHoleMedium = Blank("Hex Medium " + n), hexHoleLarge = Blank("Hex Large " + n),
        madeWithLove = Blank("Made With Love " + n), pegUp = Blank("Peg Up " + n), pegDown = Blank("Peg Down " + n),
        background = BlankTexture("Background " + n), teeterColor = tint, counterColor = tint, shareButtonColor = tint,
        gameCenterButtonColor = tint, LeaderboardButtonColor = tint, rateButtonColor = tint, mainMenuLogoColor = tint,
        mainMenuMadeWithLoveColor = tint, bigLockAndGearColor = tint, textColor = tint, smallBallTopColor = tint, smallBallBottomColor = tint,
    };

    /// <summary>
    /// The sprite goes on the animated object itself and takes the object's name.
    /// </summary>
    private static Animator AnimatedSprite(string name, Vector3 position)
    {
        Animator animator = Animated(name, prefabs, position);
        Spr(animator.gameObject, name);
        return animator;
    }

    private static Animator Notice(string name, Vector3 position, bool twoLines)
    {
        Animator animator = Animated(name, prefabs, position);
        AlphaChanger changer = animator.gameObject.AddComponent<AlphaChanger>();
        changer.tm1 = Txt(Obj(name + " Line 1", animator.transform, Vector3.zero), "");
        if (twoLines)
        {
            changer.tm2 = Txt(Obj(name + " Line 2", animator.transform, new Vector3(0f, -1f, 0f)), "");
        }
        return animator;
    }

    /// <summary>
    /// The label child carries both the TeeterButton and its text mesh, and its text is the
    /// button's name.
    /// </summary>
    private static Animator TextButton(string name, Vector3 position)
    {
        Animator animator = Animated(name, prefabs, position);
        GameObject label = Obj(name + " Label", animator.transform, Vector3.zero);
        label.AddComponent<TeeterButton>().textMesh = Txt(label, name);
        return animator;
    }

    /// <summary>
    /// Panels start inactive under the canvas.
    /// </summary>
    private static GameObject Panel(string name, Transform ui)
    {
        GameObject panel = Obj(name, ui, Vector3.zero, typeof(RectTransform), typeof(Image));
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// The two shadow points are children of body at plus and minus halfWidth. Each call makes new
    /// materials, so shadows do not share one instance.
    /// </summary>
    private static Shadow AddShadow(GameObject go, Transform body, float halfWidth, bool isPlatform = false)
    {
        Shadow shadow = go.AddComponent<Shadow>();
        shadow.body = body;
        shadow.pointLeft = Obj("Shadow Left", body, new Vector3(-halfWidth, 0f, 0f)).transform;
        shadow.pointRight = Obj("Shadow Right", body, new Vector3(halfWidth, 0f, 0f)).transform;
        shadow.matMain = new Material { name = "Shadow" };
        shadow.matOptional = new Material { name = "Shadow Edge" };
        shadow.layerName = "Shadow";
        shadow.isPlatform = isPlatform;
        return shadow;
    }

    /// <summary>
    /// Builds the bar, its kinematic platform, two end bodies and the platform's shadow.
    /// </summary>
    private static Animator Bar(out PlatformBehaviour platform)
    {
        Animator bar = Animated("Bar", prefabs, new Vector3(0f, -6f, 0f), "Bar");
        GameObject platformObject = Obj("Platform", bar.transform, Vector3.zero, typeof(BoxCollider2D), typeof(Rigidbody2D));
        platformObject.tag = "Platform";
        // The platform is 11.1 wide, so its ends lie at plus and minus 5.55, where the two end
        // bodies and the shadow points are placed.
        platformObject.GetComponent<BoxCollider2D>().size = new Vector2(11.1f, 0.4f);
        platformObject.GetComponent<Rigidbody2D>().isKinematic = true;
        Spr(platformObject, "Bar");
        platform = platformObject.AddComponent<PlatformBehaviour>();
        platform.leftBody = Obj("Left End", bar.transform, new Vector3(-5.55f, 0f, 0f), typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
        platform.rightBody = Obj("Right End", bar.transform, new Vector3(5.55f, 0f, 0f), typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
        platform.leftBody.isKinematic = platform.rightBody.isKinematic = true;
        platform.shadow = AddShadow(bar.gameObject, platformObject.transform, 5.55f, true);
        return bar;
    }

    /// <summary>A ball's parts: the body first (its collider is the ball's first), then top and bottom.</summary>
    private static Transform[] BallParts(GameObject root, string tag, float radius)
    {
        // The body carries the physics collider, the rigidbody and the audio source, and the
        // caller's tag goes on it.
        GameObject body = Obj("Body", root.transform, Vector3.zero, typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(AudioSource));
        body.tag = tag;
        body.GetComponent<CircleCollider2D>().radius = radius;
        body.GetComponent<Rigidbody2D>().isKinematic = true;
        // A player ball's colliders start off; LevelBegin turns them on.
        body.GetComponent<CircleCollider2D>().enabled = tag != "Ball";
        // The top sits 0.1 above the body, and its collider radius is 0.9 of the ball's: 0.27 for
        // a 0.3 ball and 0.18 for a 0.2 ball.
        GameObject top = Obj("Top", root.transform, new Vector3(0f, 0.1f, 0f), typeof(CircleCollider2D));
        top.GetComponent<CircleCollider2D>().radius = radius * 0.9f;
        top.GetComponent<CircleCollider2D>().enabled = tag != "Ball";
        Spr(top, root.name + " Top");
        GameObject bottom = Obj("Bottom", root.transform, Vector3.zero);
        Spr(bottom, root.name + " Bottom");
        BallShadow shadow = root.AddComponent<BallShadow>();
        shadow.body = body.transform;
        // The shadow points lie at the ball's radius on either side of the root.
        shadow.pointLeft = Obj("Shadow Left", root.transform, new Vector3(-radius, 0f, 0f)).transform;
        shadow.pointRight = Obj("Shadow Right", root.transform, new Vector3(radius, 0f, 0f)).transform;
        shadow.mat = new Material { name = "Ball Shadow" };
        // Callers rely on this order: index 0 is the body, 1 the top and 2 the bottom.
        return new[] { body.transform, top.transform, bottom.transform };
    }

    /// <summary>
    /// The player ball starts at y -5.5. With a radius of 0.3 its bottom is at -5.8, exactly the
    /// top of the bar's 0.4 high platform centred at -6.
    /// </summary>
    internal static BallBehaviour Ball()
    {
        Animator root = Animated("Ball", prefabs, new Vector3(0f, -5.5f, 0f), "Ball");
        Transform[] parts = BallParts(root.gameObject, "Ball", 0.3f);
        BallBehaviour ball = root.gameObject.AddComponent<BallBehaviour>();
        ball.body = parts[0];
        ball.trBallTop = parts[1];
        ball.trBallBottom = parts[2];
        // The two masks copy the body and top offsets of 0 and 0.1.
        ball.mask1 = Spr(Obj("Mask 1", root.transform, Vector3.zero), "Ball Mask");
        ball.mask2 = Spr(Obj("Mask 2", root.transform, new Vector3(0f, 0.1f, 0f)), "Ball Mask");
        ball.aClip = Clip("Ball");
        return ball;
    }

    /// <summary>
    /// It shares the Ball controller, but its tag is Antogonist, so BallParts leaves its colliders
    /// enabled from the start.
    /// </summary>
    internal static AntogonistBallBehaviour AntogonistBall()
    {
        Animator root = Animated("Antagonist Ball", prefabs, Vector3.zero, "Ball");
        Transform[] parts = BallParts(root.gameObject, "Antogonist", 0.3f);
        AntogonistBallBehaviour ball = root.gameObject.AddComponent<AntogonistBallBehaviour>();
        ball.body = parts[0];
        ball.trBallTop = parts[1];
        ball.trBallBottom = parts[2];
        return ball;
    }

    /// <summary>
    /// The small ball gets no controller and a 0.2 radius.
    /// </summary>
    internal static SmallBallBehaviour SmallBall()
    {
        Animator root = Animated("Small Ball", prefabs, Vector3.zero);
        Transform[] parts = BallParts(root.gameObject, "Small", 0.2f);
        SmallBallBehaviour ball = root.gameObject.AddComponent<SmallBallBehaviour>();
        ball.body = parts[0];
        ball.trBallTop = parts[1];
        ball.trBallBottom = parts[2];
        return ball;
    }

    /// <summary>
    /// The hole's 0.6 radius circle is a trigger. Its mask is a separate template carrying a
    /// DelayedDestroyer, not a child of the hole.
    /// </summary>
    internal static HomeHoleBehaviour HomeHole()
    {
        Animator root = Animated("Home Hole", prefabs, Vector3.zero);
        CircleCollider2D collider = root.gameObject.AddComponent<CircleCollider2D>();
        collider.radius = 0.6f;
        collider.isTrigger = true;
        HomeHoleBehaviour hole = root.gameObject.AddComponent<HomeHoleBehaviour>();
        hole.hole = Spr(Obj("Hole", root.transform, Vector3.zero), "Home Hole");
        GameObject mask = Prefab("Home Hole Mask", Vector3.zero, typeof(DelayedDestroyer));
        Spr(mask, "Home Hole Mask");
        hole.mask = mask.GetComponent<DelayedDestroyer>();
        return hole;
    }

    /// <summary>
    /// The trigger circle keeps its default radius. The six sprites give simple, medium and large
    /// looks, each with its own mask, for HexHoleBehaviour to choose from.
    /// </summary>
    internal static HexHoleBehaviour HexHole()
    {
        Animator root = Animated("Hex Hole", prefabs, Vector3.zero);
        Spr(root.gameObject, "Hex Hole");
        CircleCollider2D collider = root.gameObject.AddComponent<CircleCollider2D>();
        collider.isTrigger = true;
        HexHoleBehaviour hex = root.gameObject.AddComponent<HexHoleBehaviour>();
        hex.sprSimple = Blank("Hex Simple");
        hex.sprMedium = Blank("Hex Medium");
        hex.sprLarge = Blank("Hex Large");
        hex.sprSimpleMask = Blank("Hex Simple Mask");
        hex.sprMediumMask = Blank("Hex Medium Mask");
        hex.sprLargeMask = Blank("Hex Large Mask");
        hex.srMask = Spr(Obj("Mask", root.transform, Vector3.zero), "Hex Mask");
        return hex;
    }

    /// <summary>
    /// The root holds the audio source and a trigger box. A child holds a same-sized 0.6 by 1.2
    /// solid box tagged Obstacle, and that box is the only entry in cols.
    /// </summary>
    internal static PegBehaviour Peg()
    {
        Animator root = Animated("Peg", prefabs, Vector3.zero, "Peg");
        root.gameObject.AddComponent<AudioSource>().clip = Clip("Peg");
        BoxCollider2D trigger = root.gameObject.AddComponent<BoxCollider2D>();
        trigger.size = new Vector2(0.6f, 1.2f);
        trigger.isTrigger = true;
        GameObject solid = Obj("Peg Collider", root.transform, Vector3.zero, typeof(BoxCollider2D));
        solid.tag = "Obstacle";
        solid.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 1.2f);
        PegBehaviour peg = root.gameObject.AddComponent<PegBehaviour>();
        peg.trigger = trigger;
        peg.cols = new Collider2D[] { solid.GetComponent<BoxCollider2D>() };
        peg.pegUp = Spr(Obj("Peg Up", root.transform, Vector3.zero), "Peg Up");
        peg.pegDown = Spr(Obj("Peg Down", root.transform, Vector3.zero), "Peg Down");
        // The shadow's 0.3 half width matches the peg's 0.6 width.
        peg.shadow = AddShadow(root.gameObject, root.transform, 0.3f);
        return peg;
    }
}
