using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stacks trunks up the tree; trunks that scrolled away are switched off and reused on top.
/// </summary>
public class TrunkManager : MonoBehaviour
{
    public GameObject trunkPrefab;
    public List<Trunk> activeTrunks = new List<Trunk>();

    public void SpawnTrunk()
    {
        Trunk highest = null;
        Trunk trunk = null;
        foreach (Trunk t in activeTrunks)
        {
            if (!t.gameObject.activeSelf)
            {
                trunk = t;
            }
            else if (highest == null || t.transform.position.y > highest.transform.position.y)
            {
                highest = t;
            }
        }
        if (trunk == null)
        {
            trunk = Instantiate(trunkPrefab, trunkPrefab.transform.position, trunkPrefab.transform.rotation).GetComponent<Trunk>();
            activeTrunks.Add(trunk);
        }

        // The first trunk stands at height 0, each next one on top of the highest.
        Vector3 position = trunk.transform.position;
        position.y = highest == null ? 0 : highest.transform.position.y + highest.dimensions.y / 2 + trunk.dimensions.y / 2;
        trunk.transform.position = position;
        trunk.gameObject.SetActive(true);
    }

    public void Restart()
    {
        foreach (Trunk trunk in activeTrunks)
        {
            Destroy(trunk.gameObject);
        }
        activeTrunks.Clear();
    }
}
