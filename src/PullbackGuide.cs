using UnityEngine;

/// <summary>
/// Shows the player's pull: the guide child points along the drag and stretches with its length.
/// </summary>
public class PullbackGuide : MonoBehaviour
{
    public Woodpecker player;
    public Transform guide;

    void LateUpdate()
    {
        transform.position = player.transform.position;

        Vector3 pull = player._dragDirection;
        // No pull hides the guide.
        guide.gameObject.SetActive(pull.magnitude > 0);
        if (pull.magnitude > 0)
        {
            // The guide's up axis is turned onto the pull, and its length is 1 at the full pull.
            guide.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(pull.y, pull.x) * Mathf.Rad2Deg - 90f);
            guide.localScale = new Vector3(guide.localScale.x, pull.magnitude / player.maxDragDistance.Value, guide.localScale.z);
        }
    }
}
