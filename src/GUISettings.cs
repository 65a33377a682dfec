/*
 * Settings panel. Init, in debug mode, forces the Chinese locale and hides the language and
 * remove-ads buttons. Each enable re-lays out the top row from the remove-ads purchase state.
 * Escape, which is also the Android back key, closes settings through the game manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUISettings : MonoBehaviour
{
    public Toggle tgl_audio;
    public Toggle tgl_taptic;
	public Button btn_Language;
    public Button btn_removeAD;
    public GameObject BottonBar;
    public GameObject btn_language;

	public void Init()
	{
		if (Yodo1SDKManager.Instance.IsDebugModel)
		{
            LocalisationProvider.Locale = LOCALE_ISO.cn;
			btn_Language.gameObject.SetActive(false);
			btn_removeAD.gameObject.SetActive(false);
		}
		else {
			btn_Language.gameObject.SetActive(true);
			btn_removeAD.gameObject.SetActive(true);
		}
	}


    private void OnEnable()
    {
        ReflashSetting();
    }

    /// <summary>
    /// The taptic toggle is hidden in both branches. Buyers get two controls at x -120 and 120, and
    /// others get three at -190, 0 and 190, all at y 670.
    /// </summary>
    public void ReflashSetting(){
		if (Yodo1SDKManager.Instance.isBoughtRemoveAD())
		{
			btn_removeAD.gameObject.SetActive(false);
			tgl_taptic.gameObject.SetActive(false);

			tgl_audio.GetComponent<RectTransform>().localPosition = new Vector3(-120, 670, 0);

            btn_language.GetComponent<RectTransform>().localPosition = new Vector3(120, 670, 0);


		}
		else {
			btn_removeAD.gameObject.SetActive(true);
			tgl_taptic.gameObject.SetActive(false);

			tgl_audio.GetComponent<RectTransform>().localPosition = new Vector3(-190, 670, 0);

			btn_language.GetComponent<RectTransform>().localPosition = new Vector3(0, 670, 0);

            btn_removeAD.GetComponent<RectTransform>().localPosition = new Vector3(190, 670, 0);

		}





    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameManager.Instance.CloseSettings();
        }
    }

   


}
