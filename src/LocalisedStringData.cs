using UnityEngine;

/// <summary>
/// One piece of text in every language the game has.
/// </summary>
public class LocalisedStringData : ScriptableObject
{
    public string English;
    public string Chinese;
}
