using System.Collections.Generic;
using UnityEngine;

public class Plank : MonoBehaviour
{
    // The plank's size; the height tells when it has scrolled away.
    public Vector3 dimensions;
    // Marks the tutorial planks: a fall from one revives for free.
    public bool TutTargets;
    public GameObject[] targets;
    // The targets still standing; hit targets remove themselves.
    public List<GameObject> activeTargets;
    public Transform superguideSpawn;
    public int index;

    void Awake()
    {
        activeTargets = new List<GameObject>(targets);
    }

    /// <summary>
    /// A target on this plank was hit: the next plank comes on top.
    /// </summary>
    public void TargetHit()
    {
        GameManager.Instance.plankManager.SpawnNewPlank(true);
    }
}
