/// <summary>
/// The languages the game is localised into, by ISO code.
/// </summary>
public enum LOCALE_ISO
{
    en,
    cn
}
