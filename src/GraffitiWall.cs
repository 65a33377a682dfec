/*
 * World-space wall that shows a random localised phrase and the best score on three stacked text
 * meshes. It hides the score and tutorial on a first play or round.
 */
using System;
using UnityEngine;

public class GraffitiWall : MonoBehaviour
{
	public LocalisedStringData[] phrases;
    public LocalisedTextMesh randomPhrase;

    public Transform highScore;
    public TextMesh playerScore;
    public TextMesh playerScoreShadow;
    public TextMesh playerScoreHighlight;

    public Transform basicTutorial;

    void Start ()
	{
        // A zero played count or round count means first play, so the score and tutorial are
        // hidden. SetGraffitiWall applies the same rule again each time it refreshes.
        if(GameManager.Instance.playedCount == 0 || GameManager.Instance.roundCount == 0)
        {
            highScore.gameObject.SetActive(false);
            basicTutorial.gameObject.SetActive(false);

        }else
        {
            highScore.gameObject.SetActive(true);
            basicTutorial.gameObject.SetActive(true);

        }
    }


    private void Update()
    {
        // The tutorial is hidden each frame while the state is Menu. The activeSelf check avoids
        // calling SetActive again when it is already hidden.
        if(GameManager.Instance.gameState == GameState.Menu)
        {
            if (basicTutorial.gameObject.activeSelf)
                basicTutorial.gameObject.SetActive(false);
        }
    }


    public void SetGraffitiWall()
	{
        // Range with integer bounds excludes the upper bound, so any index is valid; an empty
        // phrases array would make the index 0 invalid.
        randomPhrase.localisedStringData = phrases[UnityEngine.Random.Range(0, phrases.Length)];
        randomPhrase.UpdateText();

        // Score, shadow and highlight meshes get the same string so the layered text lines up.
        string highScoreTemp = GameManager.Instance.highScore.ToString();
        playerScoreHighlight.text = highScoreTemp;
        playerScoreShadow.text = highScoreTemp;
        playerScore.text = highScoreTemp;

        if (GameManager.Instance.playedCount == 0 || GameManager.Instance.roundCount == 0)
        {
            highScore.gameObject.SetActive(false);
            basicTutorial.gameObject.SetActive(false);
        }
        else
        {
            highScore.gameObject.SetActive(true);
            basicTutorial.gameObject.SetActive(true);

        }
    }

}
