/*
 * End-of-run panel. On each enable it resets the revive countdown, shows the distance reached,
 * picks a message and arms one interstitial ad. Update drains the countdown while a revive is
 * still allowed and no ad is flagged as running. When the countdown runs out it shows home,
 * restart and share, hides the revive controls, and offers the ad at most once per enable through
 * the ShowThisAdvertisement flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GUIEndSplash : MonoBehaviour
{
    /// <summary>
    /// Full countdown length in seconds; OnEnable and the fill ratio in Update both measure against
    /// it.
    /// </summary>
    private float m_timeSpan = 4f;

    public float TimeSpan
    {
        get
        {
            return m_timeSpan;
        }
    }

    public Text lblHighScore;
    public GameManager _game;
    public GameObject reviveButton;
    public float countDownTimer;
    public Image timerImage;
    public LocalisedText highscoreText;
    public LocalisedStringData[] highScoreMessages;
    public LocalisedStringData[] highMessage;
    public LocalisedStringData[] badScore;
    public Text timerText;
    public GameObject timerObj;
    public GameObject homeButton;
    public GameObject restartButton;
    public float endTimer;
    public bool ad = false;
    public GameObject shareButton;
    bool ShowThisAdvertisement = false;

    private void OnEnable()
    {
        endTimer = m_timeSpan;
        timerImage.fillAmount = 1;
        lblHighScore.text = _game.furthestDistanceTravelled.ToString();
        int highIndex = UnityEngine.Random.Range(0, highMessage.Length);
        int i = UnityEngine.Random.Range(0, highScoreMessages.Length);


        // Integer division turns distance into a message tier, clamped to the last entry: 250
        // gives index 2, and 900 with five messages gives index 4.
        highscoreText.localisedStringData = highScoreMessages[Mathf.Clamp((_game.furthestDistanceTravelled / 100), 0, highScoreMessages.Length - 1)];
        // A new best replaces that message (the saved best was already raised to it when the bird
        // fell, so equal counts), and under half the saved best shows the first bad-score message;
        // both make the score pulse.
        if (_game.furthestDistanceTravelled >= SaveGameManager.prefsData.highScore)
        {
            highscoreText.localisedStringData = highMessage[highIndex];
            iTween.ScaleTo(lblHighScore.gameObject, iTween.Hash("x", 1.3, "y", 1.3, "time", 0.85f, "easeType", iTween.EaseType.easeInOutCirc, "isLocal", true, "looptype", iTween.LoopType.pingPong));
        }
        else if (_game.furthestDistanceTravelled < (SaveGameManager.prefsData.highScore / 2))
        {
            highscoreText.localisedStringData = badScore[0];
            iTween.ScaleTo(lblHighScore.gameObject, iTween.Hash("x", 1.3, "y", 1.3, "time", 0.85f, "easeType", iTween.EaseType.easeInOutCirc, "isLocal", true, "looptype", iTween.LoopType.pingPong));

        }

        if (_game)
        {
            // The revive button pops in from zero scale over a quarter second.
            iTween.ScaleFrom(reviveButton, iTween.Hash("x", 0, "y", 0, "z", 0, "isLocal", true, "time", 0.25f, "easeType", iTween.EaseType.easeOutCirc));
        }


        // Armed on every enable and cleared by the first ShowButtons call, so one end screen
        // offers at most one interstitial.
        ShowThisAdvertisement = true;
    }

    private void OnDisable()
    {
        
    }

    private void Update()
    {
        if (!ad && _game.CanRevive)
        {
            // The countdown scales by the game's countdown speed: with a 4 second span and a speed
            // of 1, after one second endTimer is 3 and the fill is 0.75.
            endTimer -= 1 * Time.deltaTime * _game.countdownSpeed;
            timerImage.fillAmount = endTimer / m_timeSpan;
            countDownTimer = endTimer;
        }
        // This runs on every frame once the timer hits zero, so ShowButtons and HideButtons repeat
        // each frame; the advertisement flag keeps the ad from repeating.
        if (endTimer <= 0)
        {
            ShowButtons();
            HideButtons();
        }
        // countDownTimer only changes while counting, so the label freezes at its last value when
        // the revive is no longer allowed.
        timerText.text = countDownTimer.ToString("F0");
    }

    public void OnReplayPressed()
    {
        gameObject.SetActive(false);
        _game.ReloadScene();
    }

    public void ShowButtons()
    {
        homeButton.SetActive(true);
        restartButton.SetActive(true);
        shareButton.SetActive(true);
        if(Yodo1SDKManager.Instance.m_InterstitialAd && ShowThisAdvertisement)
        {
            ShowThisAdvertisement = false;
            // The interstitial needs the ad option turned on, remove-ads not bought, the SDK
            // allowing ads and its times check passing, and review-mode video play off.
            if (!Yodo1SDKManager.Instance.isBoughtRemoveAD() && Yodo1SDKManager.Instance.IsShowAD() && Yodo1SDKManager.Instance.IsTimes && !Yodo1SDKManager.Instance.IsPlayVideoInReview)
            {
                Yodo1SDKManager.Instance.ShowAD();
            }
        }
    }

    public void HideButtons()
    {
        timerObj.SetActive(false);
        reviveButton.SetActive(false);
    }

}
