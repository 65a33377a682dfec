using UnityEngine;

/// <summary>
/// Marks the height progress line; the game manager only switches its object on and off.
/// </summary>
public class HeightProgressLine : MonoBehaviour
{
}
