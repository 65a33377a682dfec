using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A group of plank prefabs of one kind: the first holds the start wall and the tutorial planks,
/// the others go from easy to hard.
/// </summary>
[Serializable]
public class PlankCollection
{
    public List<GameObject> planks;
}
