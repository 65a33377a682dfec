using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the planks up the tree, one gap above another.
/// </summary>
public class PlankCache : MonoBehaviour
{
    public List<PlankCollection> plankCollections;
    public List<Plank> activePlanks = new List<Plank>();
    public float plankGap = 6;

    // Planks spawned this round, which tells the start wall and the tutorial planks.
    int _spawnedCount;

    public void SpawnNewPlank(bool spawnTargets)
    {
        List<GameObject> firstCollection = plankCollections[0].planks;
        GameObject prefab;
        if (_spawnedCount == 0)
        {
            // Every round starts on the start wall.
            prefab = firstCollection[0];
        }
        else if ((GameManager.Instance.playedCount == 0 || GameManager.Instance.roundCount == 0) && _spawnedCount < firstCollection.Count)
        {
            // The tutorial rounds go through the tutorial planks in order.
            prefab = firstCollection[_spawnedCount];
        }
        else
        {
            // The plank difficulty picks among the other collections, easy to hard.
            int collection = 1 + Mathf.Clamp((int)(GameManager.Instance.PlankNormalisedDifficulty * (plankCollections.Count - 1)), 0, plankCollections.Count - 2);
            List<GameObject> planks = plankCollections[collection].planks;
            prefab = planks[Random.Range(0, planks.Count)];
        }
        _spawnedCount++;

        // The first plank stands at height 0, each next one a gap above the highest.
        Vector3 position = prefab.transform.position;
        position.y = 0;
        if (activePlanks.Count > 0)
        {
            float highest = activePlanks[0].transform.position.y;
            foreach (Plank activePlank in activePlanks)
            {
                highest = Mathf.Max(highest, activePlank.transform.position.y);
            }
            position.y = highest + plankGap;
        }
        Plank plank = Instantiate(prefab, position, prefab.transform.rotation).GetComponent<Plank>();
        // The prefab's own name, which the miss analytics report.
        plank.name = prefab.name;

        if (!spawnTargets)
        {
            foreach (GameObject target in plank.targets)
            {
                target.SetActive(false);
            }
            plank.activeTargets.Clear();
        }
        activePlanks.Add(plank);
    }

    public void Restart()
    {
        foreach (Plank plank in activePlanks)
        {
            Destroy(plank.gameObject);
        }
        activePlanks.Clear();
        _spawnedCount = 0;
    }
}
