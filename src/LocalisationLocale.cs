/// <summary>
/// Named locales, for comparing against LocalisationProvider.Locale.
/// </summary>
public static class LocalisationLocale
{
    public const LOCALE_ISO English = LOCALE_ISO.en;
}
