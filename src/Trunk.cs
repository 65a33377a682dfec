using UnityEngine;

public class Trunk : MonoBehaviour
{
    // The trunk's size; the height stacks trunks and tells when one has scrolled away.
    public Vector3 dimensions;
}
