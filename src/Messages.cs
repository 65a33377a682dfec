using UnityEngine;

/// <summary>
/// Marks the message popup; the game manager only switches its object on and off.
/// </summary>
public class Messages : MonoBehaviour
{
}
