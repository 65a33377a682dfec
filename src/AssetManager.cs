using UnityEngine;
using FeatureBuster.LiveTune;

/// <summary>
/// Holds one child per quality of assets; the remote settings choose which one is shown.
/// </summary>
public class AssetManager : MonoBehaviour
{
    /// <summary>
    /// Switches on the child named by the remote settings' Quality_Name and off the others; the
    /// first child when no settings came or the name is unknown.
    /// </summary>
    public void LoadChoice()
    {
        TunableSettings settings = GameManager.Instance.liveTuneSettings;
        Transform choice = transform.GetChild(0);
        foreach (Transform child in transform)
        {
            if (settings != null && child.name == settings.Quality_Name)
            {
                choice = child;
            }
        }
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(child == choice);
        }
    }
}
