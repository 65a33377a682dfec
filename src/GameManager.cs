/*
 * Runs one scene of the game as a state machine over Menu, Game, Advert and EndGame, with SetState
 * switching UI panels and input and FixedUpdate doing the per-state work. During Game it recycles
 * planks and trunks that drop out of view, raises difficulty as the player passes height marks,
 * spawns wings, moves the camera anchor and detects a fall that leads to a revive or to the end
 * screen. Lasting counters live in SaveGameManager.prefsData and the PlayerPrefs key "RoundCount",
 * and playedCount and roundCount together decide whether a round is a tutorial. Awake needs
 * prefsData already loaded, Start builds the first round, and Restart rebuilds a round in place by
 * calling Start again, while ReloadScene and Home reload "Main" instead.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using NaughtyAttributes;
using System;
using FeatureBuster.LiveTune;
using ScriptableVariables;

public class GameManager : MonoBehaviour
{
    //This class handles all of the game behaviours, and is designed to be referenced from other classes.

    //singleton pattern 
    public static GameManager Instance = null;
    /// <summary>
    /// Reads and writes go straight to SaveGameManager.prefsData, so this needs that object loaded,
    /// which Awake checks before anything else runs.
    /// </summary>
    public int highScore
    {
        get { return SaveGameManager.prefsData.highScore; }
        private set { SaveGameManager.prefsData.highScore = value; }
    }
    /// <summary>
    /// Zero means no round has been finished yet; together with roundCount it decides whether the
    /// tutorial runs.
    /// </summary>
    public int playedCount
    {
        get { return SaveGameManager.prefsData.playedCount; }
        private set { SaveGameManager.prefsData.playedCount = value; }
    }

    /// <summary>
    /// InverseLerp clamps the level to 0..1 against MaxDifficulty before the curve is applied, e.g.
    /// level 3 with max 6 gives 0.5 and the result is difficultyCurve at 0.5; FixedUpdate feeds
    /// this into the camera scroll speed.
    /// </summary>
    public float NormalisedDifficulty
    {
        get
        {
            return difficultyCurve.Evaluate(Mathf.InverseLerp(0, MaxDifficulty.Value, difficultyLevel.Value));
        }
    }

    /// <summary>
    /// Built the same way from the plank level and plank maximum, and also evaluated through
    /// difficultyCurve.
    /// </summary>
    [HideInInspector]
    public float PlankNormalisedDifficulty
    {
        get
        {
            return difficultyCurve.Evaluate(Mathf.InverseLerp(0, plankMaxDifficulty.Value, plankDifficultyLevel.Value));
        }
    }

    /// <summary>
    /// Other classes can read this, but only this class changes it through the private setter or
    /// the canRevive field.
    /// </summary>
    public bool CanRevive { get { return canRevive; } private set { canRevive = value; } }

    /// <summary>
    /// Created lazily from the Resources prefab "SpinningAnimator" on first access and placed under
    /// the object named "Canvas (GUI)"; passing false to SetParent keeps the prefab's local layout,
    /// and a destroyed instance compares equal to null in Unity, so it is created again.
    /// </summary>
    public GameObject Spinning
    {
        get
        {
            if (_spinning == null)
            {
                _spinning = Instantiate(Resources.Load("SpinningAnimator")) as GameObject;
                _spinning.transform.SetParent(GameObject.Find("Canvas (GUI)").transform, false);
            }
            return _spinning;
        }
    }
    /// <summary>
    /// Lazily created the same way as Spinning, from the Resources prefab "googlePop".
    /// </summary>
    public GameObject GooglePop
    {
        get
        {
            if (_googlePop == null)
            {
                _googlePop = Instantiate(Resources.Load("googlePop")) as GameObject;
                _googlePop.transform.SetParent(GameObject.Find("Canvas (GUI)").transform, false);
            }
            return _googlePop;
        }
    }

    /// <summary>
    /// The stored int is inverted: 0 means true and any other value false, and the setter writes 0
    /// for true and 1 for false.
    /// </summary>
    public bool IsComment
    {
        get
        {
            return SaveGameManager.prefsData.isComment == 0;
        }
        set
        {
            SaveGameManager.prefsData.isComment = value == true ? 0 : 1;
        }
    }
    /// <summary>
    /// Counts rounds started while IsComment holds; SetState(Menu) shows the rating popup once this
    /// reaches 10 and then sets it back to 0.
    /// </summary>
    public int GameCount
    {
        get
        {
            return SaveGameManager.prefsData.gameCount;
        }
        set
        {
            SaveGameManager.prefsData.gameCount = value;
        }
    }

    [Section("Game")]
    public GameState gameState;
    /// <summary>
    /// Added to by ShowPopUp and set to 0 at boot and on restart.
    /// </summary>
    public int currentScore;
    /// <summary>
    /// Mirrors the PlayerPrefs key "RoundCount"; 0 marks a tutorial round, and ReplayTutorial
    /// writes 0 to run the tutorial again.
    /// </summary>
    public int roundCount;

    [Section("Current Score")]
    public int furthestDistanceTravelled;
    public float playerHeight;
    /// <summary>
    /// Revives used in tutorial rounds; the analytics key uses the count up to 9 and "more" after
    /// that.
    /// </summary>
    int _tutorialRevive;
    /// <summary>
    /// Planks recycled this round; camera auto-scroll stays off until at least two have gone.
    /// </summary>
    public int deletedBlockCount;
    /// <summary>
    /// Height at which speed difficulty next steps up; it moves up by difficultyHeightStep each
    /// time it is passed.
    /// </summary>
    public int difficultHeightChange = 80;
    /// <summary>
    /// Height at which plank difficulty next steps up; entering Game resets it to 80.
    /// </summary>
    public int difficultyPlankChange = 80;
    /// <summary>
    /// Camera auto-scroll stays off while this is false; Start and Revive set it back to false.
    /// </summary>
    public bool firstPull;

    [Section("Audio")]
    public AudioMixerGroup mixer;
    public AudioClip sfxTargetHit;

    [Section("Speed Difficulty")]
    public FloatVariable difficultyLevel;
    public FloatVariable difficultyStep;
    public FloatVariable MaxDifficulty;
    public AnimationCurve difficultyCurve;
    public int difficultyHeightStep;

    [Section("Plank Difficulty")]
    public FloatVariable plankDifficultyLevel;
    public FloatVariable plankDifficultyStep;
    public FloatVariable plankMaxDifficulty;
    public int difficultyPlankStep;
    public int wingSpawnScore;
    public AnimationCurve plankDifficultyCurve;

    [Section("Camera")]
    public FloatVariable cameraFollowSpeed;
    /// <summary>
    /// FixedUpdate sets its range to 0..0 or 1..6 on every Game step, then reads it through
    /// Interpolate with NormalisedDifficulty.
    /// </summary>
    public MinMaxVariable cameraScrollSpeed;
    public GameObject camAnchor;
    const int CAMERA_Z_POSITION = -28;

    [Section("Player")]
    public Woodpecker player;

    [Section("GUI")]
    public GameObject bestHeightGraphic;
    /// <summary>
    /// Analytics keys already sent, so each tutorial score key is reported once per instance of
    /// this component.
    /// </summary>
    List<string> tutorialAnalyticsScore = new List<string>();
    public HeightProgressLine progressLine;
    public GUIMainMenu guiMainMenu;
    public GUISettings guiSettings;
    public GUIGameInfo guiGameInfo;
    public GUIEndSplash guiEndSplash;
    public GUIPauseScreen guiPause;
    public GUILanguageSelect guiLanguage;
    public Tutorial guiTutorial;
    public Button debugButton;
    public Messages messagePopup;
    public PullbackGuide pullbackGuide;
    public Spin teleportEffect;
    public GameObject messages;


    [Section("Wings")]
    public GameObject wingObject;
    /// <summary>
    /// After the first wing mark of 500, wings come every 100 units: at 500, 600, 700 and so on.
    /// </summary>
    const int WING_SPAWN_INTERVAL = 100;
    /// <summary>
    /// Every spawned wing is kept here so Restart can destroy them all.
    /// </summary>
    public List<GameObject> wingList;

    public PlankCache plankManager;

    public GameObject MessagePop;
    public LocalisedText MessagePopTxt;
    public LocalisedStringData[] Message;

    [Section("Trunks")]
    public TrunkManager trunkManager;

    [Section("Options")]
    public bool isTapticEnabled;
    public bool isAudioMuted;
    public float countdownSpeed;

    [Section("Debug")]
    public GUIDebugMenu guiDebugMenu;
    public Text lblDifficulty;
    bool _debugEnabled;
    public bool showADTest;
    public GameObject fpsCounter;
    /// <summary>
    /// Outside debug mode a revive is offered at most once per round; Revive clears this after
    /// using it.
    /// </summary>
    bool canRevive;
    /// <summary>
    /// Makes the fall analytics event fire once per fall; Start and Revive clear it.
    /// </summary>
    bool isDropout = false;
    /// <summary>
    /// The revive countdown; it starts at guiEndSplash.TimeSpan and ticks down in EndGame, faster
    /// as countdownSpeed rises.
    /// </summary>
    [SerializeField] float endTimer;
    public bool isPaused;
    public GameObject btn_puse;
    public GameObject portalObj;
    public GameObject endEffect;
    GameObject _spinning;
    GameObject _googlePop;
    /// <summary>
    /// Static, so it survives scene reloads and CommentSet acts only once per app process.
    /// </summary>
    static bool isOpenApp = false;

    public GameObject shareCamera;
    public GameObject shareObj;

    [Section("Assets")]
    public AssetManager assetsManager;
    public TunableSettings liveTuneSettings;

    /// <summary>
    /// Camera targets worked out in FixedUpdate on each Game step.
    /// </summary>
    Vector3 goalPos;
    Vector3 smoothPos;

    /// <summary>
    /// If prefsData is null it loads the "Splash" scene and returns before Instance is set.
    /// Otherwise it registers the singleton and asks LiveTune for settings, which arrive later
    /// through OnLiveTuneSettingsReceived.
    /// </summary>
    protected void Awake()
    {
        if (SaveGameManager.prefsData == null)
        {
            SceneManager.LoadScene("Splash");
            return;
        }
        Instance = this;
        CommentSet();
        if (Yodo1SDKManager.PrivacyAgree)
        {
            // The flag is cleared as soon as it is read, so the first-entry event fires only once.
            Yodo1SDKManager.PrivacyAgree = false;
            Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.entermainscene_first, "1");
        }
        // GetInt returns 0 when the key is missing, so a fresh install starts with a tutorial
        // round.
        roundCount = PlayerPrefs.GetInt("RoundCount");
        LiveTuneClient.RequestSettings(OnLiveTuneSettingsReceived);
    }
    /// <summary>
    /// Callback for LiveTuneClient.RequestSettings; the JSON is parsed into a new TunableSettings
    /// that replaces the inspector value.
    /// </summary>
    void OnLiveTuneSettingsReceived(string _settings, bool _isBaseline, string _segmentName)
    {
        Debug.Log("settingsJson:" + _settings);
        Debug.Log("isBaseline:" + _isBaseline);
        Debug.Log("segmentName:" + _segmentName);

        liveTuneSettings = JsonUtility.FromJson<TunableSettings>(_settings);
        Debug.Log("Settings " + liveTuneSettings.Quality_Name);
    }

    /// <summary>
    /// On the first Awake of the process, while the rating prompt is still wanted, GameCount goes
    /// back to 0, so the count of 10 starts over each launch.
    /// </summary>
    void CommentSet()
    {
        if (IsComment && !isOpenApp)
        {
            Debug.Log("CommentSet + IsComment + !isOpenApp");
            GameCount = 0;
            isOpenApp = true;
        }
    }

    /// <summary>
    /// Restart calls this again to rebuild a round, so everything here runs per round. Boot
    /// settings reset scores and difficulty, plank IDs are assigned before any plank spawns, and
    /// SetState(Menu) runs before the planks, trunks and camera are placed.
    /// </summary>
    void Start()
    {
        AppPhoneSettings();

        //sets up settings for starting game
        InitialBootSettings();

        GeneratePlankIDs();
        SetState(GameState.Menu);

        plankManager.SpawnNewPlank(true);
        // Players past the tutorial start with three planks, while a tutorial round starts with
        // one.
        if (playedCount > 0 && roundCount > 0)
        {
            plankManager.SpawnNewPlank(true);
            plankManager.SpawnNewPlank(true);
        }
        trunkManager.SpawnTrunk();
        trunkManager.SpawnTrunk();

        //initial camera setup
        camAnchor.transform.position = new Vector3(0, 0, -0.1f);

        firstPull = false;
        // Uses activePlanks[0], so at least one plank must have been spawned above.
        if (plankManager.activePlanks[0].GetComponent<GraffitiWall>() != null)
            plankManager.activePlanks[0].GetComponent<GraffitiWall>().SetGraffitiWall();
        CanRevive = true;
        isDropout = false;
        guiSettings.Init();

        // Release builds hide the FPS counter and the debug button; debug builds leave them as
        // they are.
        if (Debug.isDebugBuild)
        { }
        else
        {
            fpsCounter.SetActive(false);
            debugButton.gameObject.SetActive(false);
        }
        // Entering the scene may show an ad unless ad removal was bought: the KT ad when
        // isShowMainKtAd holds and m_KtNotice is set, otherwise an interstitial if both of its
        // flags allow it.
        if (!Yodo1SDKManager.Instance.isBoughtRemoveAD())
        {
            if (Yodo1SDKManager.Instance.isShowMainKtAd())
            {
                if (Yodo1SDKManager.Instance.m_KtNotice)
                    Yodo1SDKManager.Instance.ShowKTAd("mainad");
            }
            else
            {
                if (Yodo1SDKManager.Instance.isShowMainAD()&&Yodo1SDKManager.Instance.m_InterstitialAd)
                {                   
                    Yodo1SDKManager.Instance.ShowAD();
                }
            }
        }

        shareObj.SetActive(false);
    }


    void FixedUpdate()
    {
        switch (gameState)
        {
            case GameState.Menu:
                {
                    break;
                }
            case GameState.Game:
                {
                    // The loop runs backward because Remove shrinks the list, and each removal
                    // spawns a new plank so the count stays the same. A plank goes once its top
                    // edge is 25 units below the camera: a plank at y 10 with height 4 has its top
                    // at 12 and is removed once the camera reaches y 37.
                    for (int i = plankManager.activePlanks.Count - 1; i >= 0; i--)
                    {
                        if (plankManager.activePlanks[i].transform.position.y + plankManager.activePlanks[i].dimensions.y / 2 <= Camera.main.transform.position.y - 25f)
                        {
                            Destroy(plankManager.activePlanks[i].gameObject);
                            deletedBlockCount += 1;
                            plankManager.activePlanks.Remove(plankManager.activePlanks[i]);
                            plankManager.SpawnNewPlank(true);
                        }
                    }
                    // Trunks are measured against camAnchor, not Camera.main, and are deactivated
                    // rather than destroyed or removed from activeTrunks.
                    for (int i = trunkManager.activeTrunks.Count - 1; i >= 0; i--)
                    {
                        if (trunkManager.activeTrunks[i].transform.position.y + trunkManager.activeTrunks[i].dimensions.y / 2 <= camAnchor.transform.position.y - 25f)
                        {
                            trunkManager.activeTrunks[i].gameObject.SetActive(false);
                            trunkManager.SpawnTrunk();
                        }
                    }

                    // Auto-scroll stays at zero until two planks have been recycled and the first
                    // pull is done, and also while the player is teleporting.
                    if (deletedBlockCount < 2 || player.Teleporting || !firstPull)
                    {
                        cameraScrollSpeed.SetValue(0, 0);
                    }
                    else
                    {
                        cameraScrollSpeed.SetValue(1, 6);
                    }


                    playerHeight = player.transform.position.y;
                    // The cast truncates, so a height of 45.8 counts as 45, and Max keeps the best
                    // value reached so far.
                    furthestDistanceTravelled = (int)Mathf.Max(furthestDistanceTravelled, playerHeight);

                    // Passing each mark raises its difficulty by a step, up to the max, and moves the
                    // mark on; passing the wing mark spawns wings above the player.
                    if (furthestDistanceTravelled > difficultHeightChange)
                    {
                        // Each fixed step raises the level by one step at most, and Min stops it
                        // at the maximum. For example, with level 1, step 0.5 and height step 40,
                        // passing 80 gives level 1.5 and a new mark of 120.
                        difficultyLevel.Value = Mathf.Min(difficultyLevel.Value + difficultyStep.Value, MaxDifficulty.Value);
                        difficultHeightChange += difficultyHeightStep;
                    }
                    if (furthestDistanceTravelled > difficultyPlankChange)
                    {
                        plankDifficultyLevel.Value = Mathf.Min(plankDifficultyLevel.Value + plankDifficultyStep.Value, plankMaxDifficulty.Value);
                        difficultyPlankChange += difficultyPlankStep;
                    }
                    // The first mark is 500, set in InitialBootSettings.
                    if (furthestDistanceTravelled > wingSpawnScore)
                    {
                        SpawnWings();
                        wingSpawnScore += WING_SPAWN_INTERVAL;
                    }

                    // Tutorial score analytics are sent only when beating the high score, on the
                    // first play ever, or in a tutorial round.
                    if (furthestDistanceTravelled > highScore || playedCount == 0 || (roundCount == 0))
                    {
                        string analyticsKey = StaticString.TutorialAverageTravelledScore(furthestDistanceTravelled, StaticString.NewTutorialAnalyticsKey.tutoriallevel_score);
                        if (!tutorialAnalyticsScore.Contains(analyticsKey))
                        {
                            Yodo1SDKManager.Instance.AnalyticsData(analyticsKey, "1");
                            tutorialAnalyticsScore.Add(analyticsKey);
                        }
                    }


                    // The player counts as fallen 15 units below the camera; this branch runs
                    // again on every fixed step while that stays true.
                    if (player.transform.position.y < Camera.main.transform.position.y - 15)
                    {
                        // Sends drop_out if the player could still attach and click_board_fail if
                        // not, only once per fall.
                        if (isDropout == false)
                        {
                            isDropout = true;
                            if (player.CanAttach)
                                Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.drop_out, "1");
                            else
                                Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_board_fail, "1");
                        }

                        // The new high score is stored in prefsData here and written to disk later
                        // by SaveGameState.
                        if (furthestDistanceTravelled > highScore)
                        {
                            highScore = furthestDistanceTravelled;
                        }
                        // A fall from a plank marked with TutTargets brings an automatic free
                        // revive instead of the end screen.
                        if (player.previousAttachedPlank != null && player.previousAttachedPlank.GetComponent<Plank>().TutTargets)
                        {
                            CanRevive = true;
                            if (player.CanAttach)
                                Yodo1SDKManager.Instance.AnalyticsData(StaticString.NewTutorialAnalyticsKey.tutoriallevel_failfall, "1");

                            Revive();
                        }
                        else
                        {
                            // endEffect stays active during EndGame's one-second wait, so the
                            // coroutine is not started again on each step of that wait.
                            if (endEffect.activeSelf == false) StartCoroutine(EndGame());
                        }

                        // At 25 units below the camera the rigidbody becomes kinematic, so the
                        // player stops falling.
                        if (player.transform.position.y < Camera.main.transform.position.y - 25)
                        {
                            player.GetComponent<Rigidbody>().isKinematic = true;
                        }
                    }

					
                    //Simple camera follow
                    goalPos = player.transform.position;
                    // By default the camera follows the player's x only, keeping the anchor's own
                    // height, and the line below then scrolls it up at the interpolated speed.
                    goalPos.y = camAnchor.transform.position.y;
                    goalPos.z = 0;
                    //Scrolls Camera up  if below player
                    camAnchor.transform.position += Vector3.up * cameraScrollSpeed.Interpolate(NormalisedDifficulty) * Time.deltaTime;

                    // Once the player is above the camera, the goal takes the player's height too,
                    // so the camera chases upward.
                    if (player.transform.position.y > Camera.main.transform.position.y)
                    {
                        goalPos = player.transform.position;
                        goalPos.z = 0;
                    }

                    //Smooth out camera on teleport do..
                    if (player.Boosting)
                    {
                        // While boosting, the camera snaps to the goal with no smoothing.
                        camAnchor.transform.position = goalPos;
                    }
                    else
                    {
                        //reset to regular follow
                        smoothPos = Vector3.Lerp(camAnchor.transform.position, goalPos, cameraFollowSpeed.Value * Time.unscaledDeltaTime);
                        // The step uses unscaledDeltaTime, so time scale has no effect on it; with
                        // follow speed 2.5 and a step of 0.02 s the camera closes 5% of the gap
                        // each step.
                        camAnchor.transform.position = smoothPos;
                    }
                    break;
                }
            case GameState.Advert:
                {
                    break;
                }
            case GameState.EndGame:
                {
                    //countdown to end

                    //The time the player has left to revive
                    if (canRevive)
                    {
                        endTimer -= (1 * Time.deltaTime * countdownSpeed);
                        guiEndSplash.timerImage.fillAmount -= (0.2f * Time.deltaTime * countdownSpeed);
                        guiEndSplash.countDownTimer = endTimer;
                    }

                    //If ad timer ends show buttons.
                    if (endTimer <= 0)
                    {
                        guiEndSplash.ShowButtons();
                        guiEndSplash.HideButtons();
                    }
                    break;
                }
        }
        // The score label is refreshed on every fixed step in every state.
        guiGameInfo.lblCurrentScore.text = furthestDistanceTravelled.ToString("F0");
    }

    public void SetState(GameState _newState)
    {
        // Blur is on only for EndGame here, though the Menu case can turn it back on for the
        // rating popup.
        Camera.main.GetComponent<PostprocessBlur>().enabled = (_newState == GameState.EndGame);
        switch (_newState)
        {
            case GameState.Menu:
                {
                    endEffect.SetActive(false);
                    assetsManager.LoadChoice();

                    pullbackGuide.enabled = false;
                    guiDebugMenu.gameObject.SetActive(false);
                    guiGameInfo.gameObject.SetActive(false);
                    guiMainMenu.gameObject.SetActive(true);
                    guiEndSplash.gameObject.SetActive(false);

                    player.AllowInput = false;
                    gameState = GameState.Menu;


                    // After 10 counted rounds the counter resets whether or not IsComment holds,
                    // and only then is the rating popup shown, with the play button hidden until
                    // it is dealt with.
                    if (GameCount >= 10)
                    {
                        GameCount = 0;
                        if (IsComment)
                        {
                            GooglePop.SetActive(true);
                            Camera.main.GetComponent<PostprocessBlur>().enabled = true;
                            guiMainMenu.btn_play.gameObject.SetActive(false);
                            Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.display_rate_banner, "1");
                        }


                    }
                    break;
                }
            case GameState.Game:
                {
                    if (plankManager.activePlanks[0].GetComponent<GraffitiWall>() != null)
                        plankManager.activePlanks[0].GetComponent<GraffitiWall>().SetGraffitiWall();

                    guiDebugMenu.gameObject.SetActive(false);
                    guiGameInfo.gameObject.SetActive(true);
                    guiMainMenu.gameObject.SetActive(false);
                    guiEndSplash.gameObject.SetActive(false);
                    messagePopup.gameObject.SetActive(false);
                    messages.SetActive(false);
                    pullbackGuide.enabled = true;

                    player.AllowInput = true;
                    // The revive countdown is reset for the new round.
                    endTimer = guiEndSplash.TimeSpan;
                    difficultyPlankChange = 80;

                    if (plankManager.activePlanks.Count > 0 && plankManager.activePlanks[0].GetComponentInChildren<Canvas>() != null)
                        plankManager.activePlanks[0].GetComponentInChildren<Canvas>().enabled = true;


                    // The rigidbody starts each round kinematic.
                    player.GetComponent<Rigidbody>().isKinematic = true;

                    // The best-height marker is placed at world y equal to the high score, since
                    // height and score use the same units, and shown only above 10.
                    if (highScore > 10)
                    {
                        bestHeightGraphic.transform.position = new Vector3(0, highScore, 0);
                        bestHeightGraphic.SetActive(true);
                    }
                    else
                    {
                        bestHeightGraphic.SetActive(false);
                    }

                    cameraFollowSpeed.Value = 2.5f;

                    // If either counter is 0 or below, this is a tutorial round: the tutorial
                    // coroutine starts unless its object is already active, and the marker and
                    // progress line are hidden.
                    if (playedCount <= 0 || (roundCount <= 0))
                    {
                        if (!guiTutorial.gameObject.activeSelf)
                        {
                            StartCoroutine(guiTutorial.DoTutorial());
                        }
                        bestHeightGraphic.SetActive(false);
                        progressLine.gameObject.SetActive(false);
                    }
                    else
                    {
                        progressLine.gameObject.SetActive(true);
                        guiTutorial.tutorialCount = 3;
                    }
                    gameState = GameState.Game;
                    player.enabled = true;
                    player.Attach(false);
                    break;
                }

            case GameState.Advert:
                {
                    // The Advert state turns off the player component and input and hides every
                    // panel.
                    player.enabled = false;
                    player.AllowInput = false;

                    guiDebugMenu.gameObject.SetActive(false);
                    guiGameInfo.gameObject.SetActive(false);
                    guiMainMenu.gameObject.SetActive(false);
                    guiEndSplash.gameObject.SetActive(false);
                    pullbackGuide.enabled = false;
                    gameState = GameState.Advert;
                    break;
                }
            case GameState.EndGame:
                {

                    //to fix net null ref exceptions..
                    if (gameState == _newState) { return; }

                    // The guard above makes repeated EndGame requests do nothing; no other state
                    // has such a guard.
                    print("End");


                    //reset time scale for use in next round 
                    Time.timeScale = 1f;

                    // endTimer and countdownSpeed start fresh for each end screen.
                    endTimer = guiEndSplash.TimeSpan;
                    countdownSpeed = 1;
                    player.AllowInput = false;
                    bestHeightGraphic.gameObject.SetActive(false);
                    guiEndSplash.ad = false;

                    guiGameInfo.gameObject.SetActive(false);
                    guiEndSplash.gameObject.SetActive(true);
                    Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.death_screen, "1");

                    pullbackGuide.enabled = false;
                    // Outside debug mode, a run under 50 never gets a revive.
                    if (furthestDistanceTravelled < 50 && !Yodo1SDKManager.Instance.IsDebugModel)
                    {
                        CanRevive = false;
                    }
                    // && binds tighter than ||, so this reads (no revive or under 50, outside
                    // debug) or video disabled or video not ready; in this branch the end screen
                    // offers home, restart and share with no revive.
                    if ((!canRevive || furthestDistanceTravelled < 50) && !Yodo1SDKManager.Instance.IsDebugModel || !Yodo1SDKManager.Instance.m_VideoPlay || !Yodo1U3dAdvert.VideoIsReady())
                    {
                        guiEndSplash.reviveButton.SetActive(false);
                        guiEndSplash.timerObj.SetActive(false);
                        guiEndSplash.homeButton.SetActive(true);
                        guiEndSplash.restartButton.SetActive(true);
                        guiEndSplash.shareButton.SetActive(true);

                        // An interstitial may follow, but only in this no-revive branch and only
                        // when every listed flag allows it.
                        if (Yodo1SDKManager.Instance.m_InterstitialAd && !Yodo1SDKManager.Instance.isBoughtRemoveAD() && Yodo1SDKManager.Instance.IsShowAD() && Yodo1SDKManager.Instance.IsTimes && !Yodo1SDKManager.Instance.IsPlayVideoInReview)
                        {                         
                            Yodo1SDKManager.Instance.ShowAD();
                        }
                    }
                    else
                    {
                        // The revive branch shows the revive button and timer and hides the other
                        // buttons until the countdown or a choice changes that.
                        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.show_revive, "1");
                        guiEndSplash.reviveButton.SetActive(true);
                        guiEndSplash.timerObj.SetActive(true);
                        guiEndSplash.homeButton.SetActive(false);
                        guiEndSplash.restartButton.SetActive(false);
                        guiEndSplash.shareButton.SetActive(false);
                    }

                    gameState = GameState.EndGame;
                    SaveGameState();
                    Yodo1SDKManager.Instance.AnalyticsData(StaticString.GetScoreArea(furthestDistanceTravelled), "1");

                    // Revive sets IsPlayVideoInReview; a new round that can still revive clears it
                    // here, so the video is not played.
                    if (canRevive)
                    {
                        Yodo1SDKManager.Instance.IsPlayVideoInReview = false;
                    }
                    if (Yodo1SDKManager.Instance.IsPlayVideoInReview)
                    {
                        // Once the revive has been used, the next end screen plays the owed reward
                        // video and then clears the flag.
                        Yodo1SDKManager.Instance.ShowRewardVideo((success, message) =>
                {
                    Debug.Log($"ShowVideo {success}, Message:{message}");
                    if (success)
                    {
                        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.ad_finish, "1");
                    }
                });
                        Yodo1SDKManager.Instance.IsPlayVideoInReview = false;
                    }
                    // Round analytics are sent for plays 1 to 20, and on the fifth play the summed
                    // tutorial scores are divided by 5 and reported.
                    if (playedCount <= 20 && playedCount > 0)
                    {
                        Yodo1SDKManager.Instance.AnalyticsData(StaticString.GetTutorialRound(playedCount), "1");
                        if (playedCount == 5)
                        {
                            int avgTutorialScore = Mathf.RoundToInt(SaveGameManager.prefsData.TutorialScore_5_Rounds / 5);
                            Yodo1SDKManager.Instance.AnalyticsData(StaticString.AverageTravelledScore(avgTutorialScore, "score_tutorial_average_5_rounds_{0}"), "1");
                        }
                    }
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    public void SpawnWings()
    {
        // The 4f makes this the float overload, so x can be any value from -4 to 4; the wing
        // appears 30 units above the player at z -4.
        float xPosition = UnityEngine.Random.Range(-4, 4f);
        GameObject go = Instantiate(wingObject, new Vector3(xPosition, player.transform.position.y + 30f, -4), Quaternion.identity);
        wingList.Add(go);
    }

    /// <summary>
    /// Adds the base and the bonus to currentScore and returns the new total, so a score of 10 with
    /// base 5 and bonus 2 returns 17. It also punches the camera by up to 0.8 in a random direction
    /// for 0.47 s and plays the hit sound.
    /// </summary>
    public int ShowPopUp(int _base, int _bonus = 0, string _message = "")
    {
        guiGameInfo.ShowBonusScore(_bonus, _message);
        iTween.PunchPosition(Camera.main.gameObject, iTween.Hash("amount", (Vector3)UnityEngine.Random.insideUnitCircle * .8f, "time", .47f, "easeType", iTween.EaseType.easeOutSine, "isLocal", true));
        gameObject.GetComponent<AudioSource>().PlayOneShot(sfxTargetHit);
        return currentScore += _base + _bonus;
    }

    public void PlayTargetHit()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(sfxTargetHit);
    }

    public void SetHighScoreMarkers()
    {

    }

    public void RefreshDate()
    {
        // Asks the main menu to refresh its high-score display.
        guiMainMenu.RefreshHighScore();
    }

    /// <summary>
    /// Walks the hierarchy depth-first. The first renderer found copies its bounds into pBound and
    /// sets encapsulate to true, and each later renderer grows pBound. A child whose tag contains
    /// "Target" is skipped along with all of its descendants. The result is true if any renderer
    /// was found, and callers pass encapsulate as false to start fresh.
    /// </summary>
    public static bool GetBoundWithChildren(Transform transform, ref Bounds pBound, ref bool encapsulate)
    {
        Bounds bound = new Bounds();

        bool result = false;

        if (transform.gameObject.GetComponent<Renderer>() != null)
        {
            bound = transform.gameObject.GetComponent<Renderer>().bounds;

            if (encapsulate)
            {
                pBound.Encapsulate(bound.min);
                pBound.Encapsulate(bound.max);
            }
            else
            {
                pBound.min = bound.min;
                pBound.max = bound.max;
                encapsulate = true;
            }
            result = true;
        }
        foreach (Transform T in transform)
        {
            if (T.tag.Contains("Target"))
            {
                continue;
            }

            if (GetBoundWithChildren(T, ref pBound, ref encapsulate))
            {
                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// Copies the high score into prefsData, then writes the save file and PlayerPrefs.
    /// </summary>
    public void SaveGameState()
    {
        SaveGameManager.prefsData.highScore = highScore;
        SaveGameManager.Instance.SaveData();
        PlayerPrefs.Save();
    }

    public void DeleteData()
    {
        // The reload applies at the end of the frame, so its round counting runs before the reset.
        ReloadScene();
        // playedCount is not reset here, but the round counter is set to 0 in PlayerPrefs, so the
        // reloaded scene runs the tutorial.
        SaveGameManager.prefsData.highScore = 0;
        SaveGameManager.prefsData.gameCount = 0;
        SaveGameManager.prefsData.audio = true;
        SaveGameManager.prefsData.haptic = true;
        PlayerPrefs.SetInt("RoundCount", 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Does nothing when no save file exists. Otherwise it deletes the file, writes a fresh default
    /// SaveGame and reloads "Main".
    /// </summary>
    public void DeleteArchive()
    {
        if (File.Exists(SaveGameManager.persistentDataPath))
        {
            File.Delete(SaveGameManager.persistentDataPath);
            print("delete local save data");
            SaveGameManager.prefsData = new SaveGame();
            SaveGameManager.Instance.SaveData();
            SceneManager.LoadScene("Main");
        }
    }
    /// <summary>
    /// Before the reload it adds this run to the tutorial score sum for plays 1 to 5, sends the
    /// score to the leaderboard when it ties or beats the high score, and saves the raised
    /// counters. LoadScene takes effect later in the frame, so the lines after it still run.
    /// </summary>
    public void ReloadScene()
    {
        if (playedCount > 0 && playedCount <= 5)
        {
            SaveGameManager.prefsData.TutorialScore_5_Rounds += furthestDistanceTravelled;
        }
        if (furthestDistanceTravelled >= highScore)
        {
            Debug.Log("update highScore: " + furthestDistanceTravelled);
            string id = "YOUR_LEADERBOARD_ID";
            Yodo1SDKManager.Instance.UpdateScore(id, furthestDistanceTravelled);
        }
        playedCount++;
        roundCount++;
        PlayerPrefs.SetInt("RoundCount", roundCount);
        PlayerPrefs.Save();
        print("GAMEROUNDS" + PlayerPrefs.GetInt("RoundCount"));

        SceneManager.LoadScene("Main");
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_restart, "1");
        if (IsComment)
            GameCount++;


    }
    /// <summary>
    /// While a revive is on offer for a run over 50, this button speeds up the countdown instead of
    /// restarting.
    /// </summary>
    public void RestartButton()
    {
        if (canRevive && furthestDistanceTravelled > 50)
            IncreaseCountdownSpeed();
        else
            StartCoroutine(Restart());
    }

    public void Home()
    {
        ReloadScene();
    }

    public void IncreaseCountdownSpeed()
    {
        // Each press adds 1.5, so the countdown runs 1, then 2.5, then 4 times as fast.
        countdownSpeed += 1.5f;
    }

    /// <summary>
    /// Turning debug on freezes time with timeScale 0; turning it off sets timeScale to 1 whatever
    /// it was before and shows the panel that fits the current state.
    /// </summary>
    public void ToggleDebugOptions()
    {
        _debugEnabled = !_debugEnabled;

        if (_debugEnabled == true)
        {
            player.AllowInput = false;
            Time.timeScale = 0;
            guiDebugMenu.gameObject.SetActive(true);
            guiMainMenu.gameObject.SetActive(false);
            guiGameInfo.gameObject.SetActive(false);
        }
        else
        {
            player.AllowInput = true;
            Time.timeScale = 1;
            guiDebugMenu.gameObject.SetActive(false);
            if (gameState == GameState.Menu)
            {
                guiMainMenu.gameObject.SetActive(true);
            }
            if (gameState == GameState.Game)
            {
                guiGameInfo.gameObject.SetActive(true);
            }
        }
    }

    public void ListenToInput()
    {

    }

    public void FPSToggle(bool _value)
    {
        // The choice is stored in prefsData and applied to the counter at once.
        SaveGameManager.prefsData.fps = _value;
        if (_value == true)
        {
            fpsCounter.SetActive(true);
        }
        else
        {
            fpsCounter.SetActive(false);
        }
    }

    public void MuteAudio(bool _value)

    {
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_music, "1");
        isAudioMuted = _value;
        // true means muted. It is stored as given, and InitialBootSettings reads it back into
        // isAudioMuted.
        SaveGameManager.prefsData.audio = _value;

        if (isAudioMuted == true)
        {
            // -80 dB on the exposed "Master" parameter silences the mixer; 0 dB is full level.
            mixer.audioMixer.SetFloat("Master", -80);
        }
        else
        {
            mixer.audioMixer.SetFloat("Master", 0);
        }
    }

    public void EnableTaptic(bool _value)
    {
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_vibrate, "1");
        isTapticEnabled = _value;
        // Before any round is finished, haptics stay on in memory, but the saved value is still
        // the one passed in.
        if (playedCount == 0)
        {
            isTapticEnabled = true;
        }
        SaveGameManager.prefsData.haptic = _value;
    }

    public void ShowAd(bool _value)
    {
        showADTest = _value;
        SaveGameManager.prefsData.ad = _value;
    }

    public void Rating()
    {
        // Builds the store page address from Application.identifier and opens the review page.
        string url = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        Yodo1U3dUtils.openReviewPage(url);
    }
    public void Leaderboard()
    {
        // Logs in first if needed, then opens the leaderboards.
        if (!Yodo1U3dAccount.IsLogin())
        {
            Yodo1U3dAccount.Login(Yodo1U3dConstants.LoginType.Channel);
        }
        Yodo1SDKManager.Instance.OpenLeaderboards();
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_leaderboard, "1");
    }


    public void Pause()
    {
        Camera.main.GetComponent<PostprocessBlur>().enabled = true;
        btn_puse.SetActive(false);
        player.AllowInput = false;
        guiPause.gameObject.SetActive(true);
        isPaused = true;
        // With timeScale 0, FixedUpdate stops, so the game freezes until UnPause sets it back to
        // 1.
        Time.timeScale = 0f;
        // Pausing may show an interstitial under the same flags as the end screen.
        if (Yodo1SDKManager.Instance.m_InterstitialAd && !Yodo1SDKManager.Instance.isBoughtRemoveAD() && Yodo1SDKManager.Instance.IsShowAD() && Yodo1SDKManager.Instance.IsTimes)
        {
            Yodo1SDKManager.Instance.ShowAD();
        }
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_pause, "1");
    }

    public void UnPause()
    {
        Camera.main.GetComponent<PostprocessBlur>().enabled = false;
        btn_puse.SetActive(true);
        guiPause.gameObject.SetActive(false);
        player.AllowInput = true;
        isPaused = false;
        Time.timeScale = 1f;
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_continue, "1");
    }

    public void OpenSettings()
    {
        // Settings are shown over a blurred scene in place of the main menu; CloseSettings undoes
        // both.
        Camera.main.GetComponent<PostprocessBlur>().enabled = true;

        guiMainMenu.gameObject.SetActive(false);
        guiSettings.gameObject.SetActive(true);
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_settings, "1");
    }

    public void CloseSettings()
    {
        Camera.main.GetComponent<PostprocessBlur>().enabled = false;
        guiMainMenu.gameObject.SetActive(true);
        guiSettings.gameObject.SetActive(false);
    }

    public void OpenLanguage()
    {
        guiSettings.gameObject.SetActive(false);
        guiLanguage.gameObject.SetActive(true);
    }
    public void CloseLanguage()
    {
        guiSettings.gameObject.SetActive(true);
        guiLanguage.gameObject.SetActive(false);
    }
    public void OpenKTPlay()
    {
        Yodo1SDKManager.Instance.ShowKTPlay();
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_kt, "1");
    }
    public void OnPurchase()
    {
        // The spinner stays visible until PurchaseDelegate hides it.
        Spinning.SetActive(true);
        Yodo1SDKManager.Instance.purchase("product_removeAD", PurchaseDelegate);
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_iap_removead, "1");
    }
    /// <summary>
    /// On success it records the ad removal, sends analytics, refreshes settings and saves. On
    /// failure it shows Message[0] and hides the settings bottom bar, which MessagePopOk shows
    /// again in Menu.
    /// </summary>
    public void PurchaseDelegate(bool PurchaseState)
    {
        if (PurchaseState)
        {
            SaveGameManager.prefsData.BoughtRemoveAdIAP = true;
            Yodo1SDKManager.Instance.AnalyticsData(StaticString.GetAdsbeforePurchase(StaticString.EventAnalyticsKey.Interstitial_Ads_before_Purchase, SaveGameManager.prefsData.InterstitialAdsBeforePurchaseCounts), "1");
            Yodo1SDKManager.Instance.AnalyticsData(StaticString.GetAdsbeforePurchase(StaticString.EventAnalyticsKey.Banner_Ads_before_Purchase, SaveGameManager.prefsData.BannerAdsBeforePurchaseCounts), "1");
            Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.purchase_iap, "1");
            Debug.Log("purchase succeed");
            guiSettings.ReflashSetting();
            SaveGameManager.Instance.SaveData();
        }
        else
        {
            Debug.Log("purchase failed");
            MessagePopTxt.localisedStringData = Message[0];
            MessagePop.SetActive(true);
            guiSettings.BottonBar.SetActive(false);
        }
        Spinning.SetActive(false);
    }


    public void Share()
    {
        // An active shareObj means a share is in progress; shareDelegate hides it again.
        if (shareObj.activeSelf)
        {
            return;
        }
        shareObj.SetActive(true);
        Texture2D texture = (Texture2D)Resources.Load("share/sharelmage");
        shareObj.GetComponent<RawImage>().texture = texture;
        // The share text is the run height with " M", e.g. "123 M", and the capture is written to
        // ShareImage.png under persistentDataPath.
        string text = furthestDistanceTravelled.ToString("F0") + " M";

        string imagePath = Application.persistentDataPath + "/ShareImage.png";
        shareCamera.GetComponent<SharePhoto>().CaptureCamera(imagePath, text);

        Yodo1SDKManager.Instance.Share(Yodo1U3dConstants.Yodo1SNSType.default3, text, imagePath, shareDelegate);
    }

    /// <summary>
    /// On failure it shows Message[1] and hides the end buttons until MessagePopOk brings them
    /// back.
    /// </summary>
    private void shareDelegate(bool state)
    {
        if (state)
        {
            Debug.Log("share success");
        }
        else
        {
            Debug.Log("share fail");
            MessagePopTxt.localisedStringData = Message[1];
            MessagePop.SetActive(true);

            guiEndSplash.shareButton.SetActive(false);
            guiEndSplash.restartButton.SetActive(false);
            guiEndSplash.homeButton.SetActive(false);
        }
        shareObj.SetActive(false);
    }

    public void AutoScrolling()
    {
        player.AutoScroll();
    }

    public void Revive()
    {
        if (player == null)
        {
            print("player has been destroyed");
        }

        // Debug mode revives without using up CanRevive, so revives are unlimited.
        if (Yodo1SDKManager.Instance.IsDebugModel)
        {
            Debug.Log("Attempted to revive, but in debug mode.");
            player.Revive();
            camAnchor.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, 0);
            CanRevive = true;
            firstPull = false;
            endEffect.SetActive(false);
            SetState(GameState.Game);
            return;
        }

        if (CanRevive)
        {
            // Outside the tutorial, a revive marks the reward video as owed for the next end
            // screen, and inside the tutorial it counts the fail for analytics.
            if (playedCount > 0 && roundCount > 0)
            {
                Debug.Log("Attempted to revive, can revive..");
                Yodo1SDKManager.Instance.IsPlayVideoInReview = true;
                Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_revive, "1");
            }
            else
            {
                _tutorialRevive += 1;
                Yodo1SDKManager.Instance.AnalyticsData(string.Format(StaticString.NewTutorialAnalyticsKey.tutoriallevel_failcount, _tutorialRevive > 9 ? "more" : _tutorialRevive.ToString()), "1");
                Yodo1SDKManager.Instance.AnalyticsData(StaticString.TutorialAverageTravelledScore(furthestDistanceTravelled, StaticString.NewTutorialAnalyticsKey.tutoriallevel_failscore), "1");
            }
            player.Revive();
            // The camera anchor jumps to the revived player's x and y with z 0 before play
            // resumes.
            camAnchor.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, 0);
            CanRevive = false;
            firstPull = false;
            endEffect.SetActive(false);
            SetState(GameState.Game);
            isDropout = false;

        }

    }

    public void ShowMessage()
    {
        messagePopup.gameObject.SetActive(true);
        player.AllowInput = false;

    }

    void AppPhoneSettings()
    {
        // Locks the frame rate at 60 and turns off shadows, both globally and on the first Light
        // that FindObjectOfType returns.
        Application.targetFrameRate = 60;
        QualitySettings.shadows = ShadowQuality.Disable;
        FindObjectOfType<Light>().shadows = LightShadows.None;
    }

    /// <summary>
    /// Resets the per-round values: scores, difficulty levels, the first height mark at 80, the
    /// first wing mark at 500, and the toggles read from prefsData.
    /// </summary>
    void InitialBootSettings()
    {
        Time.timeScale = 1;
        currentScore = -1;
        difficultyLevel.Value = 1;
        difficultHeightChange = 80;
        plankDifficultyLevel.Value = 1;
        isTapticEnabled = SaveGameManager.prefsData.haptic;
        isAudioMuted = SaveGameManager.prefsData.audio;
        showADTest = SaveGameManager.prefsData.ad;
        guiSettings.tgl_taptic.isOn = isTapticEnabled;
        guiSettings.tgl_audio.isOn = isAudioMuted;
        // Any locale other than English selects the Simplified Chinese toggle.
        if (LocalisationProvider.Locale == LocalisationLocale.English)
        {
            guiLanguage.english.isOn = true;
            guiLanguage.simpleChinese.isOn = false;
        }
        else
        {
            guiLanguage.simpleChinese.isOn = true;
            guiLanguage.english.isOn = false;
        }
        guiMainMenu.gameObject.SetActive(true);
        RenderSettings.fog = false;
        deletedBlockCount = 0;
        currentScore = 0;
        furthestDistanceTravelled = 0;

        wingSpawnScore = 500;
    }


    void GeneratePlankIDs()
    {
        // Numbers the planks in a single run across all collections in order, so collections of 3
        // and 2 planks get 0–2 and 3–4; each call to Start gives the same numbers again.
        int plankID = 0;

        //create plank IDs
        if (plankManager.plankCollections != null)
        {
            for (int j = 0; j < plankManager.plankCollections.Count; j++)
            {
                for (int i = 0; i < plankManager.plankCollections[j].planks.Count; i++)
                {
                    plankManager.plankCollections[j].planks[i].GetComponent<Plank>().index = plankID++;
                }
            }
        }
    }
    public void InfiniteRevive(bool _value)
    {
        // Turns on debug mode, which makes Revive unlimited and keeps the revive offer at the end
        // screen.
        Yodo1SDKManager.Instance.IsDebugModel = _value;
    }

    public void ShowAd()
    {
        // Marks the end splash for an ad.
        guiEndSplash.ad = true;

    }

    public void CallRestart()
    {
        // When banners are enabled, a shown banner is hidden first and then shown again, or only
        // hidden if ad removal was bought; the restart follows either way.
        if (Yodo1SDKManager.Instance.m_BannerPlay)
        {
            if (!Yodo1SDKManager.Instance.isBoughtRemoveAD())
            {
                if (Yodo1SDKManager.Instance.IsShowAD())
                {
                    if (Yodo1SDKManager.Instance.PlayingBanner)
                    {
                        Yodo1SDKManager.Instance.HideBanner();
                        Yodo1SDKManager.Instance.PlayingBanner = false;
                    }
                    Yodo1SDKManager.Instance.ShowBanner();
                }
            }
            else
            {
                if (Yodo1SDKManager.Instance.PlayingBanner)
                {
                    Yodo1SDKManager.Instance.HideBanner();
                    Yodo1SDKManager.Instance.PlayingBanner = false;
                }
            }
        }

        StartCoroutine(Restart());
    }
    public void CallRestartNoAnal()
    {
        // Restarts without the banner handling.
        StartCoroutine(Restart());
    }
    public IEnumerator Restart()
    {
        // Rebuilds the round in place instead of reloading the scene, first counting the finished
        // round just as ReloadScene does.
        if (roundCount == 0 || playedCount == 0)
        {
            Yodo1SDKManager.Instance.AnalyticsData(StaticString.NewTutorialAnalyticsKey.tutoriallevel_levelcomplete, "1");
        }
        if (playedCount > 0 && playedCount <= 5)
        {
            SaveGameManager.prefsData.TutorialScore_5_Rounds += furthestDistanceTravelled;
        }
        playedCount++;
        roundCount++;
        PlayerPrefs.SetInt("RoundCount", roundCount);
        PlayerPrefs.Save();
        print("GAMEROUNDS(Restart)" + PlayerPrefs.GetInt("RoundCount"));

        if (player.trajectoryRenderer != null)
        {
            player.trajectoryRenderer.transform.parent = null;
        }

        plankManager.Restart();
        trunkManager.Restart();

        //Destroy all wings
        for (int i = 0; i < wingList.Count; i++)
        {
            Destroy(wingList[i]);
        }
        wingList.Clear();

        player.ResetPosition();
        // Start runs SetState(Menu), which shows the main menu and may raise the rating popup; the
        // next lines hide the menu and clear the run values.
        Start();
        currentScore = 0;
        furthestDistanceTravelled = 0;
        playerHeight = 0;
        guiMainMenu.gameObject.SetActive(false);
        player._dragDirection = Vector3.zero;


        // Objects passed to Destroy this frame are gone once WaitForEndOfFrame resumes, so
        // entering Game then sees only the rebuilt planks.
        yield return new WaitForEndOfFrame();
        SetState(GameState.Game);
        guiPause.gameObject.SetActive(false);
        btn_puse.SetActive(true);
        if (IsComment)
            GameCount++;
    }
    public void ReplayTutorial()
    {
        // Only roundCount goes back to 0, so the reloaded scene runs the tutorial while
        // playedCount keeps its value.
        roundCount = 0;
        PlayerPrefs.SetInt("RoundCount", roundCount);
        PlayerPrefs.Save();
        SceneManager.LoadScene("Main");
    }
    public IEnumerator EndGame()
    {
        endEffect.SetActive(true);
        player.PlaySoundEffect(player.sfxWoosh, 1);

        // A follow speed of 0 makes the Lerp step zero, freezing the camera for the one second of
        // scaled time before the end screen.
        cameraFollowSpeed.Value = 0f;
        yield return new WaitForSeconds(1.0f);
        SetState(GameState.EndGame);
    }

    public void MessagePopOk()
    {
        // Restores whatever the failed purchase or share hid, depending on the current state.
        MessagePop.SetActive(false);
        if (gameState == GameState.EndGame)
        {
            guiEndSplash.shareButton.SetActive(true);
            guiEndSplash.restartButton.SetActive(true);
            guiEndSplash.homeButton.SetActive(true);
        }
        else if (gameState == GameState.Menu)
        {
            guiSettings.BottonBar.SetActive(true);
            Camera.main.GetComponent<PostprocessBlur>().enabled = false;
        }

    }

    public void OnApplicationFocus(bool focus)
    {
        // Losing focus during play pauses the game, which also stops time.
        if (!focus && gameState == GameState.Game)
        {
            Pause();
        }
    }
}
