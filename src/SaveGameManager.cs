using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads and saves the player data. Lives in the Splash scene and is kept across scene loads;
/// a second copy destroys itself.
/// </summary>
public class SaveGameManager : MonoBehaviour
{
    public static SaveGameManager Instance;
    public static SaveGame prefsData;

    // The save file.
    public static string persistentDataPath
    {
        get { return Application.persistentDataPath + "/SaveGame.json"; }
    }

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        if (File.Exists(persistentDataPath))
        {
            prefsData = JsonUtility.FromJson<SaveGame>(File.ReadAllText(persistentDataPath));
        }
        else
        {
            // No save yet: this is the first launch.
            prefsData = new SaveGame();
            Yodo1SDKManager.PrivacyAgree = true;
        }
    }

    void Start()
    {
        SceneManager.LoadScene("Main");
    }

    public void SaveData()
    {
        File.WriteAllText(persistentDataPath, JsonUtility.ToJson(prefsData));
    }

    // The scripts change prefsData without saving: it is written when the app goes away.
    void OnApplicationFocus(bool focus)
    {
        if (!focus) SaveData();
    }

    void OnApplicationQuit()
    {
        SaveData();
    }
}
