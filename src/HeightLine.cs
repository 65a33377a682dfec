/*
 * Keeps a height marker lined up with the main camera's x each frame. Once the Player-tagged
 * Woodpecker rises above the marker's y, it plays a one-off reach animation instead. OnReached
 * sets _animating, which pauses that alignment and scale reset. It then shrinks both labels,
 * slides the marker left, restores label scale and deactivates the object.
 */
using System.Collections;
using UnityEngine;

public class HeightLine : MonoBehaviour
{
    private Camera _camera;
    private Vector3 _pos;
    public TextMesh lbl_height;
    public TextMesh lbl_heightShadow;

    public Woodpecker player;

    [SerializeField] private Vector3 _defaultTextScale;
    private bool _animating;

    private void Start()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Woodpecker>();
        _camera = Camera.main;

        // The labels' starting scale is stored so it can be put back after iTween shrinks them to
        // zero.
        _defaultTextScale = lbl_height.transform.localScale;

        lbl_height.transform.localScale = _defaultTextScale;
        lbl_heightShadow.transform.localScale = _defaultTextScale;
    }

    private void Update()
    {
        if (player == null) player = GameObject.FindWithTag("Player").GetComponent<Woodpecker>();

        // The _animating check stops a second coroutine from starting on the following frames
        // while the first is still running.
        if (player.transform.position.y > transform.position.y && !_animating) StartCoroutine(OnReached());

        if (!_animating)
        {
            lbl_height.transform.localScale = _defaultTextScale;
            lbl_heightShadow.transform.localScale = _defaultTextScale;

            _pos = transform.position;
            _pos.x = _camera.transform.position.x;
            transform.position = _pos;
        }
    }

    public IEnumerator OnReached()
    {
        _animating = true;

        player.PlaySoundEffect(player.sfxHeight, 6f);

        iTween.ScaleTo(lbl_height.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.5f,
            "easeType", iTween.EaseType.easeInBack));
        iTween.ScaleTo(lbl_heightShadow.gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.5f,
            "easeType", iTween.EaseType.easeInBack));

        yield return new WaitForSeconds(0.4f);

        // Starts at 0.4s, so the slide overlaps the last 0.1s of the 0.5s shrink.
        iTween.MoveBy(gameObject, Vector3.left * 30, 0.8f);

        yield return new WaitForSeconds(0.8f);

        lbl_height.transform.localScale = _defaultTextScale;
        lbl_heightShadow.transform.localScale = _defaultTextScale;

        // _animating is cleared only after deactivation.
        gameObject.SetActive(false);
        _animating = false;
    }
}
