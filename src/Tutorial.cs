using System.Collections;
using UnityEngine;

/// <summary>
/// The tutorial panel: shows one hint after another, each release of the pointer moving on.
/// </summary>
public class Tutorial : MonoBehaviour
{
    // Hints seen so far; at 3 the tutorial is done and dragging is allowed.
    public int tutorialCount;
    public LocalisedText hintText;
    public LocalisedStringData[] hints;

    /// <summary>
    /// Started by the game manager, so it keeps running on its object while this panel is hidden.
    /// </summary>
    public IEnumerator DoTutorial()
    {
        gameObject.SetActive(true);
        while (tutorialCount < 3)
        {
            hintText.localisedStringData = hints[tutorialCount];
            yield return null;
            if (Input.GetMouseButtonUp(0))
            {
                tutorialCount++;
            }
        }
        gameObject.SetActive(false);
    }
}
