/*
 * Runs the whole game from one MonoBehaviour. It builds every screen object once, then moves
 * between splash, home, settings, the levels screen and a level by starting In and Out timers on
 * animation-group controllers whose completion callbacks name the next method to run. Level
 * layouts come from a JSON resource read in Start: ShowLevel instantiates a level, LevelBegin
 * hands the balls to physics, and Update and FixedUpdate turn touches and device shakes into bar
 * movement, color changes and the loss check. Progress, the audio choice, the unlock state and
 * several counters persist in PlayerPrefs, and store, ad, rating and achievement calls go through
 * UnityHelper and the service components added in Awake. The stage property and canControl
 * together gate input, so most handlers clear control first and a later callback sets it back.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using YGLanguage;

public class Control : MonoBehaviour
{
    /// <summary>
    /// When true, Awake stops before adding the service components, and the methods that would call
    /// gameCenter, purchaser or adManager return early, because those fields stay unset in that
    /// mode. ShowLevel also adds the skip button only when it is true.
    /// </summary>
    private bool debugMode;

    [Header("Audio")] public AudioClip levelCompleteAudio;
    public AudioClip gameOverAudio;
    public AudioClip soundtrackAudio;
    [Header("UI")] public Animator buttonHomeAnimator;

    public Animator buttonBackAnimator;

    [Header("Share")] public Texture2D shareTexture;

    public Sprite[] spriteNumbers;
    /// <summary>
    /// Cleared by Shake and set again by ResetShake half a second later, so Update accepts at most
    /// one shake per 0.5 s of scaled time, however long the acceleration stays high.
    /// </summary>
    private bool canShake = true;
    /// <summary>
    /// Backing field of stage. prevStage keeps the value replaced by the last assignment, and
    /// ButtonBack restores it.
    /// </summary>
    private Stages _stage;
    private Stages prevStage;
    /// <summary>
    /// Records which half of the screen the current touch began on. FixedUpdate pushes the bar that
    /// way every physics step until the value is reset to Null.
    /// </summary>
    private TapSides tapSide;
    private bool _isMute;
    private bool isMuted;
    /// <summary>
    /// Set once the first touch on level 0 has hidden the tutorial hands, so the Hide trigger is
    /// sent only once per run.
    /// </summary>
    private bool isTutorialHands;
    /// <summary>
    /// True while the force-touch notice has not been dismissed. It starts from the
    /// "_3DTouchNotice" pref and is cleared, and saved as 1, by the first touch on level 0 while
    /// force touch is enabled.
    /// </summary>
    private bool is3DTouchNoticeNotShowed;
    private bool notReturnToHomeScreen;
    private bool isAds;
    private GameCenter gameCenter;
    private Purchaser purchaser;
    private AdManager adManager;
    /// <summary>
    /// Number buttons of the levels screen, one per level in index order.
    /// </summary>
    private List<Button> levelsScreenButtons = new List<Button>();
    /// <summary>
    /// Lock overlay buttons, each created as a child of its number button, so index i in both lists
    /// refers to level i.
    /// </summary>
    private List<Button> levelsVideoScreenButtons = new List<Button>();
    /// <summary>
    /// Highest y among the bar and the home holes when play starts. LevelBegin records it, and
    /// Update uses it as the base of the loss check.
    /// </summary>
    private float maxY;
    public float gameOverTime;
    /// <summary>
    /// Zero-based index into levels.levels of the level being shown or chosen. The same value is
    /// reported as the score and written to "SavedLevel".
    /// </summary>
    public int level;
    private int deathCounter;
    /// <summary>
    /// Index into colorSets that Shake advances and wraps. currentColorSet records the index last
    /// applied by ChangeColor.
    /// </summary>
    private int currentColor;
    private GameObject loader;
    private bool shake;
    private int currentColorSet;
    private string json;
    private LevelEditorLevels levels;
    /// <summary>
    /// as1 plays one-shot effects (level complete, game over) and as2 loops the soundtrack. Only
    /// as2's volume follows the mute setting, so every as1 play checks isMute first.
    /// </summary>
    private AudioSource as1;
    private AudioSource as2;
    public Texture bgDefaultTile;
    public Texture bgSplashTile;
    public GameObject prefLoader;
    public AnimationGroupController prefAnimController;
    public QuadScreenScaler prefBackground;

    [Header("Language Sprite Sets")]
    public LanguageSpritesSet[] languageSpritesSets;
    [Header("Color Sets")]
    public ColorSet[] colorSets;

    #region Splash

    [Header("Splash")] public Animator prefSplashAnimator;
    #endregion

    [Header("Main menu")] public Animator prefMainMenuLogoAnimator;
    public Animator prefMainMenuMadeWithLoveAnimator;
    public Animator prefCopyrightAnimator;
    public Animator prefButtonPlayAnimator;
    public Animator prefButtonSettingsAnimator;
    public Animator prefButtonLevelsScreenAnimator;
    private AnimationGroupController splashController;
    private AnimationGroupController homeController;
    private AnimationGroupController levelsScreenController;
    private AnimationGroupController settingsController;

    private AnimationGroupController levelController;
    private AnimationGroupController delayController;
    private AnimationGroupController delay2Controller;
    private QuadScreenScaler background;
    private AnimationGroup delayGroup;
    private AnimationGroup delayGroup2;
    private Animator buttonPlayAnimator;
    private Animator buttonSettingsAnimator;
    private Animator buttonLevelsScreenAnimator;
    private LevelEditorLevelInfo levelInfo;
    private Animator counterAnimator;
    private Animator tutorialHandsAnimator;
    private Animator _3DTouchNoticeAnimator;
    private Animator shakeYourPhoneAnimator;
    private Animator barAnimator;
    private Animator teeterLogoAnimator;
    private Animator madeWithLoveAnimator;
    private Animator skullSmallAnimator;
    private Animator buttonSkipAnimator;
    private AnimationGroup teeterLogoGroup;
    private AnimationGroup madeWithLoveGroup;
    private AnimationGroup homeHoleGroup;
    private AnimationGroup antogonistBallGroup;
    private AnimationGroup smallBallGroup;
    private AnimationGroup tutorialHandsAnimatorGroup;
    private AnimationGroup _3DTouchNoticeAnimatorGroup;
    private AnimationGroup shakeYourPhoneAnimatorGroup;
    private AnimationGroup hexHoleGroup;
    private AnimationGroup skullSmallGroup;
    private AnimationGroup pegGroup;
    private AnimationGroup barGroup;
    private AnimationGroup ballGroup;
    private AnimationGroup counterGroup;
    private AnimationGroup buttonHomeGroup;
    private AnimationGroup buttonSkipGroup;
    private AnimationGroup delayLevelGroup;
    private HomeHoleBehaviour homeHole;
    private AntogonistBallBehaviour antogonistBall;
    private SmallBallBehaviour smallBall;
    private HexHoleBehaviour hexHole;
    private PegBehaviour peg;
    private List<PegBehaviour> pegs;
    private DestroyerBehaviour destroyer;
    [Header("Game")] public Animator prefTeeterLogoAnimator;
    public Animator prefMadeWithLoveAnimator;
    public Animator pref3DTouchNoticeAnimator;
    public Animator prefShakeYourPhoneAnimator;
    public Animator prefTutorialHandsAnimator;
    public Animator prefSkullSmallAnimator;
    public Animator prefBarAnimator;
    public BallBehaviour prefBall;
    public Animator prefCounterAnimator;
    public Animator prefButtonSkipAnimator;
    public PlatformBehaviour prefPlatform;
    public HomeHoleBehaviour prefHomeHole;
    public AntogonistBallBehaviour prefAntogonistBall;
    public SmallBallBehaviour prefSmallBall;
    public HexHoleBehaviour prefHexHole;
    public PegBehaviour prefPeg;
    public DestroyerBehaviour prefDestroyer;
    private Animator splashAnimator;
    private AnimationGroup splashGroup;

    private Animator mainMenuLogoAnimator;
    private Animator mainMenuMadeWithLoveAnimator;
    private Animator copyrightAnimator;
    private AnimationGroup mainMenuLogoGroup;
    private AnimationGroup buttonPlayGroup;
    private AnimationGroup mainMenuMadeWithLoveGroup;
    private AnimationGroup buttonSettingsGroup;
    private AnimationGroup buttonLevelsScreenGroup;
    private AnimationGroup copyrightGroup;
    private Animator bigLockAnimator;
    private Animator buttonUnlockAnimator;
    private AnimationGroup bigLockGroup;
    private AnimationGroup buttonUnlockGroup;
    private Animator gearAnimator;
    private Animator buttonAudioAnimator;
    private Animator buttonMoreGamesAnimator;
    private Animator buttonFacebookAnimator;
    private Animator buttonRestoreAnimator;
    private AnimationGroup gearGroup;
    private AnimationGroup buttonAudioGroup;
    private AnimationGroup buttonMoreGamesGroup;
    private AnimationGroup buttonFacebookGroup;
    private AnimationGroup buttonRestoreGroup;
    private AnimationGroup buttonBackGroup;
    [Header("Levels screen")] public Animator prefBigLockAnimator;
    public Animator prefButtonUnlockAnimator;
    public RectTransform levelsScreenContentRectTransform;
    public RectTransform levelsScreenScrollViewRectTransform;
    public RectTransform prefLevelsScreenButtonRectTransform;
    public RectTransform prefLevelScreenButtonRectTransformLock;
    [Header("Settings")] public Animator prefGearAnimator;
    public Animator prefButtonAudioAnimator;
    public Animator prefButtonMoreGamesAnimator;
    public Animator prefButtonFacebookAnimator;
    public Animator prefButtonRestoreAnimator;
    private Animator buttonRateAnimator;
    private Animator buttonShareAnimator;
    private Animator buttonGameCenterAnimator;
    private Animator buttonLeaderboardAnimator;
    private AnimationGroup buttonRateGroup;
    private AnimationGroup buttonShareGroup;
    private AnimationGroup buttonGameCenterGroup;
    private AnimationGroup buttonLeaderboardGroup;

    [Header("Game Over")] public Animator prefButtonRateAnimator;
    public Animator prefButtonShareAnimator;
    public Animator prefButtonGameCenterAnimator;
    public Animator prefButtonLeaderboardAnimator;
    public GameObject prefGameOverObj;
    public Text prefGameOverText;
    public GameObject preGameOvePanelCompleted;
    public Text preGameOvePanelCompletedText;

    #region Home Pause

    [Header("Game Home Pause")]
    public GameObject prefButtonHomePause;

    //返回退出键时的主页暂停
    public GameObject prefButtonEscapsHomePause;

    #endregion
    #region

    [Header("Game Comment")]
    public GameObject prefGameCommentPanel;

    #endregion

    /// <summary>
    /// True from entering a level through home or the levels screen until a game-over, comment or
    /// back-key panel clears it. GameHomePause opens its panel only while this is set.
    /// </summary>
    private bool isOpenHomepause = false;
    /// <summary>
    /// Inspector sliders limit these values to 0–100 and 0–45.
    /// </summary>
    [Range(0, 100)] public float speed;
    [Range(0, 45)] public float maxAngle;
    private bool shaked = false;

    /// <summary>
    /// Blocks ButtonUnlock and ButtonBack while true. PurchaseComplete and PurchaseFail set it back
    /// to false.
    /// </summary>
    private bool purchasing = false;
    /// <summary>
    /// The last touch seen in its Began phase. Update reads its phase to decide when to release the
    /// bar.
    /// </summary>
    private NativeTouch touch;

    /// <summary>
    /// Assigning a stage stores the old one in prevStage. Leaving Level also drops the tap side and
    /// ends platform movement, so the bar never keeps moving on a non-game screen.
    /// </summary>
    public Stages stage
    {
        get { return _stage; }
        set
        {
            prevStage = _stage;

            if (prevStage == Stages.Level)
            {
                tapSide = TapSides.Null;
                platform.MoveEnd();
            }

            _stage = value;
        }
    }

    /// <summary>
    /// Gate for player input and for the menu buttons that check it. Screen transitions switch it
    /// off, and an In callback naming SetControlAbility, LevelBegin, or the purchase results switch
    /// it back on.
    /// </summary>
    public bool canControl { get; private set; }

    public bool purchased { get; private set; }

    public bool levelsUnlocked { get; private set; }

    public PlatformBehaviour platform { get; private set; }

    public BallBehaviour ball { get; private set; }

    public bool isMute
    {
        get { return _isMute; }
    }

    /// <summary>
    /// Every ball of the current level, player and others alike. playerBalls holds only the
    /// player's balls, and all of them must reach home holes to finish the level.
    /// </summary>
    public List<GameObject> balls { get; private set; }

    public List<GameObject> playerBalls { get; private set; }

    /// <summary>
    /// Builds everything other methods reach through fields: the loader, the registration with
    /// ControlStatic, both audio sources and, through GenerateScreens, every screen instance. The
    /// localized texts are written afterwards because they live on instances that GenerateScreens
    /// creates.
    /// </summary>
    private void Awake()
    {
        loader = Instantiate(prefLoader, Vector3.zero, Quaternion.identity);

        ControlStatic.setControl(this);
        // Set before GenerateScreens, because gameOverTime is derived from it there.
        purchased = true;
        // An unset pref reads as 0, so a fresh install shows the force-touch notice and starts
        // with levels locked.
        is3DTouchNoticeNotShowed = PlayerPrefs.GetInt("_3DTouchNotice") == 0;
        levelsUnlocked = PlayerPrefs.GetInt("levelsUnlocked") == 1;
        // On devices whose model name contains "iPad", the two prefabs are moved before
        // GenerateScreens clones them, so the clones inherit the new positions.
        if (SystemInfo.deviceModel.Contains("iPad"))
        {
            prefMadeWithLoveAnimator.transform.position = new Vector3(-4.6f, -9.975f, 0.0f);
            prefTeeterLogoAnimator.transform.position = new Vector3(5.921f, -9.872f, 0.0f);
        }

        gameObject.AddComponent<InputManager>();
        as1 = gameObject.AddComponent<AudioSource>();
        as2 = gameObject.AddComponent<AudioSource>();
        // Chained assignment: neither source plays on awake and as1 does not loop. as2 then loops
        // the soundtrack, which ShowHome starts after the splash.
        as1.playOnAwake = as2.playOnAwake = as1.loop = false;
        as2.loop = true;
        as2.clip = soundtrackAudio;
        GenerateScreens();
        LocalizationManager.Init();
        AlphaChanger alphaChanger = _3DTouchNoticeAnimator.GetComponent<AlphaChanger>();
        TextMesh tm;
        tm = alphaChanger.tm1;
        tm.text = LocalizationManager.Get("THIS GAME IS ENHANCED FOR 3D TOUCH.").ToUpper();
        tm = alphaChanger.tm2;
        tm.text = LocalizationManager.Get("PRESS DEEPER TO MAKE THE BAR MOVE FASTER.").ToUpper();
        TextUtility.WrapTextMesh(tm, 11f);
        alphaChanger = shakeYourPhoneAnimator.GetComponent<AlphaChanger>();
        tm = alphaChanger.tm1;
        tm.text = LocalizationManager.Get("Shake your phone.").ToUpper();
        tm = buttonAudioAnimator.GetComponentInChildren<TeeterButton>().textMesh;
        tm.text = LocalizationManager.Get("Audio").ToUpper();
        tm = buttonRestoreAnimator.GetComponentInChildren<TeeterButton>().textMesh;
        tm.text = LocalizationManager.Get("Restore Purchase").ToUpper();
        tm = buttonMoreGamesAnimator.GetComponentInChildren<TeeterButton>().textMesh;
        tm.text = LocalizationManager.Get("More games").ToUpper();
        tm = buttonFacebookAnimator.GetComponentInChildren<TeeterButton>().textMesh;
        tm.text = LocalizationManager.Get("Facebook").ToUpper();
        // In debug mode the service components are never added, so the rest of setup, including
        // the stored audio choice, is skipped.
        if (debugMode)
        {
            return;
        }

        gameCenter = gameObject.AddComponent<GameCenter>();
        purchaser = gameObject.AddComponent<Purchaser>();
        adManager = gameObject.AddComponent<AdManager>();
        // The purchaser is initialized while levels are still locked. The second check initializes
        // it again, together with ads, when purchased is false.
        if (!levelsUnlocked)
        {
            purchaser.Init();
        }

        if (!purchased)
        {
            purchaser.Init();
            adManager.Init();
        }
        TextDatabase.GetInstance().Init();
        isOpenHomepause = false;
        // AudioIsClose holds 1 for audio on and 2 for audio off, matching ButtonAudio. A value of
        // 0 (never set) leaves both sources at full volume.
        if (PlayerPrefs.GetInt("AudioIsClose") == 2)
        {
            ButtonAudio(false);
        }
        else if (PlayerPrefs.GetInt("AudioIsClose") == 1)
        {
            ButtonAudio(true);
        }
    }

    /// <summary>
    /// Write-only hook that lets other components mark whether the in-level pause panel may open.
    /// </summary>
    public bool IsOpenHomepause
    {
        set { isOpenHomepause = value; }
    }

    /// <summary>
    /// Returns the progress, unlock, skip-ads and notice prefs to zero and flushes them to storage.
    /// </summary>
    private void ResetPrefs()
    {
        PlayerPrefs.SetInt("levelsUnlocked", 0);
        PlayerPrefs.SetInt("SavedLevel", 0);
        PlayerPrefs.SetInt("SkipAds", 0);
        PlayerPrefs.SetInt("_3DTouchNotice", 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Runs after every Awake, so the screens already exist. Levels load and the level buttons are
    /// built before the splash starts, and ChangeColor(0) then paints the first color set onto the
    /// instances and the prefabs.
    /// </summary>
    private void Start()
    {
        GetLevels();
        ShowSplash();
        ChangeLanguage();
        ChangeColor(0);
        ForceTouchPlugin.StartTracking();
    }

    /// <summary>
    /// Reads the bundled "levels" text asset as raw UTF-16. BlockCopy copies the bytes pairwise
    /// into chars, so a 200-byte asset becomes a 100-char string. The JSON is also stored under the
    /// "Levels" pref and parsed into levels, and the saved level sets the starting index before one
    /// button per level is generated.
    /// </summary>
    private void GetLevels()
    {
        TextAsset asset = Resources.Load<TextAsset>("levels");
        char[] charset = new char[asset.bytes.Length / sizeof(char)];
        System.Buffer.BlockCopy(asset.bytes, 0, charset, 0, asset.bytes.Length);
        json = new string(charset);
        PlayerPrefs.SetString("Levels", json);
        PlayerPrefs.Save();
        Logger.LogError("Loaded levels from Resources");

        levels = JsonUtility.FromJson<LevelEditorLevels>(json);

        // With no save the pref reads 0, so play starts at the first level.
        level = PlayerPrefs.GetInt("SavedLevel");

        GenerateLevelsScreen(levels.levels.Count);
    }

    /// <summary>
    /// Lays the buttons out five per row. Each new row adds 3.5 to the content height h. Column x
    /// is (i % 5 + 1) * 2.5 - 7.5, which gives -5, -2.5, 0, 2.5 and 5, and row y is 3.5 - h. For i
    /// = 7 the second row has begun, so h = 7, x = 0 and y = -3.5.
    /// </summary>
    private void GenerateLevelsScreen(int levelsNumber)
    {
        float h = 0f;
        for (int i = 0; i < levelsNumber; i++)
        {
            if(i % 5 == 0)
            {
                h += 3.5f;
                levelsScreenContentRectTransform.sizeDelta = new Vector2(0f, h);
            }  

            RectTransform rtr = Instantiate(prefLevelsScreenButtonRectTransform, Vector3.zero, Quaternion.identity);
            rtr.GetComponent<Text>().text = i.ToString();
            rtr.GetComponent<LevelScreenButton>().level = i;
            rtr.SetParent(levelsScreenContentRectTransform, false);
            rtr.localPosition = new Vector3((i % 5 + 1) * 2.5f - 7.5f, -h + 3.5f, 0f);
            // Levels up to the current one are playable when created. ActivateLevels recomputes
            // this every time the screen opens.
            rtr.GetComponent<Button>().interactable = i <= level;
            // Raycasts stay off until ActivateLevels has finished the In animation, so taps during
            // the transition are ignored.
            rtr.GetComponent<Text>().raycastTarget = false;
            levelsScreenButtons.Add(rtr.GetComponent<Button>());
            // Each number button gets a lock overlay child at a fixed local offset. The lock is
            // stored in levelsVideoScreenButtons at the same index.
            RectTransform tr = Instantiate(prefLevelScreenButtonRectTransformLock, Vector3.zero, Quaternion.identity);
            tr.SetParent(rtr, false);
            tr.localPosition = new Vector3(-33f, -350f, 0f);
            tr.GetComponent<Button>().interactable = i <= level;
            tr.GetComponent<Image>().raycastTarget = false;
            levelsVideoScreenButtons.Add(tr.GetComponent<Button>());
        }

        levelsScreenScrollViewRectTransform.GetComponent<Image>().raycastTarget = false;
    }

    /// <summary>
    /// Clones every screen prefab once and pairs each clone with its own AnimationGroup. It then
    /// wires those groups into the controllers for splash, home, the levels screen and settings.
    /// The level controller is filled per level by ShowLevel, and the delay controllers are filled
    /// per use by NextLevel, OpenNextLevel, OpenGameOver and ShowBarAndBall.
    /// </summary>
    private void GenerateScreens()
    {
        levelsScreenController = Instantiate(prefAnimController);
        settingsController = Instantiate(prefAnimController);

        levelController = Instantiate(prefAnimController);

        delayController = Instantiate(prefAnimController);
        delay2Controller = Instantiate(prefAnimController);

        background = Instantiate(prefBackground);
        splashController = Instantiate(prefAnimController);
        splashAnimator = Instantiate(prefSplashAnimator, prefSplashAnimator.transform.position, Quaternion.identity);
        homeController = Instantiate(prefAnimController);
        mainMenuLogoAnimator = Instantiate(prefMainMenuLogoAnimator, prefMainMenuLogoAnimator.transform.position, Quaternion.identity);

        buttonPlayAnimator = Instantiate(prefButtonPlayAnimator, prefButtonPlayAnimator.transform.position, Quaternion.identity);
        buttonSettingsAnimator = Instantiate(prefButtonSettingsAnimator, prefButtonSettingsAnimator.transform.position, Quaternion.identity);
        buttonLevelsScreenAnimator = Instantiate(prefButtonLevelsScreenAnimator, prefButtonLevelsScreenAnimator.transform.position, Quaternion.identity);
        mainMenuMadeWithLoveAnimator = Instantiate(prefMainMenuMadeWithLoveAnimator, prefMainMenuMadeWithLoveAnimator.transform.position, Quaternion.identity);
        copyrightAnimator = Instantiate(prefCopyrightAnimator, prefCopyrightAnimator.transform.position, Quaternion.identity);
        bigLockAnimator = Instantiate(prefBigLockAnimator, prefBigLockAnimator.transform.position, Quaternion.identity);
        buttonUnlockAnimator = Instantiate(prefButtonUnlockAnimator, prefButtonUnlockAnimator.transform.position, Quaternion.identity);
        gearAnimator = Instantiate(prefGearAnimator, prefGearAnimator.transform.position, Quaternion.identity);
        buttonAudioAnimator = Instantiate(prefButtonAudioAnimator, prefButtonAudioAnimator.transform.position, Quaternion.identity);
        buttonMoreGamesAnimator = Instantiate(prefButtonMoreGamesAnimator, prefButtonMoreGamesAnimator.transform.position, Quaternion.identity);
        buttonFacebookAnimator = Instantiate(prefButtonFacebookAnimator, prefButtonFacebookAnimator.transform.position, Quaternion.identity);
        buttonRestoreAnimator = Instantiate(prefButtonRestoreAnimator, prefButtonRestoreAnimator.transform.position, Quaternion.identity);
        tutorialHandsAnimator = Instantiate(prefTutorialHandsAnimator, prefTutorialHandsAnimator.transform.position, Quaternion.identity);
        _3DTouchNoticeAnimator = Instantiate(pref3DTouchNoticeAnimator, pref3DTouchNoticeAnimator.transform.position, Quaternion.identity);
        shakeYourPhoneAnimator = Instantiate(prefShakeYourPhoneAnimator, prefShakeYourPhoneAnimator.transform.position, Quaternion.identity);
        barAnimator = Instantiate(prefBarAnimator, prefBarAnimator.transform.position, Quaternion.identity);
        counterAnimator = Instantiate(prefCounterAnimator, prefCounterAnimator.transform.position, Quaternion.identity);
        teeterLogoAnimator = Instantiate(prefTeeterLogoAnimator, prefTeeterLogoAnimator.transform.position, Quaternion.identity);
        madeWithLoveAnimator = Instantiate(prefMadeWithLoveAnimator, prefMadeWithLoveAnimator.transform.position, Quaternion.identity);
        buttonSkipAnimator = Instantiate(prefButtonSkipAnimator, prefButtonSkipAnimator.transform.position, Quaternion.identity);
        destroyer = Instantiate(prefDestroyer, prefDestroyer.transform.position, Quaternion.identity);
        buttonRateAnimator = Instantiate(prefButtonRateAnimator, prefButtonRateAnimator.transform.position, Quaternion.identity);
        buttonShareAnimator = Instantiate(prefButtonShareAnimator, prefButtonShareAnimator.transform.position, Quaternion.identity);
        buttonGameCenterAnimator = Instantiate(prefButtonGameCenterAnimator, prefButtonGameCenterAnimator.transform.position, Quaternion.identity);
        buttonLeaderboardAnimator = Instantiate(prefButtonLeaderboardAnimator, prefButtonLeaderboardAnimator.transform.position, Quaternion.identity);

        delayGroup = new AnimationGroup(0f, 0f);
        delayGroup2 = new AnimationGroup(0f, 0f, false);
        splashGroup = new AnimationGroup(0f, 3f);
        mainMenuLogoGroup = new AnimationGroup(0f, 0.8f);
        buttonPlayGroup = new AnimationGroup(0.1f, 0f);
        mainMenuMadeWithLoveGroup = new AnimationGroup(0.2f, 0.1f);
        buttonSettingsGroup = new AnimationGroup(0.3f, 0.2f);
        buttonLevelsScreenGroup = new AnimationGroup(0.4f, 0.3f);
        copyrightGroup = new AnimationGroup(0.9f, 0.7f);
        bigLockGroup = new AnimationGroup(0.6f, 0.5f, false);
        buttonUnlockGroup = new AnimationGroup(0.7f, 0.4f);
        AnimationGroup gearSpinGroup = new AnimationGroup(0.0f, 1.0f);
        gearGroup = new AnimationGroup(0f, 0.6f, false);
        buttonAudioGroup = new AnimationGroup(0.1f, 0.4f, false);
        buttonMoreGamesGroup = new AnimationGroup(0.2f, 0.3f, false);
        buttonFacebookGroup = new AnimationGroup(0.3f, 0.2f, false);
        buttonRestoreGroup = new AnimationGroup(0.4f, 0.1f);
        buttonBackGroup = new AnimationGroup(0.6f, 0f, false);
        AnimationGroup backSpinGroup = new AnimationGroup(0.0f, 1.0f, false);
        tutorialHandsAnimatorGroup = new AnimationGroup(0f, 0f);
        _3DTouchNoticeAnimatorGroup = new AnimationGroup(0f, 0f);
        shakeYourPhoneAnimatorGroup = new AnimationGroup(0f, 0f);
        barGroup = new AnimationGroup(0f, 0f);
        teeterLogoGroup = new AnimationGroup(0f, 0f);
        madeWithLoveGroup = new AnimationGroup(0f, 0f);
        counterGroup = new AnimationGroup(0f, 0f);
        buttonHomeGroup = new AnimationGroup(0.6f, 0f, false);
        buttonSkipGroup = new AnimationGroup(0f, 0f, false);
        delayLevelGroup = new AnimationGroup(0f, 0f);
        // Derived from purchased, which Awake has already set, so it is -0.09 when purchased and
        // 0.1 otherwise.
        gameOverTime = purchased ? -0.09f : 0.1f;
        buttonRateGroup = new AnimationGroup(0.5f, 0.6f);
        buttonShareGroup = new AnimationGroup(0.6f, 0.5f);
        buttonGameCenterGroup = new AnimationGroup(0.7f, 0.4f);
        buttonLeaderboardGroup = new AnimationGroup(0.8f, 0.3f);

        splashGroup.AddAnimation(splashAnimator);

        mainMenuLogoGroup.AddAnimation(mainMenuLogoAnimator);
        buttonPlayGroup.AddAnimation(buttonPlayAnimator);
        mainMenuMadeWithLoveGroup.AddAnimation(mainMenuMadeWithLoveAnimator);

        buttonSettingsGroup.AddAnimation(buttonSettingsAnimator);

        buttonLevelsScreenGroup.AddAnimation(buttonLevelsScreenAnimator);
        copyrightGroup.AddAnimation(copyrightAnimator);
        bigLockGroup.AddAnimation(bigLockAnimator);
        buttonUnlockGroup.AddAnimation(buttonUnlockAnimator);
        gearGroup.AddAnimation(gearAnimator);
        buttonAudioGroup.AddAnimation(buttonAudioAnimator);
        buttonMoreGamesGroup.AddAnimation(buttonMoreGamesAnimator);
        buttonFacebookGroup.AddAnimation(buttonFacebookAnimator);
        buttonRestoreGroup.AddAnimation(buttonRestoreAnimator);
        buttonBackGroup.AddAnimation(buttonBackAnimator);
        tutorialHandsAnimatorGroup.AddAnimation(tutorialHandsAnimator);
        _3DTouchNoticeAnimatorGroup.AddAnimation(_3DTouchNoticeAnimator);
        shakeYourPhoneAnimatorGroup.AddAnimation(shakeYourPhoneAnimator);
        barGroup.AddAnimation(barAnimator);
        teeterLogoGroup.AddAnimation(teeterLogoAnimator);
        madeWithLoveGroup.AddAnimation(madeWithLoveAnimator);
        counterGroup.AddAnimation(counterAnimator);
        buttonHomeGroup.AddAnimation(buttonHomeAnimator);
        buttonSkipGroup.AddAnimation(buttonSkipAnimator);
        buttonRateGroup.AddAnimation(buttonRateAnimator);
        buttonShareGroup.AddAnimation(buttonShareAnimator);
        buttonGameCenterGroup.AddAnimation(buttonGameCenterAnimator);
        buttonLeaderboardGroup.AddAnimation(buttonLeaderboardAnimator);

        // Each controller calls back on this object. The first receiver, method name and value
        // belong to the end of the In timer, and the second set to the end of the Out timer. For
        // the splash, finishing In calls HideSplash, which starts Out, and the end of Out calls
        // ShowHome.
        splashController.SetReceivers(this.gameObject, this.gameObject).SetMethodNames("HideSplash", "ShowHome").SetValues(null, null);
        // Home only re-enables control when its In finishes. Each home button later fills in the
        // Out callback with the screen to open next.
        homeController.SetReceivers(this.gameObject, null)
            .SetMethodNames("SetControlAbility", null)
            .SetValues(true, null)
            .AddAnimationGroup(mainMenuLogoGroup)
            .AddAnimationGroup(mainMenuMadeWithLoveGroup)
            .AddAnimationGroup(buttonPlayGroup)
            .AddAnimationGroup(buttonSettingsGroup)
            .AddAnimationGroup(buttonLevelsScreenGroup)
            .AddAnimationGroup(copyrightGroup)
            .AddAnimationGroup(buttonRateGroup)   //反馈评论留言
            .AddAnimationGroup(buttonShareGroup)  //这是分享  
            .AddAnimationGroup(buttonGameCenterGroup)  //ios中心
             .AddAnimationGroup(buttonLeaderboardGroup);   //ios中心
        // Finishing In gives control back, and finishing Out returns home. ActivateLevels and
        // PurchaseComplete replace these callbacks later.
        levelsScreenController.SetReceivers(this.gameObject, this.gameObject).SetMethodNames("SetControlAbility", "ShowHome").SetValues(true, null)
            .AddAnimationGroup(buttonBackGroup)
            .AddAnimationGroup(bigLockGroup)
            .AddAnimationGroup(gearSpinGroup);
        settingsController.SetReceivers(this.gameObject, this.gameObject).SetMethodNames("SetControlAbility", "ShowHome").SetValues(true, null)
            .AddAnimationGroup(gearGroup)
            .AddAnimationGroup(buttonAudioGroup)
            .AddAnimationGroup(buttonBackGroup)
            .AddAnimationGroup(buttonMoreGamesGroup)
            .AddAnimationGroup(buttonFacebookGroup)
            .AddAnimationGroup(backSpinGroup);
        // The unlock and restore buttons are added only while levels are locked. PurchaseComplete
        // rebuilds both controllers without them.
        if (!levelsUnlocked)
        {
            levelsScreenController.AddAnimationGroup(buttonUnlockGroup);
            settingsController.AddAnimationGroup(buttonRestoreGroup);
        }
        // The bar's moving part is found under the bar animator's clone, so it exists before any
        // level loads and the stage setter can always call MoveEnd on it.
        platform = barAnimator.GetComponentInChildren<PlatformBehaviour>();
    }
    private void SetControlAbility(bool flag)
    {
        canControl = flag;
    }

    private void ShowSplash()
    {
        // Control stays off for the whole splash. Only the home In callback turns it on.
        SetControlAbility(false);
        splashController.StartTimer(AnimationType.In);
        stage = Stages.Splash;
        if (debugMode)
        {
            return;
        }

        // Skipped in debug mode, where the gameCenter component was never added.
        gameCenter.Init();
    }

    private void HideSplash()
    {
        splashController.StartTimer(AnimationType.Out);
    }

    /// <summary>
    /// Reached from the splash, from the levels-screen and settings Out callbacks, and from
    /// ButtonHome. The soundtrack starts only on the first arrival, because the stage is still
    /// Splash when this check runs.
    /// </summary>
    private void ShowHome()
    {
        if (stage == Stages.Splash)
        {
            as2.Play();
        }

        SetControlAbility(false);
        homeController.StartTimer(AnimationType.In);
        stage = Stages.Home;
        // The promotion and banner ad requests go out on every return to home.
        UnityHelper.Unity_PromoteHT();
        UnityHelper.Unity_BannerAD();
    }

    private void HideHome()
    {
        homeController.StartTimer(AnimationType.Out);
    }

    private void ShowSettings()
    {
        // Control stays off until the settings In finishes and its callback calls
        // SetControlAbility(true).
        SetControlAbility(false);
        settingsController.StartTimer(AnimationType.In);
        stage = Stages.Settings;
    }

    private void HideSettings()
    {
        settingsController.StartTimer(AnimationType.Out);
    }

    private void ShowLevelsScreen()
    {
        // Both directions run through the ActivateLevels coroutine. isShowLevel makes hiding lead
        // into a level instead of home.
        StartCoroutine(ActivateLevels(true, false));
    }

    private void HideLevelsScreen(bool isShowLevel)
    {
        StartCoroutine(ActivateLevels(false, isShowLevel));
    }

    /// <summary>
    /// Each time, it resets the screen's callbacks to Out → ShowHome alone, so the end of In no
    /// longer re-enables control; the end of this coroutine does that instead. Two temporary
    /// objects carry ColorChanger components that animate the number buttons and the lock buttons,
    /// and both are destroyed after the wait.
    /// </summary>
    private IEnumerator ActivateLevels(bool isIn, bool isShowLevel)
    {
        SetControlAbility(false);
        levelsScreenController.SetReceivers(null, this.gameObject).SetMethodNames(null, "ShowHome").SetValues(null, null);
        // When coming back from a level, the remaining player balls' masks are switched off.
        // ShowLevel switches them on again.
        if (playerBalls != null)
        {
            foreach (GameObject ball in playerBalls)
            {
                ball.GetComponent<BallBehaviour>().mask1.enabled = false;
                ball.GetComponent<BallBehaviour>().mask2.enabled = false;
            }
        }

        Logger.LogError("进入到这里面了：" + levelsUnlocked);
        GameObject go = new GameObject();
        ColorChanger ch = go.AddComponent<ColorChanger>();
        ch.AddButtons(levelsScreenButtons);
        ch.Initialize(isIn);

        GameObject goVideo = new GameObject();
        ColorChanger chVideo = goVideo.AddComponent<ColorChanger>();
        chVideo.addVideoButtons(levelsVideoScreenButtons);
        // The lock buttons receive the next level (level + 1) and whether everything is unlocked.
        chVideo.InitializeVideo(level + 1, isIn, levelsUnlocked);

        if (isIn)
        {
            int savedLevel = PlayerPrefs.GetInt("SavedLevel");
            for (int i = 0; i < levelsScreenButtons.Count; i++)
            {
                // A number button is playable when all levels are unlocked, or when its index is
                // at most the saved level or the current one. With SavedLevel 4 and level 2,
                // buttons 0–4 are enabled.
                levelsScreenButtons[i].interactable = levelsUnlocked || i <= savedLevel || i <= level;
            }

            for (int i = 0; i < levelsVideoScreenButtons.Count; i++)
            {
                if (levelsUnlocked)
                {
                    levelsVideoScreenButtons[i].interactable = false;
                }
                else
                {
                    // Only the lock on the level right after the current one can be pressed. With
                    // everything unlocked, no lock is pressable.
                    levelsVideoScreenButtons[i].interactable = i == level + 1;
                }

            }                                                       

            levelsScreenScrollViewRectTransform.GetComponent<Image>().enabled = true;
            levelsScreenController.StartTimer(AnimationType.In);
            stage = Stages.LevelsScreen;
        }
        else
        {
            if (isShowLevel)
            {
                // Coming from a level button, the end of Out starts ShowLevel(false), which plays
                // the full intro with the counter.
                levelsScreenController.SetReceivers(null, this.gameObject).SetMethodNames(null, "ShowLevel").SetValues(null, false);
            }

            // Raycasts go off before the Out animation, so nothing can be tapped while the screen
            // leaves.
            levelsScreenScrollViewRectTransform.GetComponent<Image>().raycastTarget = false;
            foreach (var button in levelsScreenButtons)
            {
                button.GetComponent<Text>().raycastTarget = false;
            }

            foreach (var videoButton in levelsVideoScreenButtons)
            {
                videoButton.GetComponent<Image>().raycastTarget = false;
            }

            levelsScreenController.StartTimer(AnimationType.Out);
        }

        // Waits 1.1 s, about as long as the screen's in/out animations, before turning raycasts
        // and control back on. On the hide path control stays off and only the helper objects are
        // removed.
        yield return new WaitForSeconds(1.1f);
        if (isIn)
        {
            levelsScreenScrollViewRectTransform.GetComponent<Image>().raycastTarget = true;
            foreach (var button in levelsScreenButtons)
            {
                button.GetComponent<Text>().raycastTarget = true;
            }

            foreach (var videoButton in levelsVideoScreenButtons)
            {
                videoButton.GetComponent<Image>().raycastTarget = true;
            }

            SetControlAbility(true);
        }

        Destroy(go);
        Destroy(goVideo);
    }

    /// <summary>
    /// Instantiates everything for index level from its LevelEditorLevelInfo and schedules an
    /// intro: hex holes and skulls first, then pegs, then the bar, logos, balls and buttons, each
    /// timed from hexHoleGroup.timeIn. isNextLevel is true when arriving from a won level; in that
    /// case the counter only gets a trigger instead of animating in again. The end of the level
    /// controller's In calls LevelBegin.
    /// </summary>
    private void ShowLevel(bool isNextLevel)
    {
        levelsScreenScrollViewRectTransform.GetComponent<Image>().enabled = false;
        SetControlAbility(false);
        // Clearing first drops the previous level's skull and peg groups, which are added one by
        // one below.
        levelController.Clear();
        levelInfo = levels.levels[level];
        balls = new List<GameObject>();
        playerBalls = new List<GameObject>();
        ballGroup = new AnimationGroup(0f, 0f);
        foreach (BallSerializableSettings settings in levelInfo.balls)
        {
            // Player balls keep the prefab's y and take only x from the level data. They start
            // kinematic, with triggers and colliders off, so the intro animation can move them;
            // LevelBegin hands them to physics.
            ball = Instantiate(prefBall, new Vector3(settings.position.x, prefBall.transform.position.y, 0f), Quaternion.identity);
            ballGroup.AddAnimation(ball.GetComponent<Animator>());
            playerBalls.Add(ball.gameObject);
            balls.Add(ball.gameObject);
            ball.GetComponentInChildren<Rigidbody2D>().isKinematic = true;
            ball.GetComponentInChildren<CircleCollider2D>().isTrigger = true;
            ball.GetComponentInChildren<CircleCollider2D>().enabled = false;
            ball.trBallTop.GetComponent<CircleCollider2D>().isTrigger = true;
            ball.trBallTop.GetComponent<CircleCollider2D>().enabled = false;
            ball.GetComponent<Animator>().enabled = true;
        }

        homeHoleGroup = new AnimationGroup(0f, 0f);
        foreach (HomeHoleSerializableSettings settings in levelInfo.homeHoles)
        {
            homeHole = Instantiate(prefHomeHole, settings.position, Quaternion.identity);
            homeHoleGroup.AddAnimation(homeHole.GetComponent<Animator>());
        }

        // On the first level every skull appears 0.1 later.
        var delay = level == 0 ? 0.1f : 0f;
        int n = 0; // hex graphics number
        hexHoleGroup = new AnimationGroup(0f, 0f);
        foreach (HexHoleSerializableSettings settings in levelInfo.hexHoles)
        {
            // The size is written on the prefab before cloning, so the clone is created with it.
            prefHexHole.size = settings.size;
            hexHole = Instantiate(prefHexHole, settings.position, Quaternion.identity);
            hexHoleGroup.AddAnimation(hexHole.GetComponent<Animator>());
            // skulls
            skullSmallGroup = new AnimationGroup(delay + n * 0.05f, n * 0.05f);
            skullSmallAnimator = Instantiate(prefSkullSmallAnimator, hexHole.skullPosition, Quaternion.identity);
            skullSmallGroup.AddAnimation(skullSmallAnimator);
            levelController.AddAnimationGroup(skullSmallGroup);
            n++;
        }

        // After the loop n is the number of hex holes, so three holes give 0.1 + 3 * 0.05 = 0.25.
        // Every later time in the intro is measured from this value.
        hexHoleGroup.timeIn = 0.1f + n * 0.05f;
        hexHoleGroup.timeOut = 0.1f;

        pegs = new List<PegBehaviour>();
        int i = 0;
        foreach (PegSerializableSettings settings in levelInfo.pegs)
        {
            // Pegs follow the holes at 0.1 apart. With timeIn 0.25, peg 0 is created with 0.25 and
            // 0.2, and peg 1 with 0.35 and 0.3.
            pegGroup = new AnimationGroup(hexHoleGroup.timeIn + i * 0.1f, i * 0.1f + 0.2f);
            // The up and down durations are likewise copied onto the prefab before each clone.
            prefPeg.upFor = settings.upFor;
            prefPeg.downFor = settings.downFor;
            peg = Instantiate(prefPeg, settings.position, Quaternion.identity);
            pegGroup.AddAnimation(peg.GetComponent<Animator>());
            levelController.AddAnimationGroup(pegGroup);
            pegs.Add(peg);
            i++;
        }

        // Antagonist balls come 0.3 after the slot that would follow the last peg.
        antogonistBallGroup = new AnimationGroup(hexHoleGroup.timeIn + i * 0.1f + 0.3f, 0f);
        foreach (AntogonistBallSerializableSettings settings in levelInfo.antogonistBalls)
        {
            antogonistBall = Instantiate(prefAntogonistBall, settings.position, Quaternion.identity);
            antogonistBallGroup.AddAnimation(antogonistBall.GetComponent<Animator>());
            balls.Add(antogonistBall.gameObject);
        }

        smallBallGroup = new AnimationGroup(0f, 0f);
        foreach (SmallBallSerializableSettings settings in levelInfo.smallBalls)
        {
            smallBall = Instantiate(prefSmallBall, settings.position, Quaternion.identity);
            smallBallGroup.AddAnimation(smallBall.GetComponent<Animator>());
            balls.Add(smallBall.gameObject);
        }

        // The hands get the Offline trigger on every level. Only level 0 adds their group to the
        // controller below.
        tutorialHandsAnimator.SetTrigger("Offline");
        if (level == 0)
        {
            tutorialHandsAnimatorGroup.timeIn = 1f;
            tutorialHandsAnimatorGroup.timeOut = -1f;
            tutorialHandsAnimatorGroup.removable = false;
        }
        else
        {
            tutorialHandsAnimatorGroup.timeIn = -1f;
            tutorialHandsAnimatorGroup.timeOut = -1f;
            tutorialHandsAnimatorGroup.removable = false;
        }

        // After the peg loop i is the peg count. With timeIn 0.25 and two pegs, the bar starts at
        // 0.45, the logo at 0.55, made-with-love at 0.65, the balls and counter at 0.75, the home
        // button at 1.15 and the closing delay at 1.75.
        barGroup.timeIn = hexHoleGroup.timeIn + i * 0.1f;
        barGroup.timeOut = 0f;
        barGroup.removable = false;
        teeterLogoGroup.timeIn = hexHoleGroup.timeIn + i * 0.1f + 0.1f;
        teeterLogoGroup.timeOut = -1f;
        teeterLogoGroup.removable = false;
        madeWithLoveGroup.timeIn = hexHoleGroup.timeIn + i * 0.1f + 0.2f;
        madeWithLoveGroup.timeOut = -1f;
        madeWithLoveGroup.removable = false;
        ballGroup.timeIn = hexHoleGroup.timeIn + i * 0.1f + 0.3f;
        ballGroup.timeOut = 0.2f;
        counterGroup.timeIn = hexHoleGroup.timeIn + i * 0.1f + 0.3f;
        counterGroup.timeOut = 0.1f;
        counterGroup.removable = false;
        buttonHomeGroup.timeIn = hexHoleGroup.timeIn + i * 0.1f + 0.7f;
        buttonHomeGroup.timeOut = 0f;
        buttonHomeGroup.removable = false;
        delayLevelGroup.timeIn = hexHoleGroup.timeIn + i * 0.1f + 1.3f;
        delayLevelGroup.timeOut = levelController.overTimeOut + 0.5f;
        delayLevelGroup.removable = false;

        // Hole colliders stay off during the intro, so balls moving into place cannot be caught.
        // LevelBegin enables them.
        foreach (Animator item in homeHoleGroup.animations)
        {
            item.GetComponent<CircleCollider2D>().enabled = false;
        }

        foreach (Animator item in hexHoleGroup.animations)
        {
            item.GetComponent<CircleCollider2D>().enabled = false;
        }

        // The bar goes back to the prefab's position and a level angle before the intro.
        barAnimator.transform.position = prefBarAnimator.transform.position;
        platform.transform.eulerAngles = Vector3.zero;

        foreach (GameObject item in playerBalls)
        {
            item.GetComponent<BallBehaviour>().mask1.enabled = true;
            item.GetComponent<BallBehaviour>().mask2.enabled = true;
        }

        levelController.SetReceivers(this.gameObject, this.gameObject).SetMethodNames("LevelBegin", null).SetValues(null, null)
            .AddAnimationGroup(hexHoleGroup)
            .AddAnimationGroup(homeHoleGroup)
            .AddAnimationGroup(barGroup)
            .AddAnimationGroup(teeterLogoGroup)
            .AddAnimationGroup(madeWithLoveGroup)
            .AddAnimationGroup(ballGroup)
            .AddAnimationGroup(buttonHomeGroup)
            .AddAnimationGroup(delayLevelGroup);

        // The force-touch notice joins only on level 0, only with force touch enabled, and only
        // until the player has dismissed it once.
        if (ForceTouchPlugin.GetForceTouchState() == ForceTouchState.Enabled && is3DTouchNoticeNotShowed && level == 0)
        {
            _3DTouchNoticeAnimatorGroup.timeOut = -1;
            levelController.AddAnimationGroup(_3DTouchNoticeAnimatorGroup);
        }

        // Level 10 shows the shake prompt. Shake, OpenNextLevel and ButtonHome hide it once,
        // guarded by the shaked flag.
        if (level == 10)
        {
            shakeYourPhoneAnimatorGroup.timeOut = -1f;
            levelController.AddAnimationGroup(shakeYourPhoneAnimatorGroup);
        }

        if (levelInfo.smallBalls.Count > 0)
        {
            levelController.AddAnimationGroup(smallBallGroup);
        }

        if (levelInfo.antogonistBalls.Count > 0)
        {
            levelController.AddAnimationGroup(antogonistBallGroup);
        }

        if (debugMode)
        {
            levelController.AddAnimationGroup(buttonSkipGroup);
        }

        if (level == 0)
        {
            levelController.AddAnimationGroup(tutorialHandsAnimatorGroup);
        }

        // The counter animates in only on a fresh entry. Between consecutive levels it is already
        // showing and just gets the ShowChanged trigger.
        if (!isNextLevel)
        {
            levelController.AddAnimationGroup(counterGroup);
        }
        else
        {
            counterAnimator.SetTrigger("ShowChanged");
        }

        levelController.StartTimer(AnimationType.In);
    }

    /// <summary>
    /// In callback of the level intro, and also of the respawn in ShowBarAndBall. It switches the
    /// stage to Level, enables the hole colliders, hands the player balls to physics and disables
    /// the bar animator so physics and FixedUpdate drive the bar. It then starts the pegs, resets
    /// the two bar ends and records maxY before giving control back.
    /// </summary>
    private void LevelBegin()
    {
        stage = Stages.Level;
        foreach (Animator item in homeHoleGroup.animations)
        {
            item.GetComponent<CircleCollider2D>().enabled = true;
        }

        foreach (Animator item in hexHoleGroup.animations)
        {
            item.GetComponent<CircleCollider2D>().enabled = true;
        }

        foreach (GameObject item in playerBalls)
        {
            item.GetComponent<Animator>().enabled = false;
            item.GetComponentInChildren<Rigidbody2D>().isKinematic = false;
            item.GetComponentInChildren<CircleCollider2D>().enabled = true;
            item.GetComponentInChildren<CircleCollider2D>().isTrigger = false;
            item.GetComponent<BallBehaviour>().trBallTop.GetComponent<CircleCollider2D>().enabled = true;
            item.GetComponent<BallBehaviour>().trBallTop.GetComponent<CircleCollider2D>().isTrigger = false;
        }

        barAnimator.enabled = false;
        foreach (PegBehaviour item in pegs)
        {
            item.Initialize();
        }

        // Both end bodies of the bar are made kinematic, unconstrained and unrotated, and are
        // placed 5.55 on either side of its centre. Update uses the same 5.55 as the arm length in
        // the loss check.
        platform.leftBody.isKinematic = platform.rightBody.isKinematic = true;
        platform.leftBody.constraints = platform.rightBody.constraints = RigidbodyConstraints2D.None;
        platform.leftBody.transform.localEulerAngles = platform.rightBody.transform.localEulerAngles = Vector3.zero;
        platform.leftBody.transform.localPosition = new Vector3(-5.55f, 0f, 0f);
        platform.rightBody.transform.localPosition = new Vector3(5.55f, 0f, 0f);
        // maxY starts at the bar's height and rises to the highest home hole. For example, a bar
        // at -3 with holes at 1 and 2.5 gives 2.5.
        maxY = platform.transform.position.y;
        foreach (Animator item in homeHoleGroup.animations)
        {
            maxY = item.transform.position.y > maxY ? item.transform.position.y : maxY;
        }

        SetControlAbility(true);
        // Clearing the side here drops any touch that was held during the intro.
        tapSide = TapSides.Null;
        platform.MoveEnd();
    }

    /// <summary>
    /// Out callback of delayController, started by NextLevel. It stops the pegs and returns the
    /// balls to animation. It moves the bar animator to where the physics body ended and zeroes the
    /// body locally, so the outgoing animation starts from the final pose. It then plays the
    /// level's Out, whose end NextLevel has set to ShowLevel(true).
    /// </summary>
    private void HideLevel()
    {
        foreach (PegBehaviour item in pegs)
        {
            item.Terminate();
        }

        foreach (GameObject item in playerBalls)
        {
            item.GetComponentInChildren<CircleCollider2D>().enabled = false;
            item.GetComponentInChildren<Rigidbody2D>().isKinematic = true;
            item.GetComponent<BallBehaviour>().trBallTop.GetComponent<CircleCollider2D>().enabled = false;
            item.GetComponent<Animator>().enabled = true;
        }

        barAnimator.transform.position = new Vector3(0, barAnimator.GetComponent<Shadow>().body.transform.position.y, 0);
        barAnimator.GetComponent<Shadow>().body.transform.localPosition = Vector3.zero;
        barAnimator.GetComponent<Shadow>().UpdateShadow();
        barAnimator.enabled = true;

        ballGroup.Hide();
        barGroup.Hide();
        counterGroup.timeOut = -1f;

        levelController.StartTimer(AnimationType.Out);
    }

    private void ShowGameOver(bool isLevelHided)
    {
        //游戏结束了
        PlayerPrefs.SetInt("showPopAD", PlayerPrefs.GetInt("showPopAD") + 1);
        if (PlayerPrefs.GetInt("showPopAD") >= 5)
        {
            UnityHelper.Unity_PopAD();
            PlayerPrefs.SetInt("showPopAD", 0);
        }

        Logger.LogError(" 当前关卡：" + level);
        SetIsOpenShowComment();
    }

    #region  游戏激活执行的动画方法

    /// <summary>
    /// 游戏结束时，点击返回首页的按钮，重新开始游戏函数
    /// </summary>
    public void ReplayGameOverPlay()
    {
        // Replaying counts toward the rating prompt, runs the loss sequence that respawns the
        // level, and restores a time scale of 1 so the respawn can animate.
        ExitApp.current.IsClickEscapsHomepause = true;
        PlayerPrefs.SetInt("Comment", PlayerPrefs.GetInt("Comment") + 1);
        OpenGameOver(false);
        HideGameOverPanel();
    }

    /// <summary>
    /// 隐藏游戏结束面板
    /// </summary>
    public void HideGameOverPanel()
    {
        // Unpauses before hiding both end panels, which were opened with a time scale of 0.
        IsOpenPause(1f);
        prefGameOverObj.SetActive(false);
        preGameOvePanelCompleted.SetActive(false);
    }

    /// <summary>
    /// Runs the loss sequence without leaving the level. It stops the bar, empties each home hole's
    /// list, returns the player balls and the bar to animation and hides them. After delayGroup2's
    /// 0.8, the delay2 controller calls ShowBarAndBall to respawn. The score reported is the level
    /// index. With isLevelHided true, nothing happens.
    /// </summary>
    private void OpenGameOver(bool isLevelHided)
    {
        if (!isLevelHided)
        {
            Logger.LogError("死亡了");

            as1.clip = gameOverAudio;
            if (!isMute)
            {
                as1.Play();
            }

            tapSide = TapSides.Null;
            platform.MoveEnd();
            SetControlAbility(false);
            foreach (Animator item in homeHoleGroup.animations)
            {
                item.GetComponent<HomeHoleBehaviour>().ClearList();
            }

            foreach (GameObject item in playerBalls)
            {
                item.GetComponentInChildren<CircleCollider2D>().enabled = false;
                item.GetComponentInChildren<Rigidbody2D>().isKinematic = true;
                item.GetComponent<BallBehaviour>().trBallTop.GetComponent<CircleCollider2D>().enabled = false;
                item.GetComponent<Animator>().enabled = true;
            }

            // The animator takes over at the bar's current height and the moving part returns to
            // its local origin, so the hide animation starts from where the bar ended.
            barAnimator.transform.position = new Vector3(0f, platform.transform.position.y, 0f);
            platform.transform.localPosition = Vector3.zero;
            barAnimator.GetComponent<Shadow>().UpdateShadow();
            barAnimator.enabled = true;

            ballGroup.Hide();
            barGroup.Hide();
            counterGroup.timeOut = 0f;

            delayGroup2.timeIn = 0.8f;// _____________________________出现死亡闪的时间
            // Cleared before each use so groups from an earlier loss or respawn are not run again.
            delay2Controller.Clear();
            delay2Controller.AddAnimationGroup(delayGroup2)
                .SetReceivers(this.gameObject, null).SetMethodNames("ShowBarAndBall", null).SetValues(null, null).StartTimer(AnimationType.In);
            if (debugMode)
            {
                return;
            }

            gameCenter.ReportScore(level);
        }
    }

    /// <summary>
    /// Respawns fresh player, antagonist and small balls for the same level and reuses their groups
    /// after Clear. The respawn is staggered: bar at 0, balls at 0.2, antagonists at 0.4, small
    /// balls at 0.6. delayGroup2 at 1.5 closes the In, whose end calls LevelBegin to resume play.
    /// Holes, pegs and the counter stay as they were.
    /// </summary>
    private void ShowBarAndBall()
    {
        balls = new List<GameObject>();
        playerBalls = new List<GameObject>();
        SetControlAbility(false);
        ballGroup.Clear();
        foreach (BallSerializableSettings settings in levelInfo.balls)
        {
            ball = Instantiate(prefBall, new Vector3(settings.position.x, prefBall.transform.position.y, 0f), Quaternion.identity);
            ballGroup.AddAnimation(ball.GetComponent<Animator>());
            balls.Add(ball.gameObject);
            playerBalls.Add(ball.gameObject);
        }

        antogonistBallGroup.Clear();
        foreach (AntogonistBallSerializableSettings settings in levelInfo.antogonistBalls)
        {
            antogonistBall = Instantiate(prefAntogonistBall, settings.position, Quaternion.identity);
            antogonistBallGroup.AddAnimation(antogonistBall.GetComponent<Animator>());
            balls.Add(antogonistBall.gameObject);
        }

        smallBallGroup.Clear();
        foreach (SmallBallSerializableSettings settings in levelInfo.smallBalls)
        {
            smallBall = Instantiate(prefSmallBall, settings.position, Quaternion.identity);
            smallBallGroup.AddAnimation(smallBall.GetComponent<Animator>());
            balls.Add(smallBall.gameObject);
        }

        foreach (Animator item in homeHoleGroup.animations)
        {
            item.GetComponent<CircleCollider2D>().enabled = false;
        }

        foreach (Animator item in hexHoleGroup.animations)
        {
            item.GetComponent<CircleCollider2D>().enabled = false;
        }
        // As in ShowLevel, the bar returns to the prefab position at a level angle before it
        // animates back in.
        barAnimator.transform.position = prefBarAnimator.transform.position;
        platform.transform.eulerAngles = Vector3.zero;
        foreach (GameObject item in playerBalls)
        {
            item.GetComponent<BallBehaviour>().mask1.enabled = true;
            item.GetComponent<BallBehaviour>().mask2.enabled = true;
        }

        smallBallGroup.timeIn = 0.6f;
        antogonistBallGroup.timeIn = 0.4f;
        ballGroup.timeIn = 0.2f;
        barGroup.timeIn = 0f;
        // _________________________________________________重生小球的时间
        delayGroup2.timeIn = 1.5f;
        delay2Controller.Clear();
        delay2Controller.AddAnimationGroup(delayGroup2).AddAnimationGroup(smallBallGroup).AddAnimationGroup(antogonistBallGroup).AddAnimationGroup(ballGroup).AddAnimationGroup(barGroup)
            .SetReceivers(this.gameObject, null).SetMethodNames("LevelBegin", null).SetValues(null, null).StartTimer(AnimationType.In);
    }

    #endregion

    private void Shake()
    {
        // Shakes are ignored unless the player has control. Each accepted shake hides the level-10
        // prompt once and moves to the next color set with wrap-around; with three sets the order
        // is 0, 1, 2, 0. It also schedules the 0.5 s cooldown and feeds the shake achievements.
        if (!canControl)
        {
            return;
        }

        canShake = false;
        shake = !shake;

        if ((level == 10) && !shaked && (shakeYourPhoneAnimator != null))
        {
            shakeYourPhoneAnimator.SetTrigger("Hide");
            shaked = true;
        }

        if (++currentColor >= colorSets.Length)
        {
            currentColor = 0;
        }

        ChangeColor(currentColor);
        StartCoroutine(ResetShake());
        PlayerPrefs.SetInt("TeeterPhoneAchievement", PlayerPrefs.GetInt("TeeterPhoneAchievement") + 1);
        CommitTeeterPhoneAchievement();
    }

    /// <summary>
    /// Linear search by the set's name. The first match wins, and with no match a new, empty
    /// LanguageSpritesSet is returned rather than null.
    /// </summary>
    LanguageSpritesSet getLanguageSpriteSet(LanguageSpritesSet[] sets, string key)
    {
        for (int i = 0; i < sets.Length; i++)
        {
            if (sets[i].name == key)
            {
                return sets[i];
            }
        }
        return new LanguageSpritesSet();
    }

    /// <summary>
    /// Maps the current LocalizationManager language onto LocalizationController. All three Chinese
    /// names map to simplified Chinese, and anything unlisted maps to English.
    /// </summary>
    private void ChangeLanguage()
    {
        Logger.LogError("当前语言：" + LocalizationManager.GetCurrentLanguage());
        LanguageSpritesSet set;
        switch (LocalizationManager.GetCurrentLanguage())
        {
            case "French":
                set = getLanguageSpriteSet(languageSpritesSets, "Fr");
                LocalizationController.SetLanguage(Internal_Language.French);
                break;
            case "German":
                set = getLanguageSpriteSet(languageSpritesSets, "De");
                LocalizationController.SetLanguage(Internal_Language.German);
                break;
            case "Spanish":
                set = getLanguageSpriteSet(languageSpritesSets, "Es");
                LocalizationController.SetLanguage(Internal_Language.Spanish);
                break;
            case "Russian":
                set = getLanguageSpriteSet(languageSpritesSets, "Ru");
                LocalizationController.SetLanguage(Internal_Language.Russian);
                break;
            case "Portuguese":
                set = getLanguageSpriteSet(languageSpritesSets, "Pt");
                LocalizationController.SetLanguage(Internal_Language.Portuguese);
                break;
            case "Chinese":
            case "ChineseSimplified":
            case "Chinese_Traditional":
                set = getLanguageSpriteSet(languageSpritesSets, "Ch");
                LocalizationController.SetLanguage(Internal_Language.Chinese_Simplified);
                break;
            case "Japanese":
                set = getLanguageSpriteSet(languageSpritesSets, "Jp");
                LocalizationController.SetLanguage(Internal_Language.Japanese);
                break;
            case "English":
                set = getLanguageSpriteSet(languageSpritesSets, "En");
                LocalizationController.SetLanguage(Internal_Language.English);
                break;
            default:
                set = getLanguageSpriteSet(languageSpritesSets, "En");
                LocalizationController.SetLanguage(Internal_Language.English);
                break;
        }

        // The logo sprites applied below come from the set named "En", whatever language was
        // matched above.
        set = getLanguageSpriteSet(languageSpritesSets, "En");
        mainMenuLogoAnimator.GetComponent<MainMenuLogoBehaviour>().srLogo.sprite = set.mainMenuLogo;
        mainMenuLogoAnimator.GetComponent<MainMenuLogoBehaviour>().srShadow.sprite = set.mainMenuLogoShadow;
        mainMenuMadeWithLoveAnimator.GetComponentInChildren<SpriteRenderer>().sprite = set.mainMenuMadeWidthLove;
        teeterLogoAnimator.GetComponentInChildren<SpriteRenderer>().sprite = set.logo;
    }

    private void ChangeColor()
    {
        ChangeColor(currentColor);
    }

    /// <summary>
    /// Applies color set setNumber to both the live clones and the prefabs, so objects instantiated
    /// later, such as respawned balls or the next level's holes and pegs, are created with the
    /// current colors. Groups that do not exist yet, before the first level, are skipped by the
    /// null checks.
    /// </summary>
    private void ChangeColor(int setNumber)
    {
        currentColorSet = setNumber;
        ColorSet set = colorSets[setNumber];
        if (homeHoleGroup != null)
        {
            foreach (Animator item in homeHoleGroup.animations)
            {
                item.GetComponent<HomeHoleBehaviour>().hole.sprite = set.homeHole;
            }
        }

        prefHomeHole.hole.sprite = set.homeHole;
        if (playerBalls != null)
        {
            foreach (GameObject item in playerBalls)
            {
                item.GetComponent<BallBehaviour>().trBallBottom.GetComponent<SpriteRenderer>().sprite = set.ballBottom;
                item.GetComponent<BallBehaviour>().trBallTop.GetComponent<SpriteRenderer>().sprite = set.ballTop;
            }
        }

        prefBall.GetComponent<BallBehaviour>().trBallBottom.GetComponent<SpriteRenderer>().sprite = set.ballBottom;
        prefBall.GetComponent<BallBehaviour>().trBallTop.GetComponent<SpriteRenderer>().sprite = set.ballTop;
        if (hexHoleGroup != null)
        {
            foreach (Animator item in hexHoleGroup.animations)
            {
                // Each hex hole takes the sprite for its size. Any other size keeps its current
                // sprite.
                switch (item.GetComponent<HexHoleBehaviour>().size)
                {
                    case HexHoleSerializableSettings.HexHoleSize.Simple:
                        item.GetComponent<SpriteRenderer>().sprite = set.hexHoleSimple;
                        break;
                    case HexHoleSerializableSettings.HexHoleSize.Medium:
                        item.GetComponent<SpriteRenderer>().sprite = set.hexHoleMedium;
                        break;
                    case HexHoleSerializableSettings.HexHoleSize.Large:
                        item.GetComponent<SpriteRenderer>().sprite = set.hexHoleLarge;
                        break;
                    default:
                        break;
                }
            }
        }

        // The prefab stores all three sprites, so a clone can choose the one matching the size it
        // is given in ShowLevel.
        prefHexHole.sprSimple = set.hexHoleSimple;
        prefHexHole.sprMedium = set.hexHoleMedium;
        prefHexHole.sprLarge = set.hexHoleLarge;

        //  TeeterLogo
        teeterLogoAnimator.GetComponentInChildren<SpriteRenderer>().color = set.teeterColor;
        prefTeeterLogoAnimator.GetComponentInChildren<SpriteRenderer>().color = set.teeterColor;

        //MadeWithLove
        madeWithLoveAnimator.GetComponentInChildren<SpriteRenderer>().sprite = set.madeWithLove;
        prefMadeWithLoveAnimator.GetComponentInChildren<SpriteRenderer>().sprite = set.madeWithLove;
        if (pegs != null)
        {
            foreach (PegBehaviour item in pegs)
            {
                item.pegUp.sprite = set.pegUp;
                item.pegDown.sprite = set.pegDown;
            }
        }

        prefPeg.pegUp.sprite = set.pegUp;
        prefPeg.pegDown.sprite = set.pegDown;

        //  Counter
        counterAnimator.GetComponent<CounterBehaviour>().textMesh.color = set.counterColor;
        prefCounterAnimator.GetComponent<CounterBehaviour>().textMesh.color = set.counterColor;
        foreach (var item in levelsScreenButtons)
        {
            // Level numbers keep their own alpha, which the ColorChanger fades set, and take only
            // the RGB of the counter color.
            item.GetComponent<Text>().color = new Color(set.counterColor.r, set.counterColor.g, set.counterColor.b, item.GetComponent<Text>().color.a);
        }

        //Background
        background.texture = set.background;
        background.SetTexture(set.background);
        prefBackground.texture = set.background;
        prefBackground.SetTexture(set.background);

        //分享按钮 背景色 
        buttonShareAnimator.GetComponentInChildren<SpriteRenderer>().color = set.shareButtonColor;
        prefButtonShareAnimator.GetComponentInChildren<SpriteRenderer>().color = set.shareButtonColor;

        buttonGameCenterAnimator.GetComponentInChildren<SpriteRenderer>().color = set.gameCenterButtonColor;
        prefButtonGameCenterAnimator.GetComponentInChildren<SpriteRenderer>().color = set.gameCenterButtonColor;

        buttonLeaderboardAnimator.GetComponentInChildren<SpriteRenderer>().color = set.LeaderboardButtonColor;
        prefButtonLeaderboardAnimator.GetComponentInChildren<SpriteRenderer>().color = set.LeaderboardButtonColor;

        buttonRateAnimator.GetComponentInChildren<SpriteRenderer>().color = set.rateButtonColor;
        prefButtonRateAnimator.GetComponentInChildren<SpriteRenderer>().color = set.rateButtonColor;

        //Main menu main logo
        mainMenuLogoAnimator.GetComponent<MainMenuLogoBehaviour>().srLogo.color = set.mainMenuLogoColor;
        prefMainMenuLogoAnimator.GetComponent<MainMenuLogoBehaviour>().srLogo.color = set.mainMenuLogoColor;

        //Main menu made with love
        mainMenuMadeWithLoveAnimator.GetComponentInChildren<SpriteRenderer>().color = set.mainMenuMadeWithLoveColor;
        prefMainMenuMadeWithLoveAnimator.GetComponentInChildren<SpriteRenderer>().color = set.mainMenuMadeWithLoveColor;
        gearAnimator.GetComponent<SpriteRenderer>().color = set.bigLockAndGearColor;
        bigLockAnimator.GetComponent<SpriteRenderer>().color = set.bigLockAndGearColor;

        prefGearAnimator.GetComponent<SpriteRenderer>().color = set.bigLockAndGearColor;
        prefBigLockAnimator.GetComponent<SpriteRenderer>().color = set.bigLockAndGearColor;

        //button with text color
        buttonAudioAnimator.GetComponentInChildren<TeeterButton>().textMesh.color = set.textColor;
        buttonMoreGamesAnimator.GetComponentInChildren<TeeterButton>().textMesh.color = set.textColor;
        buttonFacebookAnimator.GetComponentInChildren<TeeterButton>().textMesh.color = set.textColor;
        prefButtonAudioAnimator.GetComponentInChildren<TeeterButton>().textMesh.color = set.textColor;
        prefButtonMoreGamesAnimator.GetComponentInChildren<TeeterButton>().textMesh.color = set.textColor;
        prefButtonFacebookAnimator.GetComponentInChildren<TeeterButton>().textMesh.color = set.textColor;

        // Small-ball clones are recolored only while a level is playing. The prefab below is
        // always updated, so the next spawn uses the new colors.
        if (stage == Stages.Level)
        {
            foreach (Animator smb in smallBallGroup.animations)
            {
                smb.GetComponent<SmallBallBehaviour>().trBallTop.GetComponent<SpriteRenderer>().color = set.smallBallTopColor;
                smb.GetComponent<SmallBallBehaviour>().trBallBottom.GetComponent<SpriteRenderer>().color = set.smallBallBottomColor;
            }
        }

        prefSmallBall.GetComponent<SmallBallBehaviour>().trBallTop.GetComponent<SpriteRenderer>().color = set.smallBallTopColor;
        prefSmallBall.GetComponent<SmallBallBehaviour>().trBallBottom.GetComponent<SpriteRenderer>().color = set.smallBallBottomColor;

        // When purchased is true, the restore button's text keeps its old color.
        if (purchased)
        {
            return;
        }

        buttonRestoreAnimator.GetComponentInChildren<TeeterButton>().textMesh.color = set.textColor;
        prefButtonRestoreAnimator.GetComponentInChildren<TeeterButton>().textMesh.color = set.textColor;
    }

    private IEnumerator ResetShake()
    {
        // Uses scaled time, so the cooldown does not run out while the game is paused with a time
        // scale of 0.
        yield return new WaitForSeconds(0.5f);
        canShake = true;
    }

    private void Touch(NativeTouch touch)
    {
        // Starts a push toward the side of the screen the touch began on. The half width uses
        // integer division: on a 1080-pixel-wide screen, x = 300 is below 540, so the side is
        // Left. The first touch on level 0 also hides the tutorial hands and, when force touch is
        // enabled, dismisses the notice for good.
        if ((stage != Stages.Level) || !canControl)
        {
            return;
        }

        if ((level == 0) && !isTutorialHands)
        {
            tutorialHandsAnimator.SetTrigger("Hide");
            isTutorialHands = true;
        }

        if (ForceTouchPlugin.GetForceTouchState() == ForceTouchState.Enabled && is3DTouchNoticeNotShowed && level == 0)
        {
            _3DTouchNoticeAnimator.SetTrigger("Hide");
            is3DTouchNoticeNotShowed = false;
            PlayerPrefs.SetInt("_3DTouchNotice", 1);
            PlayerPrefs.Save();
        }

        tapSide = touch.pos.x < Screen.width / 2 ? TapSides.Left : TapSides.Right;
        platform.MoveBegin();
    }

    private void Touch(Vector2 pos)
    {
        // Same rules as the NativeTouch overload, but takes a raw screen position.
        if ((stage != Stages.Level) || !canControl)
        {
            return;
        }

        if ((level == 0) && !isTutorialHands)
        {
            tutorialHandsAnimator.SetTrigger("Hide");
            isTutorialHands = true;
        }

        if (ForceTouchPlugin.GetForceTouchState() == ForceTouchState.Enabled && is3DTouchNoticeNotShowed && level == 0)
        {
            _3DTouchNoticeAnimator.SetTrigger("Hide");
            is3DTouchNoticeNotShowed = false;
            PlayerPrefs.SetInt("_3DTouchNotice", 1);
            PlayerPrefs.Save();
        }
        tapSide = pos.x < Screen.width / 2 ? TapSides.Left : TapSides.Right;
        platform.MoveBegin();
    }

    private void Untouch()
    {
        // Releases the bar. Outside a level or without control it does nothing; there the stage
        // setter and the loss and win paths have already ended the movement.
        if ((stage != Stages.Level) || !canControl)
        {
            return;
        }

        tapSide = TapSides.Null;
        platform.MoveEnd();
    }

    private void Update()
    {
        // Any acceleration above 3 g counts as a shake while the cooldown allows it.
        if (Input.acceleration.magnitude > 3f && canShake)
        {
            Shake();
        }

        // The bar is released when no touch is down or when the remembered touch has ended. Then
        // each touch in its Began phase becomes the remembered one and starts a push, so when two
        // touches begin in the same frame, the later one in the list decides the side.
        int touchesCount = InputManager.instance.touches.Count;
        if ((touchesCount == 0) || (touchesCount > 0 && touch.phase == TouchPhase.Ended))
        {
            Untouch();
        }

        for (int i = 0; i < touchesCount; i++)
        {
            if (InputManager.instance.touches[i].phase == TouchPhase.Began)
            {
                touch = InputManager.instance.touches[i];
                Touch(touch);
            }
        }

        if (stage != Stages.Level)
        {
            return;
        }

        if (!canControl)
        {
            return;
        }

        // Loss: the bar has risen above maxY by more than an arm of 5.55 gains at maxAngle. With
        // maxAngle 30, sin 30° * 5.55 = 2.775, so with maxY 2.5 the game ends once the bar passes
        // 5.275.
        if (platform.transform.position.y - maxY > Mathf.Sin(prefPlatform.maxAngle * Mathf.Deg2Rad) * 5.55f)
        {
            SetControlAbility(false);
            ShowGameOver(false);
        }
    }

    private void FixedUpdate()
    {
        // Applies the push once per physics step. FixedUpdate does not run while the time scale is
        // 0, so paused panels also stop the bar.
        if (stage != Stages.Level || !canControl)
        {
            return;
        }

        float force;
        if (ForceTouchPlugin.GetForceTouchState() == ForceTouchState.Enabled)
        {
            // i is the index of the last touch, or -1 when none is down, which gives a force of 0.
            int i = InputManager.instance.touches.Count - 1;
            // Pressure maps linearly into 500–1200: half of maxforce gives 0.5 * 700 + 500 = 850,
            // and full pressure gives 1200. Without force touch, the force is fixed at 1000.
            force = i < 0 ? 0f : Mathf.Clamp(InputManager.instance.touches[i].force / InputManager.instance.touches[i].maxforce * 700f + 500f, 500f, 1200f);
        }
        else
        {
            force = 1000f;
        }

        // TapSides.Null matches no case, so no force is applied.
        switch (tapSide)
        {
            case TapSides.Left:
                platform.FixedMoveLeft(force);
                break;
            case TapSides.Right:
                platform.FixedMoveRight(force);
                break;
        }
    }

    /// <summary>
    /// Draws number onto a copy of shareTexture using the digit sprites, writes the result as a PNG
    /// under persistentDataPath, and returns its path. Digits are placed from the right, leaving a
    /// right margin of 69 px. Every digit's lower edge sits on the same row, textureHeight -
    /// maxDigitHeight - 64, counted from the bottom as Unity textures are.
    /// </summary>
    private string CreateSharePicture(int number)
    {
        int[] numberDigits;
        // Zero would produce no digits in the loop below, so it gets a one-element array whose
        // default entry is 0.
        if (number == 0)
        {
            numberDigits = new int[1];
        }
        else
        {
            int n = Mathf.Abs(number);
            List<int> digits = new List<int>();
            // Peels off digits from the low end: 305 gives 5, 0, 3, which is reversed to 3, 0, 5.
            // Negative numbers are drawn by their absolute value.
            for (; n != 0; n /= 10)
            {
                digits.Add(n % 10);
            }

            numberDigits = digits.ToArray();
            System.Array.Reverse(numberDigits);
        }

        int marginRight = 69;
        int marginDown = 64;
        int offset = 25;
        int offsetX = 0;
        int maxDigitHeight = 0;
        int textureWidth = shareTexture.width;
        int textureHeight = shareTexture.height;
        // GetPixels and SetPixels need readable textures. Working on a copy leaves shareTexture
        // itself unchanged.
        Texture2D res = new Texture2D(textureWidth, textureHeight, TextureFormat.RGBA32, false);
        res.SetPixels(shareTexture.GetPixels());
        res.Apply();
        // The tallest digit sprite sets the height of the band that all digits share.
        foreach (Sprite item in spriteNumbers)
        {
            maxDigitHeight = ((int)item.textureRect.height > maxDigitHeight) ? (int)item.textureRect.height : maxDigitHeight;
        }

        Sprite digit;
        // Iterates from the last digit, so the rightmost one is placed first and offsetX grows
        // toward the left.
        for (int i = numberDigits.Length - 1; i >= 0; i--)
        {
            digit = spriteNumbers[numberDigits[i]];
            int digitWidth = (int)digit.textureRect.width;
            int digitHeight = (int)digit.textureRect.height;
            // x is measured from the right edge. For a 600-wide texture, a 40-wide first digit and
            // offsetX 0, x = 600 - 40 - 0 - 69 = 491.
            int digitX = textureWidth - digitWidth - offsetX - marginRight;
            int digitY = textureHeight - maxDigitHeight - marginDown;
            // digitPixels and resPixels cover rectangles of the same size, so index j refers to
            // the same pixel in both.
            Color[] digitPixels = digit.texture.GetPixels((int)digit.textureRect.x, (int)digit.textureRect.y, digitWidth, digitHeight);
            Color[] resPixels = res.GetPixels(digitX, digitY, digitWidth, digitHeight);
            for (int j = 0; j < digitPixels.Length; j++)
            {
                // Fully transparent digit pixels leave the background as it is, and fully opaque
                // ones replace it.
                if (digitPixels[j].a == 0)
                {
                    continue;
                }

                // Partial alpha is blended over the background. With a source alpha of 0.5 and an
                // opaque background, resAlpha = 0.5 + 0.5 * 1 = 1, and the color is an even mix of
                // the two.
                if (digitPixels[j].a < 1)
                {
                    Color originPixel = resPixels[j];
                    Color srcPixel = digitPixels[j];

                    // formula for calculating pixels
                    // https://www.cs.princeton.edu/courses/archive/fall01/cs426/lectures/compositing/compositing.pdf
                    // result = src + bg * (1 - src.alpha) * bg.alpha/255
                    // result.alpha = src.alpha + 1 * (1 - src.alpha) * bg.alpha/255
                    float srcAlpha = srcPixel.a;
                    float bgK = 1 - srcPixel.a;
                    float resAlpha = srcAlpha + bgK * originPixel.a;
                    Color resPixel = (srcPixel * srcAlpha + originPixel * originPixel.a * bgK) / resAlpha;
                    resPixel.a = resAlpha;
                    resPixels[j] = resPixel;
                }
                else
                {
                    resPixels[j] = digitPixels[j];
                }
            }

            res.SetPixels(digitX, digitY, digitWidth, digitHeight, resPixels);
            res.Apply();
            offset += (i == (numberDigits.Length - 1)) ? 0 : offset;
            offsetX += digitWidth + offset;
        }

        // The file name uses the absolute value, so -12 and 12 both write 12.png, and
        // WriteAllBytes replaces any existing file.
        string name = Mathf.Abs(number).ToString();
        string savePath = Path.Combine(Application.persistentDataPath, name + ".png");
        byte[] bytes = res.EncodeToPNG();
        File.WriteAllBytes(savePath, bytes);
        Logger.LogError(savePath);
        return savePath;
    }

    public void ShowVideoComplete()
    {
        // SavedLevel only ever rises here. A lower current level leaves it unchanged, while
        // deathCounter is cleared either way.
        if (level > PlayerPrefs.GetInt("SavedLevel"))
        {
            PlayerPrefs.SetInt("SavedLevel", level);
            PlayerPrefs.Save();
        }

        deathCounter = 0;
    }

    #region  基础按钮

    /// <summary>
    /// 充值成功
    /// </summary>
    public void PurchaseComplete()
    {
        // Runs when the unlock purchase succeeds. It re-enables scrolling, persists the unlock,
        // enables every level button and fades every lock button to zero alpha.
        levelsScreenScrollViewRectTransform.GetComponent<ScrollRect>().enabled = true;
        levelsUnlocked = true;
        PlayerPrefs.SetInt("levelsUnlocked", 1);
        PlayerPrefs.Save();
        for (int i = 0; i < levelsScreenButtons.Count; i++)
        {
            levelsScreenButtons[i].interactable = true;
        }

        for (int i = 0; i < levelsVideoScreenButtons.Count; i++)
        {
            //成就是购买了关卡也会执行的
            PlayerPrefs.SetInt("LevelAchievement", PlayerPrefs.GetInt("LevelAchievement") + 1);
            // This sits inside the lock loop, so the LevelAchievement total rises by one per lock
            // button and is committed each time; n buttons add n.
            CommitLevelAchievement();
            //购买完毕之后，会隐藏视频的广告  都变成透明的
            levelsVideoScreenButtons[i].interactable = false;
            levelsVideoScreenButtons[i].GetComponent<Image>().color = new Color(levelsVideoScreenButtons[i].GetComponent<Image>().color.r, levelsVideoScreenButtons[i].GetComponent<Image>().color.g,
                levelsVideoScreenButtons[i].GetComponent<Image>().color.b, 0);
        }

        //旧的加锁按钮 动画
        levelsScreenController.Clear();
        // Both controllers are rebuilt from scratch without the unlock and restore groups, using
        // the same callbacks as GenerateScreens.
        AnimationGroup lockSpinGroup = new AnimationGroup(0f, 1f);
        levelsScreenController.SetReceivers(this.gameObject, this.gameObject).SetMethodNames("SetControlAbility", "ShowHome").SetValues(true, null)
            .AddAnimationGroup(buttonBackGroup)
            .AddAnimationGroup(bigLockGroup)
            .AddAnimationGroup(lockSpinGroup);

        //旧的解锁和恢复购买按钮
        settingsController.Clear();
        AnimationGroup restoreSpinGroup = new AnimationGroup(0f, 1f, false);
        settingsController.SetReceivers(this.gameObject, this.gameObject).SetMethodNames("SetControlAbility", "ShowHome").SetValues(true, null)
            .AddAnimationGroup(gearGroup)
            .AddAnimationGroup(buttonAudioGroup)
            .AddAnimationGroup(buttonBackGroup)
            .AddAnimationGroup(buttonMoreGamesGroup)
            .AddAnimationGroup(buttonFacebookGroup)
            .AddAnimationGroup(restoreSpinGroup);
        Logger.LogError("Levels Unlocked!");
        loader.SetActive(false); //尝试让loader消失 
        purchasing = false;
        SetControlAbility(true);
    }

    public void PurchaseFail()
    {
        // Shows the unlock button again, re-enables scrolling, hides the loader and returns
        // control so the player can retry.
        buttonUnlockAnimator.SetTrigger("Show");
        levelsScreenScrollViewRectTransform.GetComponent<ScrollRect>().enabled = true;
        loader.SetActive(false);//购买失败之后，又需要把loader消失掉
        purchasing = false;
        SetControlAbility(true);
    }

    public void AlertDismissed(int alertTag, int buttonIndex, string string0, string string1)
    {
        // Button index 1 records that the player rated and saves at once. Index 0 records that no
        // more alerts are wanted, index 2 changes nothing, and any other index returns.
        switch (buttonIndex)
        {
            case 2:
                break;
            case 1:
                PlayerPrefs.SetInt("Rated", 1);
                PlayerPrefs.Save();
                break;
            case 0:
                PlayerPrefs.SetInt("NoAlert", 1);
                break;
            default:
                return;
        }
    }

    private void AlertShowRate()
    {
    }

    public void LevelsScreenButton(int levelNumber)
    {
        // Ignored while control is off, which also drops taps made during transitions.
        if (!canControl)
        {
            return;
        }

        // Sets the chosen level and hides the levels screen into ShowLevel. It also arms the
        // in-level pause and counts an entry toward the rating prompt.
        level = levelNumber;
        SetControlAbility(false);
        HideLevelsScreen(true);
        //展开暂停
        isOpenHomepause = true;
        ExitApp.current.IsOpenExitGame = false;
        ExitApp.current.IsClickEscapsHomepause = true;
        PlayerPrefs.SetInt("Comment", PlayerPrefs.GetInt("Comment") + 1);
    }

    public void levelsScreenVideoButton()
    {
        Logger.LogError("点击观看视频了");
        // Requests a video ad through UnityHelper.
        UnityHelper.Unity_GetVideoAD();
    }

    public void ButtonAudio(bool flag)
    {
        // flag true means audio on. Only the soundtrack's volume changes, to 0 or 1; effects on
        // as1 are skipped through isMute when they are played.
        _isMute = !flag;
        as2.volume = _isMute?0:1;
        // Stores 1 for on and 2 for off, the values Awake reads back. Save is not called here.
        if (flag)
        {
            PlayerPrefs.SetInt("AudioIsClose", 1);
        }
        else
        {
            PlayerPrefs.SetInt("AudioIsClose", 2);
        }
        Logger.LogError("Audio: " + flag);
    }

    public void ButtonMoreGames()
    {
        // Marks that an outside page is being opened, then opens it in the browser.
        notReturnToHomeScreen = true;
        Application.OpenURL("https://moregames.example/developer");
        Logger.LogError("More Games");
    }

    public void ButtonFacebook()
    {
       
        // Same pattern as ButtonMoreGames, for the social page.
        notReturnToHomeScreen = true;
        Application.OpenURL("https://social.example/studio");
        Logger.LogError("Facebook");
    }

    public void ButtonUnlock()
    {
        // Does nothing while a purchase is running or once everything is unlocked. Otherwise it
        // plays the press animation and starts billing for the product id.
        if (purchasing)
        {
            return;
        }

        if (levelsUnlocked)
        {
            return;
        }

        buttonUnlockAnimator.SetTrigger("Press");
        UnityHelper.Unity_Billing("YOUR_IAP_PRODUCT_ID");
    }

    public void ButtonBack()
    {
        // Works only with control on and no purchase in progress.
        if (!canControl || purchasing)
        {
            return;
        }

        // Starts the Out of whichever screen is showing, whose end calls ShowHome, then restores
        // prevStage, for example Home when settings were opened from the home screen.
        SetControlAbility(false);
        if (stage == Stages.Settings)
        {
            HideSettings();
        }

        if (stage == Stages.LevelsScreen)
        {
            HideLevelsScreen(false);
        }
        stage = prevStage;
    }

    public void ButtonHome()
    {
        // Only acts during a level. It closes the pause state, stops the pegs and balls as a loss
        // does, and hides the balls and the bar with their Hide triggers. It then plays the
        // level's Out with the counter added, now ending in ShowHome.
        if (stage == Stages.Level)
        {
            if ((level == 10) && !shaked && (shakeYourPhoneAnimator != null))
            {
                shakeYourPhoneAnimator.SetTrigger("Hide");
                shaked = true;
            }

            ///这个的功能是，进入游戏界面会展开返回界面
            isOpenHomepause = false;
            ExitApp.current.IsOpenExitGame = true;
            ExitApp.current.IsClickEscapsHomepause = false;
            SetControlAbility(false);
            foreach (PegBehaviour item in pegs)
            {
                item.Terminate();
            }

            foreach (GameObject item in playerBalls)
            {
                item.GetComponentInChildren<CircleCollider2D>().enabled = false;
                item.GetComponentInChildren<Rigidbody2D>().isKinematic = true;
                item.GetComponent<BallBehaviour>().trBallTop.GetComponent<CircleCollider2D>().enabled = false;
                item.GetComponent<Animator>().enabled = true;
            }
            barAnimator.transform.position = new Vector3(0f, barAnimator.GetComponent<Shadow>().body.transform.position.y, 0f);
            barAnimator.GetComponent<Shadow>().body.transform.localPosition = Vector3.zero;
            barAnimator.GetComponent<Shadow>().UpdateShadow();
            barAnimator.enabled = true;
            foreach (GameObject item in playerBalls)
            {
                item.GetComponent<Animator>().SetTrigger("Hide");
            }

            barAnimator.SetTrigger("Hide");

            SetControlAbility(false);

            madeWithLoveGroup.timeOut = teeterLogoGroup.timeOut = 0;
            // The In receiver, method and value are read back from the controller, so only the Out
            // callback changes.
            levelController.SetReceivers(levelController.receiverIn, this.gameObject).SetMethodNames(levelController.methodNameIn, "ShowHome").SetValues(levelController.valueIn, null).AddAnimationGroup(counterGroup)
                .StartTimer(AnimationType.Out);
        }
    }

    public void ButtonLevelsScreen()
    {
        // Starts the price request before the levels screen opens.
        UnityHelper.Unity_GetBillingOrder(); //启动后直接获取价格
        SetControlAbility(false);
        // Resets level to the saved one, so the levels screen highlights saved progress rather
        // than the last level played.
        level = PlayerPrefs.GetInt("SavedLevel");
        buttonLevelsScreenAnimator.SetTrigger("Press");
        buttonLevelsScreenAnimator.SetBool("Pressed", true);
        buttonPlayAnimator.SetBool("Pressed", false);
        buttonSettingsAnimator.SetBool("Pressed", false);
        // Keeps home's In callback and points its Out at ShowLevelsScreen, then hides home.
        homeController.SetReceivers(homeController.receiverIn, this.gameObject).SetMethodNames(homeController.methodNameIn, "ShowLevelsScreen").SetValues(homeController.valueIn, null);
        HideHome();
    }

    public void CallBackBullingOrde(string orderinfo)
    {
        // Nothing happens once levels are unlocked or when the unlock group holds no animation.
        if ((!levelsUnlocked) && buttonUnlockGroup.animations.Count != 0)
        {
            //更换python 脚本 传递 格式为string“带符号价格|字母简写”
            //ios 发布 格式为$0.99

            string[] result = orderinfo.Split('|');

            TextMesh textMesh = buttonUnlockGroup.animations[0].GetComponentInChildren<TextMesh>();
            string localizedPrice = purchaser.GetLocalizedPrice();
            textMesh.text = result[0];
        }
    }

    /// <summary>
    /// 主页点击开始key
    /// </summary>
    public void ButtonPlay()
    {
        // Plays from the current level. Home's Out gets an extra group and now ends in
        // ShowLevel(false). The pause hooks are armed for the level, and the entry counts toward
        // the rating prompt.
        SetControlAbility(false);
        buttonPlayAnimator.SetBool("Pressed", true);
        buttonSettingsAnimator.SetBool("Pressed", false);
        buttonLevelsScreenAnimator.SetBool("Pressed", false);

        homeController.AddAnimationGroup(new AnimationGroup(0f, 0.8f));
        homeController.SetReceivers(homeController.receiverIn, this.gameObject).SetMethodNames(homeController.methodNameIn, "ShowLevel").SetValues(homeController.valueIn, false);

        PlayerPrefs.SetInt("Comment", PlayerPrefs.GetInt("Comment") + 1);
        HideHome();
        //展开暂停
        isOpenHomepause = true;
        ExitApp.current.IsOpenExitGame = false;
        ExitApp.current.IsClickEscapsHomepause = true;
    }

    #region 结束面板

    /// <summary>
    /// 游戏结束进入
    /// </summary>
    private void SetIsOpenGameOverPanel()
    {
        // Shows the home button and the game-over text, with progress as a share of 120 levels
        // rounded to two places: level 30 gives 25% and level 7 gives 5.83%. Time is frozen with a
        // time scale of 0 while the panel is up.
        buttonHomeGroup.Show();
        float progress = (float)System.Math.Round(level / 120.0 * 100, 2);
        Logger.LogError("多少进度：" + level / (120.0) * 100 + " , 关卡：" + level);
        prefGameOverText.text = EntitiesManager.GetLocalizedText("GameOver.message", EntitiesManager.WordCase.None) + progress + "%";
        isOpenHomepause = false;
        ExitApp.current.IsClickEscapsHomepause = false;

        //关闭暂停  
        IsOpenPause(0f);
        prefGameOverObj.SetActive(true);
    }

    //--------------------------------------------新版本游戏结束面板 3.8.1新加的

    private IEnumerator OpenGameOverPanelCompleted(float delay)
    {
        // WaitForSeconds uses scaled time, so this delay passes only while time is running.
        yield return new WaitForSeconds(delay);
        SetIsOpenGameOverPanelCompleted();
    }

    private void SetIsOpenGameOverPanelCompleted()
    {
        // Same steps as the game-over panel, but with the completion text and no progress figure.
        buttonHomeGroup.Show();
        preGameOvePanelCompletedText.text = EntitiesManager.GetLocalizedText("completed", EntitiesManager.WordCase.None);
        isOpenHomepause = false;
        ExitApp.current.IsClickEscapsHomepause = false;
        //关闭暂停  
        IsOpenPause(0f);
        preGameOvePanelCompleted.SetActive(true);
    }

    #endregion

    /// <summary>
    /// 游戏结束是执行的这个方法
    /// </summary>
    private void SetIsOpenShowComment()
    {
        // Shows the rating request instead of the game-over panel once 15 or more entries have
        // been counted (ButtonPlay, LevelsScreenButton, ReplayGameOverPlay) and no comment button
        // has ever been pressed. Otherwise it shows the normal game-over panel.
        Logger.LogError("进入到几次了:" + PlayerPrefs.GetInt("Comment") + " , clickComment:" + PlayerPrefs.GetInt("clickComment"));
        if (PlayerPrefs.GetInt("Comment") >= 15 && PlayerPrefs.GetInt("clickComment") == 0)
        {
            buttonHomeGroup.Show();
            isOpenHomepause = false;
            ExitApp.current.IsClickEscapsHomepause = false;
            //关闭暂停  
            IsOpenPause(0f);
            prefGameCommentPanel.SetActive(true);
        }
        else
        {
            //游戏结束面板
            SetIsOpenGameOverPanel();
        }
    }

    /// <summary>
    /// 感谢评论
    /// </summary>
    public void ButtonThanksCommment()
    {
        // Each comment button stores clickComment 1, so the rating request never comes back. It
        // then unfreezes time and moves on to the game-over panel, which freezes it again.
        Logger.LogError("跳转到评论界面了");
        Application.OpenURL("https://store.example/ratings?app=teeter");
        IsOpenPause(1f);
        PlayerPrefs.SetInt("clickComment", 1);
        prefGameCommentPanel.SetActive(false);
        SetIsOpenGameOverPanel();
    }

    /// <summary>
    /// 稍后继续
    /// </summary>
    public void ButtonLaterOnComment()
    {
        // Same sequence as the other comment buttons: the request is closed for good, and the
        // game-over panel follows.
        Logger.LogError("点击稍后继续了");
        IsOpenPause(1f);
        PlayerPrefs.SetInt("clickComment", 1);
        prefGameCommentPanel.SetActive(false);
        SetIsOpenGameOverPanel();
    }

    public void ButtonNoComment()
    {
        // Same sequence again, without opening any page.
        Logger.LogError("点击取消评论了");
        IsOpenPause(1f);
        PlayerPrefs.SetInt("clickComment", 1);
        prefGameCommentPanel.SetActive(false);
        SetIsOpenGameOverPanel();
    }

    /// <summary>
    /// 开启暂停
    /// </summary>
    private void IsOpenPause(float pause)
    {
        // 1表示正常0表示暂停
        Time.timeScale = pause;
    }

    /// <summary>
    /// 游戏过程中提示点击了手机界的Home键
    /// </summary>
    public void GameHomePause()
    {
        // Opens the pause panel only while isOpenHomepause is set. Time stays stopped until
        // CloseGameHomePause sets the time scale back to 1.
        Logger.LogError("开始Home 暂停了" + isOpenHomepause);
        //游戏开始了
        if (isOpenHomepause)
        {
            buttonHomeGroup.Show();

            prefButtonHomePause.SetActive(true);
            //关闭暂停  
            IsOpenPause(0f);
                 
        }
    }

    /// <summary>
    /// 关闭游戏暂停
    /// </summary>
    public void CloseGameHomePause()
    {
        // Hides the panel and resumes at normal speed. isOpenHomepause is left set, so the next
        // home press can pause again.
        prefButtonHomePause.SetActive(false);
        IsOpenPause(1f);
    }

    /// <summary>
    /// 游戏过程中提示点击了手机界的返回键
    /// </summary>
    public void SetHomePause()
    {
        // Back-key pause. Unlike GameHomePause, it opens without checking isOpenHomepause, and it
        // clears that flag and the ExitApp flag so GameHomePause stays closed meanwhile.
        Logger.LogError("进入点击返回键暂停了");
        buttonHomeGroup.Show();
        isOpenHomepause = false;
        ExitApp.current.IsClickEscapsHomepause = false;
        prefButtonEscapsHomePause.SetActive(true);
        //关闭暂停  
        IsOpenPause(0f);
    }

    /// <summary>
    /// 点击关闭返回键获取焦点
    /// </summary>
    public void CloseHomeEscapsPause()
    {
        // Re-arms both pause flags and resumes time, undoing SetHomePause.
        isOpenHomepause = true;
        ExitApp.current.IsClickEscapsHomepause = true;

        prefButtonEscapsHomePause.SetActive(false);
        IsOpenPause(1f);
    }

    #endregion

    #region  发布ios使用暂时弃用

    public void ButtonRestoreIAP()
    {
        // Skipped in debug mode, where the purchaser component was never added.
        if (debugMode)
        {
            return;
        }

        notReturnToHomeScreen = true;
        purchaser.RestorePurchases();
    }

    /// <summary>
    /// 创建者账号，进入到主页中的facebook，然后将他替换成评分
    /// </summary>
    public void ButtonRate()
    {
        // Opens the publisher page in the browser.
        Logger.LogError("facebook PublisherPage");
        Application.OpenURL("https://social.example/publisher");
    }

    public void ButtonGamecenter()
    {
        // Skipped in debug mode; otherwise shows the achievements UI through UnityHelper.
        if (debugMode)
        {
            return;
        }

        notReturnToHomeScreen = true;
        UnityHelper.Unity_ShowAchievement();
    }

    /// <summary>
    /// 排到榜点击没有写到方法中
    /// </summary>
    public void ButtonLeaderBoard()
    {
    }

    #endregion

    #region  基础方法

    public void ButtonSettings()
    {
        // Points home's Out at ShowSettings while keeping its In callback, then hides home.
        SetControlAbility(false);
        buttonSettingsAnimator.SetTrigger("Press");
        buttonSettingsAnimator.SetBool("Pressed", true);
        buttonPlayAnimator.SetBool("Pressed", false);
        buttonLevelsScreenAnimator.SetBool("Pressed", false);
        homeController.SetReceivers(homeController.receiverIn, this.gameObject).SetMethodNames(homeController.methodNameIn, "ShowSettings").SetValues(homeController.valueIn, null);
        HideHome();
    }

    public void ButtonShare()
    {
        notReturnToHomeScreen = true;
        // The shared text is the localized label, a hyphen and the level index, for example
        // "<label>-12".
        string sharestr = EntitiesManager.GetLocalizedText("Clearance.Level", EntitiesManager.WordCase.None) + "-" + level;
        Logger.LogError("Share" + sharestr);
        UnityHelper.Unity_ShareCircle(sharestr);
    }

    #endregion

    #region  购买插屏

    public void ButtonWatch()
    {
        // Skipped in debug mode, where adManager was never added.
        if (debugMode)
        {
            return;
        }

        // Stores the current mute state in isMuted, mutes the soundtrack and shows the
        // incentivized ad.
        notReturnToHomeScreen = true;
        isAds = true;
        isMuted = isMute;
        ButtonAudio(false);
        adManager.ShowIncentivizedAd();
    }

    public void ButtonRemove()
    {
        // Skipped in debug mode; otherwise starts the product purchase through purchaser.
        if (debugMode)
        {
            return;
        }

        notReturnToHomeScreen = true;
        purchaser.BuyProduct();
    }

    #endregion

    #region  基础方法

    public void ButtonSkip()
    {
        // Goes through NextLevel, so it only works during play with control on.
        NextLevel();
    }

    private IEnumerator Delayer(float delay, HexHoleBehaviour hexHole)
    {
        // Half a second after a ball enters a hex hole, the hole's mask is switched off and the
        // loss sequence begins.
        yield return new WaitForSeconds(delay);
        hexHole.srMask.enabled = false;
        ShowGameOver(false);
    }

    private void LastLevelCompleted()
    {
        // Out callback scheduled by OpenNextLevel when the last level is won. It saves the final
        // level, tears the level down as ButtonHome does, and plays the level's Out with the
        // counter, ending in ShowLevelsScreen.
        PlayerPrefs.SetInt("SavedLevel", level);
        PlayerPrefs.Save();
        SetControlAbility(false);
        foreach (PegBehaviour item in pegs)
        {
            item.Terminate();
        }

        foreach (GameObject item in playerBalls)
        {
            item.GetComponentInChildren<CircleCollider2D>().enabled = false;
            item.GetComponentInChildren<Rigidbody2D>().isKinematic = true;
            item.GetComponent<BallBehaviour>().trBallTop.GetComponent<CircleCollider2D>().enabled = false;
            item.GetComponent<Animator>().enabled = true;
        }
        barAnimator.transform.position = new Vector3(0f, platform.transform.position.y, 0f);
        platform.transform.localPosition = Vector3.zero;
        barAnimator.GetComponent<Shadow>().UpdateShadow();
        barAnimator.enabled = true;
        foreach (GameObject item in playerBalls)
        {
            item.GetComponent<Animator>().SetTrigger("Hide");
        }

        barAnimator.SetTrigger("Hide");
        SetControlAbility(false);
        counterGroup.timeOut = 0f;

        madeWithLoveGroup.timeOut = teeterLogoGroup.timeOut = 0f;
        levelController.SetReceivers(levelController.receiverIn, this.gameObject).SetMethodNames(levelController.methodNameIn, "ShowLevelsScreen").SetValues(levelController.valueIn, null).AddAnimationGroup(counterGroup)
            .StartTimer(AnimationType.Out);
    }

    /// <summary>
    /// 有死亡判断
    /// 小球已经掉落到六边形了
    /// </summary>
    public void BallInHexHole(HexHoleBehaviour hexHole, GameObject ball)
    {
        // Stops input at once so the bar freezes, then lets Delayer run the loss after 0.5 s.
        SetControlAbility(false);
        tapSide = TapSides.Null;
        platform.MoveEnd();
        StartCoroutine(this.Delayer(0.5f, hexHole));
    }

    /// <summary>
    ///小球已经掉落到异形黑洞的界面【新版本死亡机制】
    ///小球已经掉入到绿洞了，判断到底是通关了，还是死亡了
    /// </summary>
    public void BallInHomeHole(HomeHoleBehaviour hole)
    {
     
        // At level index 120, reaching a home hole opens the completed panel after half a second
        // instead of advancing.
        if (level == 120)
        {
            StartCoroutine(OpenGameOverPanelCompleted(0.5f));
        }
        else
        {
            // Below that, every player ball must already be in a hole, so only the ball that
            // completes the set triggers sparks and NextLevel.
            foreach (GameObject ball in playerBalls)
            {
                if (!ball.GetComponent<BallBehaviour>().inHole)
                {
                    return;
                }
            }

            hole.GetComponent<Animator>().SetTrigger("Sparks");
            NextLevel();
        }
    }

    public void WatchVidoUnLockNextLevel()
    {
        // Advances level and its save through OpenNextLevel, then reopens the levels screen.
        OpenNextLevel();
        ShowLevelsScreen();
    }

    public void NextLevel()
    {
        // Acts only during play with control on, and control is cleared right away, so calls from
        // several holes in a row advance only once.
        if (stage != Stages.Level)
        {
            return;
        }

        if (!canControl)
        {
            return;
        }

        SetControlAbility(false);
        tapSide = TapSides.Null;
        platform.MoveEnd();
        // Player balls lose their shadows and their colliders become triggers, so they stop
        // resting on anything while the level leaves.
        foreach (GameObject ball in playerBalls)
        {
            ball.GetComponent<BallShadow>().DeactivateShadow();
            ball.GetComponent<BallBehaviour>().body.GetComponent<CircleCollider2D>().isTrigger = true;
            ball.GetComponent<BallBehaviour>().trBallTop.GetComponent<CircleCollider2D>().isTrigger = true;
        }

        counterAnimator.SetTrigger("Change");
        // The extra group's second value is levelController.overTimeOut + 0.5, and the level's Out
        // now ends in ShowLevel(true).
        AnimationGroup counterSpinGroup = new AnimationGroup(0f, levelController.overTimeOut + 0.5f);
        levelController.SetReceivers(levelController.receiverIn, this.gameObject).SetMethodNames(levelController.methodNameIn, "ShowLevel").SetValues(levelController.valueIn, true).AddAnimationGroup(counterSpinGroup);
        delayGroup.timeIn = 0f;
        
        delayGroup.timeOut =  0.5f;
        
        // delayController calls HideLevel when its Out ends, which is what starts the level's Out.
        delayController.AddAnimationGroup(delayGroup).SetReceivers(null, this.gameObject).SetMethodNames(null, "HideLevel").SetValues(null, null)
            .StartTimer(AnimationType.Out);
        // Runs last, so that past the last level its LastLevelCompleted callback replaces HideLevel.
        OpenNextLevel();
    }

    private void OpenNextLevel()
    {
        // Plays the win sound and hides the level-10 prompt.
        as1.clip = levelCompleteAudio;
        if (!isMute)
        {
            as1.Play();
        }

        if ((level == 10) && !shaked && (shakeYourPhoneAnimator != null))
        {
            shakeYourPhoneAnimator.SetTrigger("Hide");
            shaked = true;
        }

        // Level 0 feeds neither the achievements nor the leaderboard; every later win adds one to
        // LevelAchievement.
        if (level >= 1)
        {
            Logger.LogError("成功通过关卡:" + level);
            PlayerPrefs.SetInt("LevelAchievement", PlayerPrefs.GetInt("LevelAchievement") + 1);
            CommitLevelAchievement();
            CommitLeaderBoard();
        }

        level++;
        Invoke("AlertShowRate", 1.5f);
        // SavedLevel only rises, so replaying an earlier level leaves further progress intact.
        if (level > PlayerPrefs.GetInt("SavedLevel"))
        {
            PlayerPrefs.SetInt("SavedLevel", level);
            PlayerPrefs.Save();
        }
        // Past the last level, it steps back and schedules LastLevelCompleted. With 10 levels,
        // winning index 9 makes level 10, which is not below the count, so level returns to 9.
        if (level >= levels.levels.Count)
        {
            level--;
            delayGroup.timeIn = 0f;
            delayGroup.timeOut = 0.5f;
            delayController.AddAnimationGroup(delayGroup).SetReceivers(null, this.gameObject).SetMethodNames(null, "LastLevelCompleted").SetValues(null, null)
                .StartTimer(AnimationType.Out);
            return;
        }
    }

    #endregion

    #region  集合数据方法

    private void CommitLevelAchievement()
    {
        // Sends the stored LevelAchievement total as a string to four incremental achievements,
        // and unlocks the first-level achievement only when the total is exactly 1.
        string levelAchievement = PlayerPrefs.GetInt("LevelAchievement").ToString();
        if (int.Parse(levelAchievement) == 1)
        {
            UnityHelper.Unity_UnLockAchievement("achievement_superb");
        }

        UnityHelper.Unity_IncrementAchievement("achievement_skillful", levelAchievement);
        UnityHelper.Unity_IncrementAchievement("achievement_unparallel", levelAchievement);
        UnityHelper.Unity_IncrementAchievement("achievement_superior", levelAchievement);
        UnityHelper.Unity_IncrementAchievement("achievement_master", levelAchievement);
    }

    //摇晃数值的集合
    private void CommitTeeterPhoneAchievement()
    {
        // Same pattern for the shake total: the first shake unlocks one achievement, and every
        // shake sends the running total to five incremental ones.
        string teeterPhoneAchievement = PlayerPrefs.GetInt("TeeterPhoneAchievement").ToString();
        if (int.Parse(teeterPhoneAchievement) == 1)
        {
            UnityHelper.Unity_UnLockAchievement("achievement_new_try");
        }

        UnityHelper.Unity_IncrementAchievement("achievement_cycle", teeterPhoneAchievement);
        UnityHelper.Unity_IncrementAchievement("achievement_shaking_expert", teeterPhoneAchievement);
        UnityHelper.Unity_IncrementAchievement("achievement_shaking_elite", teeterPhoneAchievement);
        UnityHelper.Unity_IncrementAchievement("achievement_shaking_master", teeterPhoneAchievement);
        UnityHelper.Unity_IncrementAchievement("achievement_shaking_god", teeterPhoneAchievement);
    }

    public void ShowLeaderboards()
    {
        // Opens the "leaderboard_level" board through UnityHelper.
        UnityHelper.Unity_ShowLeaderboards("leaderboard_level");
    }

    private void CommitLeaderBoard()
    {
        // Submits the same LevelAchievement total as the leaderboard score.
        string levelAchievement = PlayerPrefs.GetInt("LevelAchievement").ToString();
        UnityHelper.Unity_ShowLeaderboardsScore("leaderboard_level", levelAchievement);
    }

    #endregion
}
