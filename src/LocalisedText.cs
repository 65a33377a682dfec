using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows localised text on the Text of this object, in the current language.
/// </summary>
public class LocalisedText : MonoBehaviour
{
    [SerializeField] LocalisedStringData _localisedStringData;

    public LocalisedStringData localisedStringData
    {
        get
        {
            return _localisedStringData;
        }
        set
        {
            _localisedStringData = value;
            UpdateText();
        }
    }

    // Every live localised text, inactive ones too, so a change of language reaches them all.
    static List<LocalisedText> _liveTexts = new List<LocalisedText>();

    void Awake()
    {
        _liveTexts.Add(this);
    }

    void OnEnable()
    {
        UpdateText();
    }

    void OnDestroy()
    {
        _liveTexts.Remove(this);
    }

    void UpdateText()
    {
        GetComponent<Text>().text = LocalisationProvider.GetString(_localisedStringData);
    }

    public static void UpdateAll()
    {
        foreach (LocalisedText localisedText in _liveTexts)
        {
            // Objects dropped without OnDestroy compare equal to null and are skipped.
            if (localisedText != null)
            {
                localisedText.UpdateText();
            }
        }
    }
}
