using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows localised text on the TextMesh of this object, in the current language.
/// </summary>
public class LocalisedTextMesh : MonoBehaviour
{
    public LocalisedStringData localisedStringData;

    // Every live localised text mesh, inactive ones too, so a change of language reaches them all.
    static List<LocalisedTextMesh> _liveTextMeshes = new List<LocalisedTextMesh>();

    void Awake()
    {
        _liveTextMeshes.Add(this);
    }

    void OnEnable()
    {
        UpdateText();
    }

    void OnDestroy()
    {
        _liveTextMeshes.Remove(this);
    }

    public void UpdateText()
    {
        GetComponent<TextMesh>().text = LocalisationProvider.GetString(localisedStringData);
    }

    public static void UpdateAll()
    {
        foreach (LocalisedTextMesh localisedTextMesh in _liveTextMeshes)
        {
            // Objects dropped without OnDestroy compare equal to null and are skipped.
            if (localisedTextMesh != null)
            {
                localisedTextMesh.UpdateText();
            }
        }
    }
}
