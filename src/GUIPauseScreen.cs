/*
 * Pause panel whose HidePause handler resumes play through the assigned game manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIPauseScreen : MonoBehaviour
{
    public GameManager _game;
    public GameObject PauseScreen;
    public Text timerText;

    public void HidePause()
    {
        _game.UnPause();
    }
}
