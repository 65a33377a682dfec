// Stand-in for the camera blur image effect. The scripts only switch it on and off through
// `enabled`; the stand-in draws nothing, so it has no work of its own.
using UnityEngine;

public class PostprocessBlur : MonoBehaviour
{
}
