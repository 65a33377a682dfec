/*
 * Score overlay during play. It shows the current score, a pause button and a pop-up bonus label.
 * Each message is matched to a localised entry by its English text, scaled and risen to y 350 with
 * iTween, then hidden and parked at y -875 by the completion callback, ready for the next one. On
 * a first play or round the score text is blanked and pause is hidden, both on Start and on every
 * frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GUIGameInfo : MonoBehaviour
{
    public Text lblCurrentScore;
    public LocalisedText lblBonusScore;

    public LocalisedStringData[] _displayMessage;

    void Start()
    {
        // Moves the bonus label out of view at start; no completion callback is named, so it stays
        // active after this first move.
        iTween.MoveTo(lblBonusScore.gameObject, iTween.Hash("y", 350, "time", 0.85f, "easeType", iTween.EaseType.easeInOutExpo, "isLocal", true, "onCompleteTarget", gameObject));
        // Whitespace instead of an empty string keeps the label blank without clearing it.
        if (GameManager.Instance.playedCount == 0 ||GameManager.Instance.roundCount == 0)
        {
            lblCurrentScore.text =" ";
            pauseBtn.gameObject.SetActive(false);
        }
    }

    public Image pause;
    public bool switchBool = false;
    public Button pauseBtn;
    public Transform iphonesXPos;
    private void Update(){
        if (GameManager.Instance.playedCount == 0 || GameManager.Instance.roundCount == 0)
        {
            lblCurrentScore.text = " ";
            pauseBtn.gameObject.SetActive(false);
        }
    }

    public void ShowBonusScore(int _bonus, string message)
    {
        SetBonusScoreText(message);
        lblBonusScore.gameObject.SetActive(true);
        iTween.ScaleTo(lblBonusScore.gameObject, iTween.Hash("x", 1, "y", 1, "time", 1.5f, "easeType", iTween.EaseType.easeInOutQuad, "isLocal", true));

        // The quarter-second delay lets the scale-up begin before the rise; DisplayMessage uses
        // the same motion without the delay.
        iTween.MoveTo(lblBonusScore.gameObject, iTween.Hash(
            "y", 350,
            "time", 0.85f,
            "easeType", iTween.EaseType.easeInOutQuad,
            "isLocal", true, "onCompleteTarget", gameObject, "onComplete", "OnShowBonusScoreComplete", "delay", 0.25f));
    }


	public void DisplayMessage(string message)
	{
		SetBonusScoreText(message);

		lblBonusScore.gameObject.SetActive(true);

		iTween.ScaleTo(lblBonusScore.gameObject, iTween.Hash("x", 1, "y", 1, "time", 1.5f, "easeType", iTween.EaseType.easeInOutQuad, "isLocal", true));

		iTween.MoveTo(lblBonusScore.gameObject, iTween.Hash(
			"y", 350,
			"time", 0.85f,
			"easeType", iTween.EaseType.easeInOutQuad,
            "isLocal", true, "onCompleteTarget", gameObject, "onComplete", "OnShowBonusScoreComplete"));
	}

    void OnShowBonusScoreComplete()
    {
        lblBonusScore.gameObject.SetActive(false);
        // Returns the label below the screen so the next MoveTo rises from the same point.
        this.lblBonusScore.transform.localPosition = new Vector3(0, -875, 0);
    }

    void SetBonusScoreText(string message)
    {
        // Cleared first, so an empty, null or unmatched message leaves the label without localised
        // data.
        lblBonusScore.localisedStringData = null;
        if (message == string.Empty || message == null)
            return;


        for (int i = 0; i < _displayMessage.Length; i++)
        {
            if (_displayMessage[i].English.Equals(message))
            {
                lblBonusScore.localisedStringData = _displayMessage[i];
                break;
            }
        }
    }




}
