using UnityEngine;

public static class LocalisationProvider
{
    const string LOCALE_PREFS_KEY = "Locale";

    /// <summary>
    /// The chosen language, kept in PlayerPrefs so it survives a restart; English until one is
    /// chosen. Setting it switches every localised text at once.
    /// </summary>
    public static LOCALE_ISO Locale
    {
        get
        {
            return (LOCALE_ISO)PlayerPrefs.GetInt(LOCALE_PREFS_KEY, (int)LocalisationLocale.English);
        }
        set
        {
            PlayerPrefs.SetInt(LOCALE_PREFS_KEY, (int)value);
            PlayerPrefs.Save();
            LocalisedText.UpdateAll();
            LocalisedTextMesh.UpdateAll();
        }
    }

    /// <summary>
    /// The text of the data in the current language; empty for no data.
    /// </summary>
    public static string GetString(LocalisedStringData _data)
    {
        if (_data == null)
        {
            return string.Empty;
        }
        return Locale == LOCALE_ISO.cn ? _data.Chinese : _data.English;
    }
}
