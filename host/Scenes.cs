// The host's scenes: builds in code the objects, prefabs, assets and Resources of the "Splash" and
// "Main" scenes that the scripts look up or reference, wired as the Unity scenes would have them.
// Art is a blank placeholder: boxes, empty renderers and a blank texture.
using System;
using System.Collections.Generic;
using ScriptableVariables;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Register must run before any scene loads: it builds the shared assets and Resources once, then
/// gives SceneManager one builder for each of the two scene names.
/// </summary>
public static class Scenes
{
    /// <summary>Makes the assets and Resources, then registers the scene builders.</summary>
    public static void Register()
    {
        // MakeAssets fills the static fields BuildMain reads, so it has to run before Main is
        // built.
        MakeAssets();
        MakeResources();
        SceneManager.RegisterScene("Splash", BuildSplash);
        SceneManager.RegisterScene("Main", BuildMain);
    }

    /// <summary>
    /// Splash holds only the save manager and the SDK manager, with all six of the manager's m_
    /// flags switched on.
    /// </summary>
    static void BuildSplash()
    {
        new GameObject("SaveGameManager").AddComponent<SaveGameManager>();
        Yodo1SDKManager sdk = new GameObject("Yodo1SDKManager").AddComponent<Yodo1SDKManager>();
        sdk.m_InterstitialAd = sdk.m_BannerPlay = sdk.m_VideoPlay = true;
        sdk.m_KtCommunity = sdk.m_KtNotice = sdk.m_Changerole = true;
    }

    // Assets: tuning variables and the mixer, kept across scene loads.
    static FloatVariable maxVelocity, velocityMultiplier, defaultVelocity, fallMultiplier, minDrag, maxDrag;
    static FloatVariable difficultyLevel, difficultyStep, maxDifficulty, plankLevel, plankStep, plankMax, followSpeed;
    /// <summary>
    /// scrollSpeed is named but given no value here; spacingMin and spacingMax only serve as the
    /// two ranges inside spacing.
    /// </summary>
    static MinMaxVariable scrollSpeed, spacingMin, spacingMax;
    /// <summary>
    /// Draws from two ranges set in MakeAssets: its minimum from spacingMin and its maximum from
    /// spacingMax.
    /// </summary>
    static RandomMinMaxVariable spacing;
    static BoolVariable rotationLock;
    /// <summary>
    /// Made directly, with no mixer asset behind it.
    /// </summary>
    static AudioMixerGroup mixer;

    /// <summary>
    /// Each Float call makes a named FloatVariable with its start value, e.g. Min Drag Distance 2
    /// and Max Drag Distance 10; these same instances go to the player, the game and the debug
    /// widgets, so a value changed through a widget is the value the scripts read.
    /// </summary>
    static void MakeAssets()
    {
        maxVelocity = Float("Max Velocity", 30);
        velocityMultiplier = Float("Velocity Multiplier", 1.7f);
        defaultVelocity = Float("Default Velocity", 1.7f);
        fallMultiplier = Float("Fall Multiplier", 1);
        minDrag = Float("Min Drag Distance", 2);
        maxDrag = Float("Max Drag Distance", 10);
        difficultyLevel = Float("Difficulty Level", 1);
        difficultyStep = Float("Difficulty Step", 1);
        maxDifficulty = Float("Max Difficulty", 10);
        plankLevel = Float("Plank Difficulty Level", 1);
        plankStep = Float("Plank Difficulty Step", 1);
        plankMax = Float("Plank Max Difficulty", 10);
        followSpeed = Float("Camera Follow Speed", 2.5f);
        scrollSpeed = ScriptableObject.CreateInstance<MinMaxVariable>();
        scrollSpeed.name = "Camera Scroll Speed";
        spacingMin = ScriptableObject.CreateInstance<MinMaxVariable>();
        // The two ranges are set as (4, 5) and (6, 7).
        spacingMin.SetValue(4, 5);
        spacingMax = ScriptableObject.CreateInstance<MinMaxVariable>();
        spacingMax.SetValue(6, 7);
        spacing = ScriptableObject.CreateInstance<RandomMinMaxVariable>();
        spacing.name = "Trunk Spacing";
        spacing.MinRangeValue = spacingMin;
        spacing.MaxRangeValue = spacingMax;
        rotationLock = ScriptableObject.CreateInstance<BoolVariable>();
        rotationLock.name = "Rotation Lock";
        mixer = new AudioMixerGroup();
    }

    /// <summary>
    /// Builds the world, then the GUI under one canvas, then wires the GameManager; the wiring
    /// comes last because it references objects from both parts. Most panels are switched off at
    /// the end of their block, leaving the main menu, the debug button and a few labels visible at
    /// start.
    /// </summary>
    static void BuildMain()
    {
        // World
        GameObject gmObject = new GameObject("GameManager");
        gmObject.AddComponent<AudioSource>();
        GameManager game = gmObject.AddComponent<GameManager>();

        GameObject camAnchor = new GameObject("Camera Anchor");
        // The camera is a child 28 units back from the anchor, so moving the anchor moves the
        // view.
        camAnchor.transform.position = new Vector3(0, 0, -0.1f);
        GameObject mainCamera = Child("Main Camera", camAnchor.transform, new Vector3(0, 0, -28));
        // The tag is what lets Camera.main find it, which Show relies on for the camera line.
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        // The blur component is present but starts disabled.
        mainCamera.AddComponent<PostprocessBlur>().enabled = false;
        new GameObject("Directional Light").AddComponent<Light>();
        new GameObject("EventSystem").AddComponent<EventSystem>();

        GameObject playerObject = new GameObject("Player");
        playerObject.tag = "Player";
        // Layer 2 is Unity's built-in Ignore Raycast layer.
        playerObject.layer = 2;
        playerObject.transform.position = new Vector3(0, 0, -1);
        Rigidbody body = playerObject.AddComponent<Rigidbody>();
        body.isKinematic = true;
        playerObject.AddComponent<AudioSource>();
        playerObject.AddComponent<BoxCollider>();
        Animator animator = playerObject.AddComponent<Animator>();
        // Hierarchy under the player: Anchor holds COM and Bone, COM holds Body, and Body holds
        // Beak 0.25 in front.
        GameObject anchor = Child("Anchor", playerObject.transform, Vector3.zero);
        GameObject com = Child("COM", anchor.transform, Vector3.zero);
        GameObject peckerBody = Child("Body", com.transform, Vector3.zero);
        GameObject beak = Child("Beak", peckerBody.transform, new Vector3(0, 0, -0.25f));
        GameObject bone = Child("Bone", anchor.transform, Vector3.zero);
        GameObject sweat = Child("Sweat", playerObject.transform, Vector3.zero);
        // Sweat and Super Particles start inactive.
        sweat.SetActive(false);
        GameObject superParticles = Child("Super Particles", playerObject.transform, Vector3.zero);
        superParticles.SetActive(false);
        Woodpecker player = playerObject.AddComponent<Woodpecker>();
        player.maxVelocity = maxVelocity;
        player.velocityMultiplier = velocityMultiplier;
        player.defaultVelocity = defaultVelocity;
        player.fallMultiplier = fallMultiplier;
        player.minDragDistance = minDrag;
        player.maxDragDistance = maxDrag;
        player.superParticles = superParticles;
        player.animator = animator;
        player.woodpeckerBeak = beak;
        player.woodPeckerBody = peckerBody;
        player.peckerBody = peckerBody.transform;
        player.boneTransform = bone.transform;
        player.characterCOM = com;
        player.sweatObj = sweat;
        // A straight 0..1 line stands in for the rotation curve.
        player.rotationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        // Two peck hole prefabs are given; the player gets both as an array.
        player.peckHolePrefab = new[] { GameObject.CreatePrefab("Peck Hole"), GameObject.CreatePrefab("Peck Hole 2") };
        player.flashObject = GameObject.CreatePrefab("Flash");
        player.temptObject = GameObject.CreatePrefab("Tempt");
        player.blobShadow = new GameObject("Shadow").AddComponent<SpriteRenderer>();
        GameObject trajectory = new GameObject("Trajectory");
        player.trajectoryRenderer = trajectory.AddComponent<LineRenderer>();
        trajectory.SetActive(false);
        // Each listed sound field is set by reflection to a one-sample clip; GetField returns null
        // for a name that is not a public field, and SetValue on null then throws, so names here
        // must match the Woodpecker fields.
        foreach (string sfx in new[] { "sfxPeck", "sfxPull", "sfxJumpSpin", "sfxJumpFlap", "sfxJumpFlip", "sfxStick", "sfxWoosh",
            "sfxTeleport", "sfxTeleportOut", "sfxSuperGuide", "sfxRevive", "sfxDeath", "sfxHeight" })
            typeof(Woodpecker).GetField(sfx).SetValue(player, AudioClip.Create(sfx, 1, 1, 44100, false));

        GameObject guideObject = new GameObject("Pullback Guide");
        PullbackGuide pullbackGuide = guideObject.AddComponent<PullbackGuide>();
        // The guide transform is a child of the guide object itself.
        pullbackGuide.guide = Child("Guide", guideObject.transform, Vector3.zero).transform;
        Spin teleport = new GameObject("Teleport Spin").AddComponent<Spin>();
        // The spin effect is pointed at the player object.
        teleport.player = playerObject;
        GameObject portal = new GameObject("Portal");
        // Portal and End Effect start inactive.
        portal.SetActive(false);
        GameObject endEffect = new GameObject("End Effect");
        endEffect.SetActive(false);

        GameObject bestHeight = new GameObject("Best Height");
        HeightLine heightLine = bestHeight.AddComponent<HeightLine>();
        heightLine.lbl_height = Child("Height", bestHeight.transform, Vector3.zero).AddComponent<TextMesh>();
        heightLine.lbl_heightShadow = Child("Height Shadow", bestHeight.transform, Vector3.zero).AddComponent<TextMesh>();
        // Both text meshes start with the same BEST text.
        heightLine.lbl_height.text = heightLine.lbl_heightShadow.text = "BEST";
        heightLine.player = player;
        // The best-height graphic starts hidden.
        bestHeight.SetActive(false);
        HeightProgressLine progressLine = new GameObject("Progress Line").AddComponent<HeightProgressLine>();

        PlankCache plankCache = new GameObject("PlankCache").AddComponent<PlankCache>();
        // Collections come from MakePlankCollections; the active list starts empty.
        plankCache.plankCollections = MakePlankCollections();
        plankCache.activePlanks = new List<Plank>();
        TrunkManager trunkManager = new GameObject("TrunkManager").AddComponent<TrunkManager>();
        GameObject trunk = GameObject.CreatePrefab("Trunk");
        // Trunk prefab measures 2 by 20 by 1, with its bark renderer one unit behind the root.
        trunk.AddComponent<Trunk>().dimensions = new Vector3(2, 20, 1);
        Child("Bark", trunk.transform, new Vector3(0, 0, 1)).AddComponent<MeshRenderer>();
        trunkManager.trunkPrefab = trunk;
        trunkManager.activeTrunks = new List<Trunk>();

        GameObject assets = new GameObject("AssetManager");
        AssetManager assetManager = assets.AddComponent<AssetManager>();
        // Three empty children named Low, Medium and High under the AssetManager object.
        foreach (string quality in new[] { "Low", "Medium", "High" }) Child(quality, assets.transform, Vector3.zero);

        GameObject wings = GameObject.CreatePrefab("Wings");
        wings.tag = "Wings";
        // Trigger box 10 by 2 by 10 on the Wings prefab, which carries the Wings tag.
        BoxCollider wingTrigger = wings.AddComponent<BoxCollider>();
        wingTrigger.isTrigger = true;
        wingTrigger.size = new Vector3(10, 2, 10);
        wings.AddComponent<MeshRenderer>();

        // GUI
        GameObject canvas = Ui("Canvas (GUI)", null);
        canvas.AddComponent<Canvas>();

        GUIMainMenu mainMenu = Ui("Main Menu", canvas.transform).AddComponent<GUIMainMenu>();
        mainMenu.bestObj = Ui("Best", mainMenu.transform);
        Label(mainMenu.bestObj.transform, "Best Label", Str("BEST", "最佳"));
        mainMenu.lbl_highScore = Ui("Best Score", mainMenu.bestObj.transform).AddComponent<Text>();
        // Object names given to Btn are what the click command matches, e.g. "click Play".
        mainMenu.btn_play = Btn(mainMenu.transform, "Play", Str("PLAY", "开始"), mainMenu.PlayButtonPressed);
        Btn(mainMenu.transform, "Settings", Str("SETTINGS", "设置"), game.OpenSettings);
        mainMenu.btn_leaderboard = Btn(mainMenu.transform, "Leaderboard", Str("LEADERBOARD", "排行榜"), game.Leaderboard);
        mainMenu.btn_ktPlay = Btn(mainMenu.transform, "Community", Str("COMMUNITY", "社区"), mainMenu.KTSocialButtonPressed);
        mainMenu.btn_SwitchRole = Btn(mainMenu.transform, "Switch Role", Str("SWITCH ROLE", "切换角色"), mainMenu.CustomisationButtonPressed);
        Btn(mainMenu.transform, "Rate", Str("RATE", "评分"), game.Rating);

        GUISettings settings = Ui("Settings", canvas.transform).AddComponent<GUISettings>();
        // Each toggle calls the game directly with its new value.
        settings.tgl_audio = Tgl(settings.transform, "Sound", Str("MUTE", "静音"), game.MuteAudio);
        settings.tgl_taptic = Tgl(settings.transform, "Vibration", Str("VIBRATION", "振动"), game.EnableTaptic);
        settings.btn_Language = Btn(settings.transform, "Language", Str("LANGUAGE", "语言"), game.OpenLanguage);
        // Both fields hold the same language button, one as a Button and one as its GameObject.
        settings.btn_language = settings.btn_Language.gameObject;
        settings.btn_removeAD = Btn(settings.transform, "Remove Ads", Str("REMOVE ADS", "去除广告"), game.OnPurchase);
        settings.BottonBar = Ui("Bottom Bar", settings.transform);
        // Replay Tutorial and Close sit in a child Bottom Bar, not directly under Settings.
        Btn(settings.BottonBar.transform, "Replay Tutorial", Str("REPLAY TUTORIAL", "重玩教程"), game.ReplayTutorial);
        Btn(settings.BottonBar.transform, "Close", Str("CLOSE", "关闭"), game.CloseSettings);
        settings.gameObject.SetActive(false);

        GUILanguageSelect language = Ui("Language Select", canvas.transform).AddComponent<GUILanguageSelect>();
        // Created without listeners; the two handlers below add them.
        language.english = Tgl(language.transform, "English", Str("English", "English"), null);
        language.simpleChinese = Tgl(language.transform, "Chinese", Str("中文", "中文"), null);
        // A toggle group: switching one language on switches the other off.
        language.english.onValueChanged.AddListener(on => { if (on) { language.simpleChinese.isOn = false; language.English(); } });
        language.simpleChinese.onValueChanged.AddListener(on => { if (on) { language.english.isOn = false; language.SimpleChinese(); } });
        Btn(language.transform, "Back", Str("BACK", "返回"), game.CloseLanguage);
        language.gameObject.SetActive(false);

        GUIGameInfo gameInfo = Ui("Game Info", canvas.transform).AddComponent<GUIGameInfo>();
        gameInfo.lblCurrentScore = Ui("Score", gameInfo.transform).AddComponent<Text>();
        // The bonus label starts with no localised string.
        gameInfo.lblBonusScore = Label(gameInfo.transform, "Bonus", null);
        gameInfo._displayMessage = new[] { Str("NICE!", "漂亮!"), Str("POWER JUMP!", "超级跳!"), Str("MISS!", "失手!"),
            Str("YES!", "好!"), Str("GREAT!", "很棒!"), Str("LETS GO!", "出发!") };
        gameInfo.pauseBtn = Btn(gameInfo.transform, "Pause", Str("PAUSE", "暂停"), game.Pause);
        // The pause image is added to the pause button's own object.
        gameInfo.pause = gameInfo.pauseBtn.gameObject.AddComponent<Image>();
        gameInfo.iphonesXPos = Ui("iPhone X Position", gameInfo.transform).transform;
        gameInfo.gameObject.SetActive(false);

        GUIEndSplash end = Ui("End Screen", canvas.transform).AddComponent<GUIEndSplash>();
        end._game = game;
        end.lblHighScore = Ui("Distance", end.transform).AddComponent<Text>();
        end.highscoreText = Label(end.transform, "Message", null);
        end.highScoreMessages = new[] { Str("KEEP TRYING", "继续加油"), Str("NOT BAD", "还不错"), Str("GOOD", "很好"),
            Str("GREAT", "太棒了"), Str("AMAZING", "惊人") };
        end.highMessage = new[] { Str("NEW BEST!", "新纪录!"), Str("RECORD!", "破纪录!") };
        end.badScore = new[] { Str("YOU CAN DO BETTER", "你可以做得更好") };
        end.reviveButton = Btn(end.transform, "Revive", Str("REVIVE", "复活"), game.Revive).gameObject;
        // A button with no label; its image and text are added below, and a click calls
        // RestartButton.
        end.timerObj = Btn(end.transform, "Timer", null, game.RestartButton).gameObject;
        end.timerImage = end.timerObj.AddComponent<Image>();
        end.timerText = Ui("Timer Text", end.timerObj.transform).AddComponent<Text>();
        end.homeButton = Btn(end.transform, "Home", Str("HOME", "主页"), game.Home).gameObject;
        end.restartButton = Btn(end.transform, "Restart", Str("RESTART", "重新开始"), game.CallRestart).gameObject;
        end.shareButton = Btn(end.transform, "Share", Str("SHARE", "分享"), game.Share).gameObject;
        end.gameObject.SetActive(false);

        GUIPauseScreen pause = Ui("Pause Screen", canvas.transform).AddComponent<GUIPauseScreen>();
        pause._game = game;
        // The pause screen field points at the panel's own object.
        pause.PauseScreen = pause.gameObject;
        Label(pause.transform, "Paused", Str("PAUSED", "已暂停"));
        pause.timerText = Ui("Pause Timer", pause.transform).AddComponent<Text>();
        Btn(pause.transform, "Resume", Str("RESUME", "继续"), pause.HidePause);
        pause.gameObject.SetActive(false);

        Messages messagePopup = Ui("Message Popup", canvas.transform).AddComponent<Messages>();
        // The Messages popup component starts hidden.
        messagePopup.gameObject.SetActive(false);
        GameObject messages = Ui("Messages", canvas.transform);
        GameObject messagePop = Ui("MessagePop", canvas.transform);
        // MessagePop is a plain panel with a label and an OK button calling MessagePopOk.
        LocalisedText messagePopText = Label(messagePop.transform, "Message Text", null);
        Btn(messagePop.transform, "OK", Str("OK", "确定"), game.MessagePopOk);
        messagePop.SetActive(false);

        Tutorial tutorial = Ui("Tutorial", canvas.transform).AddComponent<Tutorial>();
        tutorial.hintText = Label(tutorial.transform, "Hint", null);
        // Three hints, each with English and Chinese text.
        tutorial.hints = new[] { Str("TAP TO JUMP", "点击跳跃"), Str("TAP WHILE FLYING TO STICK", "飞行中点击抓住木板"),
            Str("TAP TO STICK ON THE NEXT PLANK", "点击抓住下一块木板") };
        tutorial.gameObject.SetActive(false);

        // Shown at start; it and the debug menu's Close both call ToggleDebugOptions.
        Button debugButton = Btn(canvas.transform, "Debug", Str("DEBUG", "调试"), game.ToggleDebugOptions);
        GameObject fpsCounter = Ui("FPS Counter", canvas.transform);
        // The FPS counter starts hidden.
        fpsCounter.SetActive(false);
        Text lblDifficulty = Ui("Difficulty", canvas.transform).AddComponent<Text>();
        GameObject shareObj = Ui("Share Image", canvas.transform);
        shareObj.AddComponent<RawImage>();

        GUIDebugMenu debugMenu = Ui("Debug Menu", canvas.transform).AddComponent<GUIDebugMenu>();
        Ui("Controls", debugMenu.transform);
        Tgl(debugMenu.transform, "FPS", Str("FPS", "帧率"), game.FPSToggle);
        Tgl(debugMenu.transform, "Show Ad", Str("SHOW AD", "显示广告"), game.ShowAd);
        // Auto Scroll calls into the player, not the game.
        Btn(debugMenu.transform, "Auto Scroll", Str("AUTO SCROLL", "自动滚动"), player.AutoScrollSwitch);
        Btn(debugMenu.transform, "Delete Data", Str("DELETE DATA", "删除数据"), game.DeleteData);
        Btn(debugMenu.transform, "Restart Round", Str("RESTART ROUND", "重新开始本局"), game.CallRestartNoAnal);
        Btn(debugMenu.transform, "Replay Tutorial", Str("REPLAY TUTORIAL", "重玩教程"), game.ReplayTutorial);
        Btn(debugMenu.transform, "Close", Str("CLOSE", "关闭"), game.ToggleDebugOptions);
        // The tuning widgets go at the end of the debug menu.
        MakeTuningWidgets(debugMenu.transform);
        debugMenu.gameObject.SetActive(false);

        GameObject shareCamera = new GameObject("Share Camera");
        shareCamera.AddComponent<Camera>();
        SharePhoto sharePhoto = shareCamera.AddComponent<SharePhoto>();
        sharePhoto.label = Ui("Share Label", shareCamera.transform).AddComponent<Text>();

        // GameManager wiring
        game.mixer = mixer;
        game.sfxTargetHit = AudioClip.Create("sfxTargetHit", 1, 1, 44100, false);
        // The difficulty and plank difficulty fields get the shared variables from MakeAssets.
        game.difficultyLevel = difficultyLevel;
        game.difficultyStep = difficultyStep;
        game.MaxDifficulty = maxDifficulty;
        game.difficultyCurve = AnimationCurve.Linear(0, 0, 1, 1);
        // Height and plank steps are both 80, each beside a straight 0..1 curve.
        game.difficultyHeightStep = 80;
        game.plankDifficultyLevel = plankLevel;
        game.plankDifficultyStep = plankStep;
        game.plankMaxDifficulty = plankMax;
        game.difficultyPlankStep = 80;
        game.plankDifficultyCurve = AnimationCurve.Linear(0, 0, 1, 1);
        game.cameraFollowSpeed = followSpeed;
        game.cameraScrollSpeed = scrollSpeed;
        game.camAnchor = camAnchor;
        game.player = player;
        game.bestHeightGraphic = bestHeight;
        game.progressLine = progressLine;
        game.guiMainMenu = mainMenu;
        game.guiSettings = settings;
        game.guiGameInfo = gameInfo;
        game.guiEndSplash = end;
        game.guiPause = pause;
        game.guiLanguage = language;
        game.guiTutorial = tutorial;
        game.debugButton = debugButton;
        game.messagePopup = messagePopup;
        game.pullbackGuide = pullbackGuide;
        game.teleportEffect = teleport;
        game.messages = messages;
        game.wingObject = wings;
        game.wingList = new List<GameObject>();
        game.plankManager = plankCache;
        game.MessagePop = messagePop;
        game.MessagePopTxt = messagePopText;
        // Two messages, in the order purchase failure, share failure.
        game.Message = new[] { Str("PURCHASE FAILED", "购买失败"), Str("SHARE FAILED", "分享失败") };
        game.trunkManager = trunkManager;
        game.countdownSpeed = 1;
        game.guiDebugMenu = debugMenu;
        game.lblDifficulty = lblDifficulty;
        game.fpsCounter = fpsCounter;
        // The same object gameInfo.pauseBtn holds.
        game.btn_puse = gameInfo.pauseBtn.gameObject;
        game.portalObj = portal;
        game.endEffect = endEffect;
        game.shareCamera = shareCamera;
        game.shareObj = shareObj;
        game.assetsManager = assetManager;
    }

    /// <summary>
    /// Registers under fixed paths one blank 64 by 64 texture and four UI prefabs, each with a
    /// RectTransform and localised labels.
    /// </summary>
    static void MakeResources()
    {
        Resources.Register("share/sharelmage", new Texture2D(64, 64));
        GameObject infiniteRevive = GameObject.CreatePrefab("InfiniteRevive");
        infiniteRevive.AddComponent<RectTransform>();
        infiniteRevive.AddComponent<Toggle>();
        Label(infiniteRevive.transform, "Label", Str("INFINITE REVIVE", "无限复活"));
        Resources.Register("InfiniteRevive", infiniteRevive);

        GameObject deleteArchive = GameObject.CreatePrefab("DeleteArchive");
        deleteArchive.AddComponent<RectTransform>();
        deleteArchive.AddComponent<Button>();
        Label(deleteArchive.transform, "Label", Str("DELETE ARCHIVE", "删除存档"));
        Resources.Register("DeleteArchive", deleteArchive);

        GameObject spinning = GameObject.CreatePrefab("SpinningAnimator");
        spinning.AddComponent<RectTransform>();
        Label(spinning.transform, "Label", Str("PLEASE WAIT", "请稍候"));
        Resources.Register("SpinningAnimator", spinning);

        GameObject googlePop = GameObject.CreatePrefab("googlePop");
        googlePop.AddComponent<RectTransform>();
        GooglePop pop = googlePop.AddComponent<GooglePop>();
        Label(googlePop.transform, "Question", Str("ENJOYING THE GAME? RATE IT!", "喜欢这个游戏吗?请评分!"));
        // The three buttons call CommentClick with 0, 1 and 2, in the order Now, Later, Never.
        Btn(googlePop.transform, "Now", Str("NOW", "现在"), () => pop.CommentClick(0));
        Btn(googlePop.transform, "Later", Str("LATER", "稍后"), () => pop.CommentClick(1));
        Btn(googlePop.transform, "Never", Str("NEVER", "不再"), () => pop.CommentClick(2));
        Resources.Register("googlePop", googlePop);
    }

    /// <summary>
    /// The first collection holds the start wall and the tutorial planks in order; the others run
    /// from easy to hard. Every plank but the start wall has three targets.
    /// </summary>
    static List<PlankCollection> MakePlankCollections()
    {
        // Each tuple is (face tag, x, y, combo text, bonus); the start wall is a 12 by 6 board
        // lifted 1.5 with one outer target at (0, 3).
        GameObject startWall = MakePlank("Start Wall", false, 12, 6, 1.5f, ("TargetOuter", 0, 3, "1", 5));
        GraffitiWall graffiti = startWall.AddComponent<GraffitiWall>();
        graffiti.phrases = new[] { Str("CLIMB HIGH", "向上爬"), Str("PECK ON", "继续啄") };
        GameObject phrase = Child("Phrase", startWall.transform, new Vector3(0, -1, -0.6f));
        phrase.AddComponent<TextMesh>();
        graffiti.randomPhrase = phrase.AddComponent<LocalisedTextMesh>();
        graffiti.highScore = Child("High Score", startWall.transform, new Vector3(-4, 0, -0.6f)).transform;
        graffiti.playerScore = Child("Score", graffiti.highScore, Vector3.zero).AddComponent<TextMesh>();
        graffiti.playerScoreShadow = Child("Score Shadow", graffiti.highScore, Vector3.zero).AddComponent<TextMesh>();
        graffiti.playerScoreHighlight = Child("Score Highlight", graffiti.highScore, Vector3.zero).AddComponent<TextMesh>();
        graffiti.basicTutorial = Child("Basic Tutorial", startWall.transform, new Vector3(4, 0, -0.6f)).transform;
        RenderBounds renderBounds = startWall.AddComponent<RenderBounds>();
        // RenderBounds is set to show its center and draw a sphere.
        renderBounds.ShowCenter = renderBounds.DrawSphere = true;

        // The three tutorial planks differ in their first target's tag (outer, guide, power), and
        // all have TutTargets on.
        GameObject tutorial1 = MakePlank("Tutorial Plank 1", true, 12, 2, 0, ("TargetOuter", -3, 0, "1", 5), ("TargetOuter", 3, 0, "", 5), ("TargetOuter", -5, 0, "", 5));
        GameObject tutorial2 = MakePlank("Tutorial Plank 2", true, 12, 2, 0, ("TargetGuide", -3, 0, "", 0), ("TargetOuter", 3, 0, "1", 5), ("TargetOuter", -5, 0, "", 5));
        GameObject tutorial3 = MakePlank("Tutorial Plank 3", true, 12, 2, 0, ("TargetPower", -3, 0, "", 0), ("TargetOuter", 3, 0, "1", 5), ("TargetOuter", -5, 0, "", 5));
        // Only the third tutorial plank gets a Superguide Spawn, 6 units above its root.
        tutorial3.GetComponent<Plank>().superguideSpawn = Child("Superguide Spawn", tutorial3.transform, new Vector3(0, 6, 0)).transform;

        // Hard planks are 8 wide instead of 12, with the outer target at x 1.5 instead of 2 and a
        // bonus of 20 instead of 10.
        return new List<PlankCollection>
        {
            Collection(startWall, tutorial1, tutorial2, tutorial3),
            Collection(MakePlank("Easy Plank A", false, 12, 2, 0, ("TargetGuide", -4, 0, "", 0), ("TargetPower", 4, 0, "", 0), ("TargetOuter", 2, 0, "10", 10)),
                MakePlank("Easy Plank B", false, 12, 2, 0, ("TargetPower", -4, 0, "", 0), ("TargetGuide", 4, 0, "", 0), ("TargetOuter", -2, 0, "10", 10))),
            Collection(MakePlank("Hard Plank A", false, 8, 2, 0, ("TargetPower", -3, 0, "", 0), ("TargetGuide", 3, 0, "", 0), ("TargetOuter", -1.5f, 0, "20", 20)),
                MakePlank("Hard Plank B", false, 8, 2, 0, ("TargetGuide", -3, 0, "", 0), ("TargetPower", 3, 0, "", 0), ("TargetOuter", 1.5f, 0, "20", 20))),
        };
    }

    static PlankCollection Collection(params GameObject[] planks)
    {
        return new PlankCollection { planks = new List<GameObject>(planks) };
    }

    /// <summary>
    /// The root is tagged Plank; the Board child carries the collider and renderer. Each target is
    /// a child tagged Target, 0.6 in front, whose face child carries the spec's tag and its own
    /// collider.
    /// </summary>
    static GameObject MakePlank(string name, bool tutorial, float width, float height, float boardY, params (string tag, float x, float y, string combo, int bonus)[] targets)
    {
        GameObject root = GameObject.CreatePrefab(name);
        root.tag = "Plank";
        Plank plank = root.AddComponent<Plank>();
        plank.dimensions = new Vector3(width, height, 1);
        plank.TutTargets = tutorial;
        GameObject board = Child("Board", root.transform, new Vector3(0, boardY, 0));
        // The board's extent comes from its scale, e.g. 8 by 2 by 1 for the hard planks.
        board.transform.localScale = new Vector3(width, height, 1);
        board.AddComponent<BoxCollider>();
        board.AddComponent<MeshRenderer>();
        List<GameObject> targetObjects = new List<GameObject>();
        foreach (var spec in targets)
        {
            GameObject targetObject = Child("Target", root.transform, new Vector3(spec.x, spec.y, -0.6f));
            targetObject.tag = "Target";
            Target target = targetObject.AddComponent<Target>();
            target.comboText = spec.combo;
            // Combo text and bonus come straight from the spec, e.g. "10" and 10 on the easy outer
            // targets.
            target.bonusValue = spec.bonus;
            target.comboValue = targetObject.AddComponent<TextMesh>();
            GameObject face = Child(spec.tag, targetObject.transform, Vector3.zero);
            face.tag = spec.tag;
            // Each face is a 1.5 by 1.5 by 0.2 box.
            face.transform.localScale = new Vector3(1.5f, 1.5f, 0.2f);
            face.AddComponent<BoxCollider>();
            face.AddComponent<MeshRenderer>();
            targetObjects.Add(targetObject);
        }
        // targets keep the spec order; activeTargets starts empty.
        plank.targets = targetObjects.ToArray();
        plank.activeTargets = new List<GameObject>();
        return root;
    }

    /// <summary>
    /// One widget of each tuning class, each on a real variable: fall multiplier and drag distances
    /// are read by the bird; no script reads rotation lock or trunk spacing, and the game sets the
    /// camera scroll speed anew each step.
    /// </summary>
    static void MakeTuningWidgets(Transform menu)
    {
        GameObject fall = Ui("Fall Multiplier", menu);
        UpdatableFloatVariable fallWidget = fall.AddComponent<UpdatableFloatVariable>();
        fallWidget.floatVariable = fallMultiplier;
        InputField fallField = Ui("Fall Multiplier Field", fall.transform).AddComponent<InputField>();
        // Field and slider feed the same widget, so "set Fall Multiplier Slider 2" and "set Fall
        // Multiplier Field 2" both reach fallMultiplier.
        fallField.onEndEdit.AddListener(fallWidget.OnValueUpdated);
        Slider fallSlider = Ui("Fall Multiplier Slider", fall.transform).AddComponent<Slider>();
        // The slider's top is 5.
        fallSlider.maxValue = 5;
        fallSlider.onValueChanged.AddListener(fallWidget.OnValueUpdated);
        Ui("Fall Multiplier Label", fall.transform).AddComponent<Text>();

        GameObject lockObject = Ui("Rotation Lock", menu);
        UpdatableBoolVariable lockWidget = lockObject.AddComponent<UpdatableBoolVariable>();
        lockWidget.boolVariable = rotationLock;
        // A toggle with no label whose value goes to the widget.
        Tgl(lockObject.transform, "Rotation Lock Toggle", null, lockWidget.OnValueUpdated);

        GameObject scroll = Ui("Camera Scroll Speed", menu);
        UpdatableMinMaxVariable scrollWidget = scroll.AddComponent<UpdatableMinMaxVariable>();
        scrollWidget.minMaxVariable = scrollSpeed;
        // One field per end of the scroll speed range.
        Ui("Scroll Min", scroll.transform).AddComponent<InputField>().onEndEdit.AddListener(scrollWidget.OnMinValueUpdated);
        Ui("Scroll Max", scroll.transform).AddComponent<InputField>().onEndEdit.AddListener(scrollWidget.OnMaxValueUpdated);

        GameObject spacingObject = Ui("Trunk Spacing", menu);
        UpdatableRandomMinMaxVariable spacingWidget = spacingObject.AddComponent<UpdatableRandomMinMaxVariable>();
        spacingWidget.randomMinMaxVariable = spacing;
        // Four fields, one per bound: the low and high of the minimum range, then of the maximum
        // range.
        Ui("Spacing Min Min", spacingObject.transform).AddComponent<InputField>().onEndEdit.AddListener(spacingWidget.OnMinRangeMinValueUpdated);
        Ui("Spacing Min Max", spacingObject.transform).AddComponent<InputField>().onEndEdit.AddListener(spacingWidget.OnMinRangeMaxValueUpdated);
        Ui("Spacing Max Min", spacingObject.transform).AddComponent<InputField>().onEndEdit.AddListener(spacingWidget.OnMaxRangeMinValueUpdated);
        Ui("Spacing Max Max", spacingObject.transform).AddComponent<InputField>().onEndEdit.AddListener(spacingWidget.OnMaxRangeMaxValueUpdated);

        // Each ScriptableSlider has its variable set and sends its own onValueChanged to
        // OnUpdateValue; both sliders top out at 20.
        ScriptableSlider maxSlider = Ui("Slider (Max Drag Distance)", menu).AddComponent<ScriptableSlider>();
        maxSlider.floatVariable = maxDrag;
        maxSlider.maxValue = 20;
        maxSlider.onValueChanged.AddListener(maxSlider.OnUpdateValue);
        Ui("Label", maxSlider.transform).AddComponent<Text>();

        // The min slider's top follows the max drag distance.
        ScriptableSlider minSlider = Ui("Slider (Min Drag Distance)", menu).AddComponent<ScriptableSlider>();
        minSlider.floatVariable = minDrag;
        minSlider.maxValue = 20;
        minSlider.onValueChanged.AddListener(minSlider.OnUpdateValue);
        Ui("Label", minSlider.transform).AddComponent<Text>();
        // The listener sits on the min slider and watches maxDrag, with listenMax set.
        ScriptableSliderListener listener = minSlider.gameObject.AddComponent<ScriptableSliderListener>();
        listener.floatVariable = maxDrag;
        listener.listenMax = true;
    }

    static FloatVariable Float(string name, float value)
    {
        // A named FloatVariable holding the given start value.
        FloatVariable variable = ScriptableObject.CreateInstance<FloatVariable>();
        variable.name = name;
        variable.Value = value;
        return variable;
    }

    static LocalisedStringData Str(string english, string chinese)
    {
        LocalisedStringData data = ScriptableObject.CreateInstance<LocalisedStringData>();
        // The asset name is the English text.
        data.name = english;
        data.English = english;
        data.Chinese = chinese;
        return data;
    }

    static GameObject Child(string name, Transform parent, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        // Parented with worldPositionStays false, so the given position is local to the parent.
        child.transform.SetParent(parent, false);
        child.transform.localPosition = localPosition;
        return child;
    }

    static GameObject Ui(string name, Transform parent)
    {
        // Created with a RectTransform; a null parent leaves the object at the root, as for the
        // canvas.
        GameObject ui = new GameObject(name, typeof(RectTransform));
        if (parent != null) ui.transform.SetParent(parent, false);
        return ui;
    }

    static LocalisedText Label(Transform parent, string name, LocalisedStringData text)
    {
        GameObject label = Ui(name, parent);
        label.AddComponent<Text>();
        // A Text and a LocalisedText share one object; null data leaves localisedStringData unset.
        LocalisedText localised = label.AddComponent<LocalisedText>();
        localised.localisedStringData = text;
        return localised;
    }

    static Button Btn(Transform parent, string name, LocalisedStringData text, UnityAction onClick)
    {
        Button button = Ui(name, parent).AddComponent<Button>();
        // A child named Label is added only when text is given.
        if (text != null) Label(button.transform, "Label", text);
        button.onClick.AddListener(onClick);
        return button;
    }

    static Toggle Tgl(Transform parent, string name, LocalisedStringData text, UnityAction<bool> onValueChanged)
    {
        Toggle toggle = Ui(name, parent).AddComponent<Toggle>();
        if (text != null) Label(toggle.transform, "Label", text);
        // A null listener is skipped, so toggles may get handlers later, as the language toggles
        // do.
        if (onValueChanged != null) toggle.onValueChanged.AddListener(onValueChanged);
        return toggle;
    }
}
