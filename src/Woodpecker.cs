/*
 * Drives a player character that clings to planks and is launched by a pull-back drag. The touch
 * callbacks registered in OnEnable build a drag vector from a virtual anchor point. OnTouchUp
 * starts Detatch when the character is attached, which unparents it and applies an impulse
 * opposite to that vector. Attach raycasts forward to pin the character to a plank or target, and
 * the target's tag picks a bonus popup, a portal teleport (DoTeleport) or a power jump; a miss
 * locks input and attaching. LateUpdate applies extra gravity, draws the predicted arc, clamps
 * speed and keeps the blob shadow under the body, while _attachedPlank, CanAttach, AllowInput and
 * _teleporting carry state between these paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Yodo1.MAS;
using UnityEngine.EventSystems;

/// <summary>
/// Needs a Rigidbody and an AudioSource on the same object, a scene object named "GameManager", and
/// at least one child transform, which Awake takes as the aiming anchor.
/// </summary>
public class Woodpecker : MonoBehaviour {



    [Header("Physic Properties")]

    public ScriptableVariables.FloatVariable maxVelocity;
    /// <summary>
    /// Turns the drag vector into a launch impulse and into the trajectory's start velocity. Attach
    /// sets it to 1.3 times defaultVelocity on a guide target, and Detatch or ResolveParent puts it
    /// back.
    /// </summary>
    public ScriptableVariables.FloatVariable velocityMultiplier;
    public ScriptableVariables.FloatVariable defaultVelocity;
    /// <summary>
    /// Scales the extra downward acceleration added in LateUpdate and the gravity used to predict
    /// the arc.
    /// </summary>
    public ScriptableVariables.FloatVariable fallMultiplier;
    Rigidbody _rigidbody;
    /// <summary>
    /// Holds the latest forward raycast, and ResolveParent reads it, so it must run before any
    /// other raycast overwrites this field.
    /// </summary>
    RaycastHit _hit;

    /// <summary>
    /// When set, drags are cut to straight downward pulls and launches are purely vertical.
    /// </summary>
    [SerializeField] bool _rotationLock;

    float wingMultiplier = 1;
    /// <summary>
    /// Gates all three touch handlers; it is cleared by any Attach call that does not pin the
    /// character, and held off during teleports, wing boosts and revives.
    /// </summary>
    public bool AllowInput
    {
        get
        {
            return _allowInput;
        }
        set
        {
            _allowInput = value;
        }
    }
    [SerializeField] bool _allowInput = true;
    /// <summary>
    /// Once false, Attach skips both its success and miss paths and only keeps input locked, so the
    /// flag must be set again before a retry (DoTeleport, DoWingBoost, MoveToPosition and
    /// ResetPosition do so).
    /// </summary>
    bool _canAttach = true;

    public bool BlockRotation
    {
        get
        {
            return _rotationLock;
        }

        set
        {
            _rotationLock = value;
        }
    }

    public bool CanAttach
    {
        get
        {
            return _canAttach;
        }
        private set
        {
            _canAttach = value;
        }
    }
    public bool Boosting
    {
        get
        {
            return _boosting;
        }
    }
    public bool Teleporting
    {
        get
        {
            return _teleporting;
        }
    }
    public bool Falling
    {
        get
        {
            return _falling;
        }
    }
    /// <summary>
    /// True from a successful Attach until Detatch clears the plank one frame after it starts.
    /// </summary>
    public bool Attached
    {
        get
        {
            return _attachedPlank != null;
        }
    }

    [Header("Control")]
    public ScriptableVariables.FloatVariable minDragDistance;
    public ScriptableVariables.FloatVariable maxDragDistance;
    bool _boosting;
    bool _teleporting;
    bool _falling;
    /// <summary>
    /// Target of the curve-driven lerp in the aim handlers; the result is divided by 10 before use.
    /// </summary>
    public int maxRotationAngle = -45;
    public bool superJump;
    public GameObject superParticles;
    float jumpMultiplyer;
    /// <summary>
    /// Counts landings since a guide target: the guide sets it to 1 and each later landing adds one
    /// up to GUIDE_JUMP_COUNT_MAX. The landing after it reaches 3 restores the normal multiplier,
    /// so a guide gives three boosted launches.
    /// </summary>
    int guideJumpCount;
    const int GUIDE_JUMP_COUNT_MAX = 3;
    /// <summary>
    /// Runs only in the Game state before the first pull; every _temptTime seconds LateUpdate
    /// pulses the anchor and spawns temptObject on the current plank.
    /// </summary>
    float _temptTimer = 0;
    float _temptTime = 5;
    bool vibrateOnce;

    [Header("Graphics")]
    public Animator animator;
    public GameObject woodpeckerBeak;
    public GameObject woodPeckerBody;
    public AnimationCurve rotationCurve;
    /// <summary>
    /// One entry is picked at random for each peck hole, so the array must not be empty.
    /// </summary>
    public GameObject[] peckHolePrefab;
    public GameObject flashObject;
    public GameObject temptObject;
    public LineRenderer trajectoryRenderer;
    /// <summary>
    /// Arc length between trajectory points: each step lasts 0.5 divided by the current speed.
    /// </summary>
    private float _lineSegmentScale = 0.5f;
    public GameObject sweatObj;
    private float _maxAngle = 65f;
    public SpriteRenderer blobShadow;
    private Vector3 _defaultShadowScale;
    public bool emote;
    public GameObject characterCOM;

    Vector3 _previousPos;
    Vector3 _currentPos;

    /// <summary>
    /// First child found under this object, since GetComponentsInChildren lists the object's own
    /// transform first; it is tilted while aiming and zeroed on release.
    /// </summary>
    Transform _anchor;

    [Header("Audio")]
    public AudioClip sfxPeck;
    public AudioClip sfxPull;
    public AudioClip sfxJumpSpin;
    public AudioClip sfxJumpFlap;
    public AudioClip sfxJumpFlip;
    public AudioClip sfxStick;
    public AudioClip sfxWoosh;
    public AudioClip sfxTeleport;
    public AudioClip sfxTeleportOut;
    public AudioClip sfxSuperGuide;
    public AudioClip sfxRevive;
    public AudioClip sfxDeath;
    public AudioClip sfxHeight;
    AudioSource _source;
    /// <summary>
    /// Set on touch down so the pull sound plays once per gesture, the first time the drag exceeds
    /// minDragDistance.
    /// </summary>
    bool _canPlayPullSfx = false;

    /// <summary>
    /// Plank the character is pinned to; null whenever it is free, which is what Attached tests.
    /// </summary>
    GameObject _attachedPlank;
    public GameObject previousAttachedPlank
    {
        get
        {
            return _previousAttachedPlank;
        }
        private set
        {
            _previousAttachedPlank = value;

        }
    }
    GameObject _previousAttachedPlank;
    /// <summary>
    /// Kept so OnDisable can remove exactly the listener that OnEnable added.
    /// </summary>
    public InputEventNS.InputHandler _inputHandler;
    const int EVENT_HISTORY_LENGTH = 3;

    /// <summary>
    /// Placed 500 units above the real touch point, so holding the finger still reads as a full
    /// downward pull. For example, touch at (300, 800) gives an anchor at (300, 1300); dragging to
    /// (400, 800) gives a drag of (100, -500), and the launch goes up and to the left.
    /// </summary>
    Vector3 _touchDownPosition;
    /// <summary>
    /// Screen-space pull vector; its negation is the launch direction. It also drives the shadow
    /// stretch and the arc length, and Detatch zeroes it after each launch.
    /// </summary>
    public Vector3 _dragDirection;

    GameManager _gameManager;

    public Transform peckerBody;
    /// <summary>
    /// World position at the last attachment; MoveToPosition returns the character here on revive.
    /// </summary>
    public Vector3 lastAttachedPos;
    /// <summary>
    /// Incremented on every successful Attach; Detatch shows encouragement messages for counts 1 to
    /// 4 in a first game or round.
    /// </summary>
    public int jumpCount;
    public float currentTimeSpeed;
    /// <summary>
    /// These three flags make each tutorial analytics event fire at most once for this component's
    /// lifetime.
    /// </summary>
    bool tutorialDraged;
    bool tutorialReleased;
    bool tutorialCatchBoard;


    private void Awake()
    {
        _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        _rigidbody = GetComponent<Rigidbody>();
        // Index 1 skips this object's own transform, which is always first in the returned array.
        _anchor = GetComponentsInChildren<Transform>()[1];
        _source = GetComponent<AudioSource>();
        // Registers this character with the pull-back guide so the guide can read its state.
        _gameManager.pullbackGuide.player = this;
        // Scene start position, which ResetPosition returns to.
        resetPos = transform.position;
        emote = true;
        _defaultShadowScale = blobShadow.transform.localScale;
    }

    private void Start()
    {
        oldJump = SaveGameManager.prefsData.jump;
    }

    private void OnEnable()
    {
        // Paired with OnDisable, so re-enabling never registers the callbacks twice.
        _inputHandler = InputEventNS.InputEvent.AddListenerTouchOrMouse(OnTouchDown, OnTouchDrag, OnTouchUp, 3f);
        
    }

    /// <summary>
    /// The input listener is added on enable and removed on disable.
    /// </summary>
    public void OnDisable()
    {
        InputEventNS.InputEvent.RemoveListener(_inputHandler);
    }
    float timer = 0;
    private void LateUpdate()
    {
        if (_gameManager.gameState == GameState.Menu)
        {

            // In the menu, an idle animation plays roughly every 10 seconds.
            timer += 1 * Time.deltaTime;
            if (timer > 10)
            {
                MenuAnimate();
                
                timer = 0;
            }
            
        }

        // Shadow opacity fades with horizontal distance from the centre: 0.7 at x = 0, none at |x|
        // of 8 or more. At x = 4, InverseLerp gives 0.5 and the alpha is 0.35.
        blobShadow.color = new Color(0, 0, 0, Mathf.Lerp(0, 0.7f, Mathf.InverseLerp(8, 0, Mathf.Abs(transform.position.x))));

        Vector3 currPos = boneTransform.transform.position;
        // The shadow follows the body bone but is pinned at z = -0.1 whatever the character's
        // depth.
        currPos.z = -0.1f;
        blobShadow.transform.position = currPos;
        // Stretches the shadow's y scale from its default toward 1.3 as the drag approaches
        // maxDragDistance.
        blobShadow.transform.localScale = new Vector3(_defaultShadowScale.x, Mathf.Lerp(_defaultShadowScale.y, 1.3f, Mathf.InverseLerp(0, maxDragDistance.Value, _dragDirection.magnitude)), _defaultShadowScale.z);
        Vector3 shadowAngle = _anchor.transform.localEulerAngles;
        // The shadow copies the anchor's turn but not its aiming tilt about x.
        shadowAngle.x = 0;
        blobShadow.transform.localEulerAngles = shadowAngle;

        if (!_gameManager.firstPull && _gameManager.gameState == GameState.Game)
        {
            _temptTimer += 1f * Time.deltaTime;
            if (_temptTimer > _temptTime)
            {
                iTween.PunchScale(_anchor.gameObject, iTween.Hash("x", -0.35f, "y", -0.35f, "time", 0.65f));
                GameObject spawnedTemptObject = Instantiate(temptObject, transform.position, Quaternion.identity);
                // Parents the hint to the current plank, so this assumes the character is attached
                // before the first pull.
                spawnedTemptObject.transform.SetParent(_attachedPlank.transform, true);
                _temptTimer = 0f;
            }
        }

        if (Teleporting)
        {
            // While teleporting, iTween moves the character, so physics velocity is held at zero.
            _rigidbody.velocity = Vector3.zero;
        }
        else if (Boosting && !Attached)
        {
            _rigidbody.velocity = Vector3.zero;
            // While boosting and free, the character is eased sideways toward x = 0 at its current
            // height.
            Vector3 endPos = new Vector3(0, transform.position.y, transform.position.z);
            Vector3 lerpTo = Vector3.Slerp(transform.position, endPos, 10 * Time.deltaTime);
            transform.position = lerpTo;
        }
        else
        {
            // Adds gravity times fallMultiplier as extra downward acceleration each frame.
            _rigidbody.velocity += Vector3.up * Physics.gravity.y * fallMultiplier.Value * Time.deltaTime;
        }
        // The renderer object is active only between touch down and touch up, so the arc is
        // redrawn only while aiming.
        if (trajectoryRenderer != null && trajectoryRenderer.gameObject.activeSelf && !Teleporting && !Boosting)
        {
            DrawTrajectory(-_dragDirection * velocityMultiplier.Value);
        }
        _rigidbody.velocity = Vector3.ClampMagnitude(_rigidbody.velocity, maxVelocity.Value);
        if (autoScroll)
        {
            AutoScroll();
        }

        _currentPos = transform.position;
        if (autoPeck && !Attached && !Teleporting && !Boosting)
        {
            // Debug auto-peck: when falling faster than 0.8 units per second and a plank or target
            // is ahead, it attaches as a player tap would.
            if (_rigidbody.velocity.y < -0.8f && Physics.Raycast(transform.position + Vector3.back * 2, Vector3.forward, out _hit, 100))
            {
                // The test reads the hit collider's parent, so every collider the ray can reach is
                // expected to sit under a parent object.
                if (_hit.transform.parent.gameObject.tag == "Plank" || _hit.transform.gameObject.tag.Contains("Target"))
                {
                    if (_attachedPlank == null)
                    {
                        CanAttach = true;
                        Attach(true);
                    }
                }
            }
        }
    }

    private void valueToExample() {
        // Stopping the named tween first keeps only one "PullPercent" tween running.
        iTween.StopByName("PullPercent");
        iTween.ValueTo(gameObject, iTween.Hash("name", "PullPercent", "from", 0, "to", 1, "onupdatetarget", gameObject, "onupdate", "updateFromValue", "time", .15f, "easetype", iTween.EaseType.linear));
    }

    public void updateFromValue(float newValue) {


    }


    /// <summary>
    /// Starts an aim: it shows the arc, fakes a full-length downward drag and poses the anchor. A
    /// tap arriving while the character is free also tries to peck the plank in front.
    /// </summary>
    public void OnTouchDown(InputEventNS.InputHandler _input)
    {
        if (AllowInput)
        {
            if (!enabled)
            {
                return;
            }
            // Multi-touch gestures are ignored in every handler.
            if (Input.touchCount > 1)
            {
                return;
            }

            trajectoryRenderer.gameObject.SetActive(true);
            InputEventNS.InputHandlerPointer _pointer = (InputEventNS.InputHandlerPointer)_input;
            _touchDownPosition = _pointer.currentPosition + Vector3.up * 500;
            // With the fake drag clamped to maxDragDistance, the near-maximum branch below is
            // taken at touch down whenever maxDragDistance is at most 1000.
            _dragDirection = Vector3.down * 1000;
            _dragDirection = Vector3.ClampMagnitude(_dragDirection, maxDragDistance.Value);
            Vector3 aimDir = _touchDownPosition - _pointer.currentPosition;
            float angle = Mathf.Atan2(aimDir.y, aimDir.x);
            float diff = rotationCurve.Evaluate(Mathf.InverseLerp(0, maxDragDistance.Value, _dragDirection.magnitude));
            float AngleValue = Mathf.Lerp(0, maxRotationAngle, diff);
            
            _anchor.localRotation = Quaternion.AngleAxis(AngleValue /10, Vector3.right);

        

            _anchor.transform.Rotate(Vector3.forward * (Mathf.Rad2Deg * angle + -90f),Space.Self);
            
            // The anchor's final local x angle is forced to -75, whatever tilt came from the
            // curve.
            _anchor.localEulerAngles = new Vector3( -75, _anchor.localEulerAngles.y, _anchor.localEulerAngles.z);


            // Within 20 units of the maximum pull the body jitters with a ping-pong scale. Sweat
            // shows once per flight, because emote is only set again by Detatch.
            if (_dragDirection.magnitude > maxDragDistance.Value - 20)
            {
                iTween.ScaleTo(peckerBody.gameObject, iTween.Hash("x", 1f, "y", 1.02f, "z", 1.02f, "time", 0.05f, "easetype", iTween.EaseType.linear, "LoopType", iTween.LoopType.pingPong));
                if (sweatObj != null && emote)
                {
                    emote = false;
                    sweatObj.SetActive(true);
                }

                if (_gameManager.isTapticEnabled && vibrateOnce)
                {
                    vibrateOnce = false;
                }
            }
            else
            {
                iTween.Stop(peckerBody.gameObject);
                peckerBody.transform.localScale = Vector3.one;
                vibrateOnce = true;
            }

            _canPlayPullSfx = true;
            // With the fake full-length drag, the pull sound usually plays right here and the drag
            // handler's copy does not.
            if (_canPlayPullSfx && _dragDirection.magnitude > minDragDistance.Value)
            {
                PlaySoundEffect(sfxPull);
                _canPlayPullSfx = false;
            }

            // A quick tap counts as a peck only if the gesture's first recorded sample is under
            // 0.25 s old; on success the body scale tween is cancelled.
            if (Attached == false && Boosting == false && Time.time - _pointer.positions[0].time < 0.25f && Attach(true))
            {
                iTween.ScaleTo(peckerBody.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.1f, "easetype", iTween.EaseType.linear));
            }
        }
    }
    public void OnTouchDrag(InputEventNS.InputHandler _input)
    {
        if (AllowInput)
        {
            if (!enabled)
            {
                return;
            }
            if (Input.touchCount > 1)
            {
                return;
            }

            // Drags do nothing until the tutorial count reaches 3.
            if (_gameManager.guiTutorial.tutorialCount < 3){
                return;
            }
            InputEventNS.InputHandlerPointer _pointer = (InputEventNS.InputHandlerPointer)_input;

            _dragDirection = _pointer.currentPosition - _touchDownPosition;
            Vector3 aimDir = _touchDownPosition - _pointer.currentPosition;

            // Rotation lock keeps only the vertical part of the pull and drops upward drags, so
            // only downward pulls remain.
            if (_rotationLock)
            {
                _dragDirection.x = 0;
                aimDir.x = 0;
                if (_dragDirection.y > 0)
                {
                    _dragDirection.y = 0;
                }
            }

            if (Attached == true)
            {
                // Scaling by 100 and then clamping makes almost any pull full length, so mainly
                // the direction changes while attached.
                _dragDirection = _dragDirection * 100f;
                _dragDirection = Vector3.ClampMagnitude(_dragDirection, maxDragDistance.Value);

                float angle = Mathf.Atan2(aimDir.y, aimDir.x);
                float diff = rotationCurve.Evaluate(Mathf.InverseLerp(0, maxDragDistance.Value, _dragDirection.magnitude));
                float AngleValue = Mathf.Lerp(0, maxRotationAngle, diff);
                _anchor.localRotation = Quaternion.AngleAxis(AngleValue / 10, Vector3.right);

                _anchor.localEulerAngles = new Vector3(-75, _anchor.localEulerAngles.y, _anchor.localEulerAngles.z);
                _anchor.transform.Rotate( Vector3.forward * (Mathf.Rad2Deg * angle + -90f),Space.Self);
            }

            if (_canPlayPullSfx && _dragDirection.magnitude > minDragDistance.Value)
            {
                PlaySoundEffect(sfxPull);
                _canPlayPullSfx = false;
            }

            // b_DragBegin makes the drag analytics fire once per gesture, the first time the drag
            // passes the minimum.
            if (!b_DragBegin && _dragDirection.magnitude > minDragDistance.Value)
            {
                b_DragBegin = true;
                // During the first game, the first drag is reported under the tutorial key and
                // later ones under the normal key.
                if (_gameManager.gameState == GameState.Game && _gameManager.playedCount == 0 && !tutorialDraged)
                {
                    Yodo1SDKManager.Instance.AnalyticsData(StaticString.TutorialAnalyticsKey.tutorial_drag_character, "1");
                    tutorialDraged = true;
                }
                else
                {
                    Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.drag_character, "1");
                }
            }
        }
    }
    bool b_DragBegin;
    Vector2 startPos;

    public void OnTouchUp(InputEventNS.InputHandler _input)
    {
        // Releases are ignored while a UI element is selected, so pressing a button does not
        // launch the character.
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            if (AllowInput)
            {
                if (!enabled)
                {
                    return;
                }
                if (Input.touchCount > 1)
                {
                    return;
                }

                trajectoryRenderer.gameObject.SetActive(false);

                if (b_DragBegin)
                {
                    b_DragBegin = false;
                    // Release is reported as success when the drag ended beyond minDragDistance,
                    // with the tutorial variant once during the first game.
                    if (_gameManager.gameState == GameState.Game && _gameManager.playedCount == 0 && !tutorialReleased)
                    {
                        if (_dragDirection.magnitude <= minDragDistance.Value)
                        {
                            Yodo1SDKManager.Instance.AnalyticsData(StaticString.TutorialAnalyticsKey.tutorial_release_character_fail, "1");
                        }
                        else
                        {
                            Yodo1SDKManager.Instance.AnalyticsData(StaticString.TutorialAnalyticsKey.tutorial_release_character_success, "1");
                        }
                        tutorialReleased = true;
                    }
                    else
                    {
                        if (_dragDirection.magnitude <= minDragDistance.Value)
                        {
                            Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.release_character_fail, "1");
                        }
                        else
                        {
                            Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.release_character_success, "1");
                        }
                    }
                }

                InputEventNS.InputHandlerPointer _pointer = (InputEventNS.InputHandlerPointer)_input;
                _anchor.eulerAngles = new Vector3(0f, 0f, 0f);
                sweatObj.SetActive(false);
                // A second chance to peck on a quick tap, called only for its side effects and
                // skipped during teleports.
                if (Attached == false && Boosting == false && !_teleporting && Time.time - _pointer.positions[0].time < 0.25f && Attach(true))
                {
                }

                // Launches only when attached and pulled past minDragDistance; shorter pulls leave
                // the character on its plank.
                if (Attached == true && _dragDirection.magnitude > minDragDistance.Value)
                {
                    StartCoroutine(Detatch(true));
                }
                iTween.Stop(peckerBody.gameObject);
                peckerBody.transform.localScale = Vector3.one;

            }
        }
    }

    RaycastHit rh;
    /// <summary>
    /// Returns true only when a new attachment is made. It casts from 2 units behind the character
    /// along +z for up to 100 units. Every path that does not return true locks input and, if
    /// attaching was allowed, clears CanAttach.
    /// </summary>
    public bool Attach(bool _showMisses)
    {
        bool playSound = true;
        if (CanAttach)
        {
            if (Physics.Raycast(transform.position + Vector3.back * 2, Vector3.forward, out _hit, 100))
            {
                // A hit counts if its parent is tagged Plank or its own tag contains "Target".
                if (_hit.transform.parent.gameObject.tag == "Plank" || _hit.transform.gameObject.tag.Contains("Target"))
                {
                    if (_attachedPlank == null)
                    {
                        animator.SetTrigger("PinPlank");
                        _attachedPlank = _hit.transform.parent.gameObject;
                        // Kinematic so that the character rides along with its parent plank
                        // instead of falling.
                        _rigidbody.isKinematic = true;
                        jumpCount++;
                        // Exact target tags pick a special effect; other tags, including a plain
                        // plank's, take the default branch.
                        switch (_hit.transform.gameObject.tag)
                        {
                            case "TargetOuter":
                                Target target = _hit.transform.gameObject.GetComponentInParent<Target>();
                                Yodo1SDKManager.Instance.AnalyticsData(StaticString.GetLandKey(target.comboText), "1");
                                // Rebinds the attachment to the Plank ancestor and destroys the
                                // target; it must run while _hit still holds this raycast.
                                ResolveParent();
                                _gameManager.ShowPopUp(0, target.bonusValue, "NICE!");
                                break;
                            case "TargetPower":
                                Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.land_magic, "1");
                                if (!SaveGameManager.prefsData.firstMagicSession)
                                {
                                    AnalyticsFirstTargets("TargetPower");
                                    SaveGameManager.prefsData.firstMagicSession = true;
                                }
                                ResolveParent();
                                _gameManager.PlayTargetHit();
                                // Skips the peck hole below for portal targets; the stick sound
                                // still plays.
                                playSound = false;

                                _anchor.eulerAngles = new Vector3(0f, _anchor.eulerAngles.y, _anchor.eulerAngles.z);
                                StartCoroutine(DoTeleport());
                                break;
                            case "TargetGuide":
                                ResolveParent();
                                _gameManager.ShowPopUp(0, 0, "POWER JUMP!");
                                velocityMultiplier.Value = defaultVelocity.Value * 1.3f;
                                trajectoryRenderer.material.color = Color.red;
                                // Restarts the power-jump count; ResolveParent's increment or
                                // reset just above is overridden.
                                guideJumpCount = 1;
                                PlaySoundEffect(sfxSuperGuide, 0.2f);
                                superJump = true;
                                superParticles.SetActive(true);
                                Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.land_aim, "1");
                                if (!SaveGameManager.prefsData.firstAimSession)
                                {
                                    AnalyticsFirstTargets("TargetGuide");
                                    SaveGameManager.prefsData.firstAimSession = true;
                                }
                                break;

                            default:
                                // Ordinary landings advance the power-jump count, and the landing
                                // after it reaches the maximum ends the power jump.
                                if (guideJumpCount < GUIDE_JUMP_COUNT_MAX)
                                {
                                    guideJumpCount++;
                                }
                                else
                                {
                                    
                                    velocityMultiplier.Value = defaultVelocity.Value;
                                    superJump = false;
                                    superParticles.SetActive(false);
                                }
                                // Moves the arc 0.25 toward -z and parents it to the plank, so it
                                // follows the plank.
                                trajectoryRenderer.transform.position = transform.position + Vector3.back * 0.25f;
                                trajectoryRenderer.transform.SetParent(_attachedPlank.transform, true);
                                break;
                        }

                        if (!superJump)
                        {
                            trajectoryRenderer.material.color = Color.white;
                        }
                        // World position is kept, so the character stays where it hit.
                        transform.SetParent(_attachedPlank.transform, true);
                        lastAttachedPos = transform.position;
                        if (playSound)
                        {
                            GameObject spawnedHoleMask;
                            int rand = UnityEngine.Random.Range(0, peckHolePrefab.Length);
                            // Random.Range with ints excludes the upper bound, so the index is
                            // always valid for a non-empty array and the spin is 0 to 359 degrees.
                            spawnedHoleMask = Instantiate(peckHolePrefab[rand], this.transform.position + Vector3.back * 0.026f, Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.forward));
                            spawnedHoleMask.transform.SetParent(_attachedPlank.transform, true);
                        }

                        GameObject spawnedFlashObject;
                        // The flash sits 0.001 further along -z than the hole.
                        spawnedFlashObject = Instantiate(flashObject, this.transform.position + Vector3.back * 0.027f, Quaternion.identity);
                        spawnedFlashObject.transform.SetParent(_attachedPlank.transform, true);

                        PlaySoundEffect(sfxStick, 0.65f);

                        //Stretch Woodpecker's head
                        iTween.MoveTo(woodpeckerBeak, iTween.Hash("z", 0f, "isLocal", true, "time", 0.09f, "easeType", iTween.EaseType.easeOutCirc));
                        iTween.ScaleTo(woodpeckerBeak, iTween.Hash("y", 1.15, "isLocal", true, "time", 0.09f, "easeType", iTween.EaseType.easeOutCirc));
                        
                        // Landing on a different plank shrinks the targets still active on the one
                        // just left; landing back on the same plank leaves them alone.
                        if (_previousAttachedPlank != null)
                        {
                            if (_attachedPlank != _previousAttachedPlank)
                            {
                                Plank prev = _previousAttachedPlank.GetComponent<Plank>();
                                foreach (GameObject obj in prev.activeTargets)
                                {
                                    obj.GetComponent<Target>().Shrink();
                                }
                            }
                        }
                        
                        if (_gameManager.gameState == GameState.Game && _gameManager.playedCount == 0 && !tutorialCatchBoard)
                        {
                            Yodo1SDKManager.Instance.AnalyticsData(StaticString.TutorialAnalyticsKey.tutorial_click_board_success, "1");
                            tutorialCatchBoard = true;
                        }
                        else
                        {
                            Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_board_success, "1");
                        }
                        _falling = false;
                        return true;
                    }
                }
            }
        }


        // Miss effects need attaching to be allowed and _showMisses set; teleport and revive
        // landings pass false, so they fail silently.
        if (CanAttach && _showMisses == true)
        {
            _falling = true;
            trajectoryRenderer.gameObject.SetActive(false);

            _anchor.transform.localEulerAngles = Vector3.zero;

            if (UnityEngine.Random.value > 0.5f)
            {
                animator.SetTrigger("Falling1");
            }
            else
            {
                animator.SetTrigger("Falling2");
            }
            PlaySoundEffect(sfxPeck, 9);

            _gameManager.guiGameInfo.DisplayMessage("MISS!");

            // In a first game or round, a miss is reported as middle when -4 < x < 4 and as side
            // otherwise.
            if (_gameManager.playedCount ==0 ||  _gameManager.roundCount == 0)
            {
                if((transform.position.x > -4 )&&(transform.position.x < 4 ))
                {
                    Yodo1SDKManager.Instance.AnalyticsData(StaticString.NewTutorialAnalyticsKey.tutoriallevel_failmid, "1");
                }
                else
                {
                    Yodo1SDKManager.Instance.AnalyticsData(StaticString.NewTutorialAnalyticsKey.tutoriallevel_failside, "1");
                }
            }
            // Restores normal game speed after a miss.
            Time.timeScale = 1;
        }
        AllowInput = false;
        
        // Runs before CanAttach is cleared, so its guard passes only when this call began with
        // attaching allowed.
        PlankFail();
        return CanAttach = false;
    }
   
   
    /// <summary>
    /// Reports the lowest active plank above the one last left, which is the plank the failed jump
    /// was heading for. Nothing is sent before any plank has been left, or when no plank is higher.
    /// </summary>
    void PlankFail()
    {
        if (!CanAttach) {
            return;
        }

        // Sorts the shared plank list in place by height, lowest first, so the first match is the
        // nearest plank above.
        _gameManager.plankManager.activePlanks.Sort((Plank a, Plank b) => { return a.transform.position.y.CompareTo(b.transform.position.y); });
        for (int i = 0; i < _gameManager.plankManager.activePlanks.Count; i++)
        {
            if (_previousAttachedPlank != null) {
                if (_gameManager.plankManager.activePlanks[i].transform.position.y > _previousAttachedPlank.transform.position.y)
                {
                    Yodo1SDKManager.Instance.AnalyticsData(StaticString.PlanksFail(_gameManager.plankManager.activePlanks[i].name), "1");
                    break;
                }
            }
        }
    }

    void ResolveParent()
    {
        // Climbs from the hit collider's parent to its Plank owner, because a target's parent need
        // not be the plank itself.
        _attachedPlank = _hit.transform.parent.gameObject.GetComponentInParent<Plank>().gameObject;
        transform.parent = _attachedPlank.transform;
        _hit.transform.gameObject.GetComponentInParent<Target>().DestroySelf();
        trajectoryRenderer.transform.position = transform.position + Vector3.back * 0.25f;
        trajectoryRenderer.transform.SetParent(_attachedPlank.transform, true);
        // Same power-jump counting as an ordinary landing, so target landings also use up a
        // guide's boost.
        if (guideJumpCount < GUIDE_JUMP_COUNT_MAX)
        {
            guideJumpCount++;
        }
        else
        {
            superJump = false;
            velocityMultiplier.Value = defaultVelocity.Value;
        }
    }

    /// <summary>
    /// Releases the character from its plank and launches it opposite the drag. DoTeleport and
    /// DoWingBoost run it inline with yield return to move the character away from the plank before
    /// taking control.
    /// </summary>
    public IEnumerator Detatch(bool _playAudio)
    {
        animator.StopPlayback();
        // The first release stops the tempting hint in LateUpdate.
        if (!_gameManager.firstPull)
        {
            _gameManager.firstPull = true;
        }

        if (_gameManager.playedCount == 0 || _gameManager.roundCount == 0)
        {
            switch (jumpCount)
            {
                default:
                    break;
                case 1:
                    _gameManager.guiGameInfo.DisplayMessage("YES!");
                    break;
                case 2:
                    _gameManager.guiGameInfo.DisplayMessage("GREAT!");
                    break;
                case 3:
                    _gameManager.guiGameInfo.DisplayMessage("NICE!");
                    break;
                case 4:
                    _gameManager.guiGameInfo.DisplayMessage("LETS GO!");
                    break;
            }
        }

        if (superJump == true)
        {
            animator.SetTrigger("DoubleFlip");
        }
        else
        {
            // A random value picks spin, wing-flap or front-flip, each for roughly a third of the
            // range.
            float seed = UnityEngine.Random.value;
            float maxSeed = 1;

            if (seed <= maxSeed)
            {
                if (seed <= (maxSeed * 0.33f))
                {
                    animator.SetTrigger("Spinning");
                    PlaySoundEffect(sfxJumpSpin, 0.8f);
                }
                else if (seed > (maxSeed * 0.34f) && seed <= (maxSeed * 0.66f))
                {
                    PlaySoundEffect(sfxJumpFlap, 0.8f);
                    animator.SetTrigger("WingFlap");

                }
                else if (seed > (maxSeed * 0.67f) && seed <= (maxSeed * 1f))
                {
                    PlaySoundEffect(sfxJumpFlip);
                    animator.SetTrigger("FrontFlip");
                }
            }
        }

        
        
        
        // The release happens one frame after the animation triggers are set.
        yield return null;
        _rigidbody.isKinematic = false;
        // Records the plank just left before clearing it; revive and PlankFail both rely on that
        // record.
        _previousAttachedPlank = _attachedPlank;
        _attachedPlank = null;
        transform.SetParent(null);
        emote = true;

        iTween.MoveTo(woodpeckerBeak, iTween.Hash("z", -0.25f, "isLocal", true, "time", 0.09f, "easeType", iTween.EaseType.easeOutCirc));
        iTween.ScaleTo(woodpeckerBeak, iTween.Hash("y", .5f, "isLocal", true, "time", 0.09f, "easeType", iTween.EaseType.easeOutCirc));

        // Boosted launches keep the raised multiplier; normal launches restore the default first.
        if (superJump == true)
        {
            _rigidbody.AddForce(-_dragDirection * velocityMultiplier.Value, ForceMode.Impulse);
            PlaySoundEffect(sfxJumpFlip, 0.8f);
        }
        else
        {
            velocityMultiplier.Value = defaultVelocity.Value;
            if (_rotationLock)
            {
                // With rotation lock only the vertical part is launched: a drag of (0, -300) gives
                // an upward impulse of 300 times the multiplier.
                _rigidbody.AddForce(new Vector3(0, -_dragDirection.y, 0) * velocityMultiplier.Value, ForceMode.Impulse);
            }
            else
            {
                _rigidbody.AddForce(-_dragDirection * velocityMultiplier.Value, ForceMode.Impulse);
            }
        }
        // Clearing the drag shrinks the shadow and arc back to rest.
        _dragDirection = Vector3.zero;
    }

    public void OnTriggerEnter(Collider _other)
    {
        // Wing pickups work only in mid-air, outside a teleport and while attaching is allowed.
        if (_other.gameObject.tag == "Wings")
        {
            if (Attached == false)
            {
                if (Teleporting == false && CanAttach)
                {
                    StartCoroutine(DoWingBoost());
                    Destroy(_other.gameObject);

                    Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.land_wings, "1");
                    if (!SaveGameManager.prefsData.firstWingsSession)
                    {
                        // Destroy is deferred to the end of the frame, so the tag can still be
                        // read here.
                        AnalyticsFirstTargets(_other.gameObject.tag);
                        SaveGameManager.prefsData.firstWingsSession = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Wing boost: spawns three planks, then flies the character over five seconds to a random one
    /// of the first three targets on the last plank in activePlanks and attaches there.
    /// </summary>
    IEnumerator DoWingBoost()
    {
        animator.SetTrigger("QuickFlap");
        iTween.RotateTo(_anchor.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.09f, "easeType", iTween.EaseType.easeOutCirc));

        _gameManager.plankManager.SpawnNewPlank(false);
        _gameManager.plankManager.SpawnNewPlank(false);
        _gameManager.plankManager.SpawnNewPlank(false);
        // Picks 0, 1 or 2, so that plank needs at least three targets.
        int rand = UnityEngine.Random.Range(0, 3);

        // The camera follows quickly during the flight and returns to 2.5 at the end.
        _gameManager.cameraFollowSpeed.Value = 20;
        _gameManager.camAnchor.transform.localEulerAngles = Vector3.zero;
        AllowInput = false;
        // Detaches the arc from the old plank so it is not carried away with it.
        trajectoryRenderer.transform.parent = null;
        _teleporting = true;
        CanAttach = false;

        PlaySoundEffect(sfxWoosh, 2f);
        yield return new WaitForSeconds(0.25f);

        iTween.RotateTo(characterCOM.gameObject, iTween.Hash("x", -90, "y", 0, "z",0, "time", 1f, "easeType", iTween.EaseType.easeOutCirc));

        yield return Detatch(false);

        // Kinematic after release so iTween alone moves the character.
        _rigidbody.isKinematic = true;

        animator.SetTrigger("WingFlap");

        GameObject _nextTeleportTarget = _gameManager.plankManager.activePlanks[_gameManager.plankManager.activePlanks.Count - 1].GetComponent<Plank>().targets[rand];
        Vector3 _nextTeleportPosition = new Vector3(_nextTeleportTarget.transform.position.x, _nextTeleportTarget.transform.position.y, this.transform.position.z);
        iTween.MoveTo(this.gameObject, iTween.Hash("position", _nextTeleportPosition, "time", 5, "isLocal", false, "easeType", iTween.EaseType.easeInOutSine));

        // The flight lasts 5 s; the last second is used to turn the body upright again.
        yield return new WaitForSeconds(4);

        animator.SetTrigger("QuickFlap");
        iTween.RotateTo(characterCOM.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 1f, "easeType", iTween.EaseType.easeOutCirc));


        yield return new WaitForSeconds(1);

        _gameManager.cameraFollowSpeed.Value = 2.5f;
        CanAttach = true;
        characterCOM.transform.localEulerAngles = Vector3.zero;
        _anchor.transform.localEulerAngles = Vector3.zero;
        // Input is restored below even if this landing fails, because Attach(false) shows no miss.
        Attach(false);

        yield return new WaitForSeconds(0.25f);
        _teleporting = false;
        AllowInput = true;
    }

    /// <summary>
    /// Debug mode: each frame it lifts the character 5 units per second, keeps it unparented and
    /// centres the camera anchor on it.
    /// </summary>
    public  void AutoScroll()
    {
        _gameManager.firstPull = true;
        trajectoryRenderer.transform.parent = null;

        transform.parent = null;
        transform.position += new Vector3(0, 5, 0) * Time.deltaTime;
        _gameManager.camAnchor.transform.position = new Vector3(transform.position.x, transform.position.y, _gameManager.camAnchor.transform.position.z);
    }
    [NaughtyAttributes.Section("Debug")]
    public bool autoScroll;
    public bool oldJump;
    public bool autoPeck;
    public void AutoScrollSwitch()
    {
        autoScroll = !autoScroll;
    }

    [Header("Reseting")]
    public Vector3 resetPos;

    /// <summary>
    /// Puts the bird back where the scene started it, for a new round in place: unparented, still
    /// and allowed to attach again.
    /// </summary>
    public void ResetPosition()
    {
        transform.SetParent(null);
        transform.position = resetPos;
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.isKinematic = true;
        CanAttach = true;
    }

    /// <summary>
    /// Kept between teleports, unlike the local in DoWingBoost; if a tutorial plank has no
    /// superguideSpawn, the previous target is reused.
    /// </summary>
    GameObject _nextTeleportTarget;
    public Transform boneTransform;
    /// <summary>
    /// Portal teleport, about 3.5 s in all: the portal opens, the character shrinks, Detatch
    /// releases it, it glides 1.95 s to a destination target, reappears through a second portal,
    /// grows to scale 2 and attaches.
    /// </summary>
    IEnumerator DoTeleport()
    {
        AllowInput = false;
        trajectoryRenderer.gameObject.SetActive(false);
        trajectoryRenderer.transform.parent = null;
        _teleporting = true;
        CanAttach = false;

        _gameManager.portalObj.transform.localScale = Vector3.zero;
        _gameManager.portalObj.transform.position = this.transform.position;
        
        _gameManager.portalObj.SetActive(true);

        iTween.ScaleTo(_gameManager.portalObj.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.25f, "easeType", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(0.25f);

        PlaySoundEffect(sfxTeleport, 8f);
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.25f, "easeType", iTween.EaseType.easeInBack));

        yield return new WaitForSeconds(0.25f);

        iTween.ScaleTo(_gameManager.portalObj.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.25f, "easeType", iTween.EaseType.easeInBack));

        yield return Detatch(false);
        _rigidbody.isKinematic = true;

        // Detatch has already moved the power target's plank into previousAttachedPlank, so this
        // checks the plank the teleport started from.
        if (previousAttachedPlank.GetComponent<Plank>().TutTargets)
        {
            if(previousAttachedPlank.GetComponent<Plank>().superguideSpawn)
            _nextTeleportTarget = previousAttachedPlank.GetComponent<Plank>().superguideSpawn.gameObject;
        }
        else
        {
            // Otherwise the destination is the third target of the last plank in activePlanks.
            _nextTeleportTarget = _gameManager.plankManager.activePlanks[_gameManager.plankManager.activePlanks.Count - 1].GetComponent<Plank>().targets[2];
        }
        Vector3 _nextTeleportPosition = new Vector3(_nextTeleportTarget.transform.position.x, _nextTeleportTarget.transform.position.y, this.transform.position.z);
        iTween.MoveTo(this.gameObject, iTween.Hash("position", _nextTeleportPosition, "time", 1.95, "isLocal", false, "easeType", iTween.EaseType.easeInOutSine));

        yield return new WaitForSeconds(1.95f);

        _gameManager.portalObj.transform.position = this.transform.position;
        iTween.ScaleTo(_gameManager.portalObj.gameObject, iTween.Hash("x", 1, "y", 1f, "z", 1f, "time", 0.25f, "easeType", iTween.EaseType.easeInBack));
        PlaySoundEffect(sfxTeleportOut, 7f);


        yield return new WaitForSeconds(0.25f);

        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 2f, "y", 2f, "z", 2f, "time", 0.25f, "easeType", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(0.25f);

        iTween.ScaleTo(_gameManager.portalObj.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.25f, "easeType", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(0.25f);

        _gameManager.portalObj.SetActive(false);

        CanAttach = true;
        Attach(false);
        yield return new WaitForSeconds(0.25f);
        _teleporting = false;
        AllowInput = true;
    }

    /// <summary>
    /// Predicts the arc by stepping a point through gravity from startPos. The point count grows
    /// from 0 to 35 (45 when super jumping) with drag between the min and max; a drag halfway
    /// between gives 17.
    /// </summary>
    void DrawTrajectory(Vector2 startVelocity)
    {
        trajectoryRenderer.positionCount = (int)Mathf.Lerp(0, superJump?45:35, Mathf.InverseLerp(minDragDistance.Value, maxDragDistance.Value, _dragDirection.magnitude));
        Vector2 posA = startPos;
        Vector2 velocityA = startVelocity;
        Vector2 gravity = new Vector2(Physics.gravity.x, Physics.gravity.y * fallMultiplier.Value);
        for (int i = 0; i < trajectoryRenderer.positionCount; i++)
        {
            // Fixed arc length per step: at speed 10 each step lasts 0.05 s. Zero speed gives zero
            // steps, and the clamp keeps slow launches from taking long jumps.
            float deltaTime = velocityA.sqrMagnitude != 0 ? _lineSegmentScale / velocityA.magnitude : 0;
            deltaTime = Mathf.Clamp(deltaTime, -0.5f, 0.5f);
            trajectoryRenderer.SetPosition(i, new Vector3(posA.x, posA.y, transform.position.z));
            velocityA += gravity * deltaTime;
            posA += velocityA * deltaTime;
            // Cuts the arc once a step falls more than 0.15 below the point just written, dropping
            // that point as well.
            if (posA.y < trajectoryRenderer.GetPosition(i).y - 0.15f)
            {
                trajectoryRenderer.positionCount = i;
                break;
            }
        }
    }



    /// <summary>
    /// Caps the arc at _segment points once the polyline through them exceeds 20 units when super
    /// jumping, or 10 otherwise, and reports whether it did.
    /// </summary>
    bool ClampTrajectoryRenderer(int _segment)
    {
        if (superJump == true)
        {
            if (CalculateTrajectoryLength(_segment) > 20 )
            {
                trajectoryRenderer.positionCount = _segment;
                return true;
            }
        }
        else
        {
            if (CalculateTrajectoryLength(_segment) > 10)
            {
                trajectoryRenderer.positionCount = _segment;
                return true;
            }
        }
        return false;
    }

    float CalculateTrajectoryLength(int _points)
    {
        float dist = 0;

        for (int i = 0; i < _points; i++)
        {
            // Sums only the gaps between consecutive points, so the last point never reads past
            // the end.
            if (i < _points - 1)
            {
                float d = Vector3.Distance(trajectoryRenderer.GetPosition(i), trajectoryRenderer.GetPosition(i + 1));

                dist += d;
            }
        }
        return dist;
    }


    public void Revive()
    {
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.revive, "1");
        StartCoroutine(MoveToPosition());
    }

    /// <summary>
    /// Revive: pins the character back on the plank it last left at its last attached position and
    /// re-attaches without miss effects. _previousAttachedPlank must be set first.
    /// </summary>
    public IEnumerator MoveToPosition()
    {
        trajectoryRenderer.transform.parent = null;
        AllowInput = false;
        CanAttach = false;

        _rigidbody.isKinematic = true;
        transform.parent = _previousAttachedPlank.transform;

        transform.position = lastAttachedPos;

        // The short waits let at least one frame pass before the raycast and before the sound.
        yield return new WaitForSeconds(0.01f);

        CanAttach = true;
        Attach(false);

        AllowInput = true;

        yield return new WaitForSeconds(0.01f);
        PlaySoundEffect(sfxRevive, 3f);
    }

    // Audio
    public void PlaySoundEffect(AudioClip _clip, float _vol = 1.0f)
    {
        // PlayOneShot lets clips overlap; volumes above 1 such as 9 are passed through as given.
        _source.PlayOneShot(_clip, _vol);
    }

    public void MenuAnimate()
    {
        // Values 1 to 49 play wing-flap and 52 to 99 play spin; 0, 50 and 51 play nothing.
        int ran = UnityEngine.Random.Range(0, 100);
        if (ran > 0 && ran < 50)
        {
            animator.SetTrigger("WingFlapIdle");


        }

        if (ran > 51 && ran < 100)
        {
            animator.SetTrigger("Spinning");


        }

    }


    private void AnalyticsFirstTargets(string tag)
    {
        string key = StaticString.GetFirstTargetKey(tag);
        // Tags with no first-time key send nothing.
        if (string.IsNullOrEmpty(key))
        {
            return;
        }

        Yodo1SDKManager.Instance.AnalyticsData(key, "1");
    }

    public void OnDestroy()
    {
        // The arc renderer is moved to planks or to the scene root during play, so it may not be
        // destroyed with this object and is removed here.
        if (trajectoryRenderer != null)
        {
            Destroy(trajectoryRenderer.gameObject);
        }
    }

}
