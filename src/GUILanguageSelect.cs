/*
 * Button handlers that set the global localisation locale to English or Simplified Chinese.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUILanguageSelect : MonoBehaviour
{
    public Toggle english;
    public Toggle simpleChinese;

    void Start()
    {
    
    }

    void Update()
    {
    }

    public void English()
    {
        LocalisationProvider.Locale = LOCALE_ISO.en;
    }
    public void SimpleChinese()
    {
        LocalisationProvider.Locale = LOCALE_ISO.cn;
    }
}
