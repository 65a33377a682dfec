/*
 * Main menu view. On Start it decides which buttons to show from the SDK manager's debug,
 * community and change-role flags. It shows the saved best score only when it is above zero. The
 * play handler switches the game to play state, refreshes the banner ad and logs a tutorial or
 * normal play event.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIMainMenu : GUIView
{
    public Text lbl_highScore;
    public Button btn_leaderboard;
    public Button btn_ktPlay;
    public GameObject bestObj;
    public Button btn_play;
    public Button btn_SwitchRole;

    protected override void Start()
    {
        if(Yodo1SDKManager.Instance.IsDebugModel)
        {
            btn_ktPlay.gameObject.SetActive(false);
            btn_leaderboard.gameObject.SetActive(false);
        }
        else
        {
            btn_ktPlay.gameObject.SetActive(true);
            btn_leaderboard.gameObject.SetActive(true);

        }

        // This second check sets the community button's final state: shown only when the community
        // flag is on and debug mode is off. The leaderboard keeps the debug rule above.
        if (Yodo1SDKManager.Instance.m_KtCommunity && !Yodo1SDKManager.Instance.IsDebugModel)
        {
            btn_ktPlay.gameObject.SetActive(true);
        }
        else
        {
            btn_ktPlay.gameObject.SetActive(false);
        }

        if(Yodo1SDKManager.Instance.m_Changerole)
        {
            btn_SwitchRole.gameObject.SetActive(true);
        }
        else
        {
            btn_SwitchRole.gameObject.SetActive(false);

        }

        // A best of zero counts as no score: the label is emptied and the best badge hidden.
        // RefreshHighScore repeats this for updates after Start.
        if (SaveGameManager.prefsData.highScore > 0)
        {
            lbl_highScore.text = SaveGameManager.prefsData.highScore.ToString();
            bestObj.SetActive(true);
        }
        else {
            lbl_highScore.text = string.Empty;
            bestObj.SetActive(false);
        }
    }


    public void RefreshHighScore()
    {
        if (SaveGameManager.prefsData.highScore > 0)
        {
            lbl_highScore.text = SaveGameManager.prefsData.highScore.ToString();
            bestObj.SetActive(true);
        }
        else
        {
            lbl_highScore.text = string.Empty;
            bestObj.SetActive(false);
        }
    }


    protected override void Update()
    {
        
    }

    public void PlayButtonPressed()
    {
        GameManager.Instance.SetState(GameState.Game);

        // When banner play is on, any banner already playing is hidden before ShowBanner, so a
        // fresh banner replaces the old one. Buyers of remove-ads only get the hide step, with no
        // new banner.
        if(Yodo1SDKManager.Instance.m_BannerPlay)
        {
			if (!Yodo1SDKManager.Instance.isBoughtRemoveAD())
			{
				if (Yodo1SDKManager.Instance.IsShowAD())
				{
					if (Yodo1SDKManager.Instance.PlayingBanner)
					{
						Yodo1SDKManager.Instance.HideBanner();
						Yodo1SDKManager.Instance.PlayingBanner = false;
					}

					Yodo1SDKManager.Instance.ShowBanner();

				}
			}
			else {

				if (Yodo1SDKManager.Instance.PlayingBanner)
				{
					Yodo1SDKManager.Instance.HideBanner();
					Yodo1SDKManager.Instance.PlayingBanner = false;
				}

			}
        }

        // A played count of zero marks the first run, which is logged under the tutorial key
        // instead of the normal play key.
        if (GameManager.Instance.playedCount == 0)
        {
            Yodo1SDKManager.Instance.AnalyticsData(StaticString.TutorialAnalyticsKey.tutorial_clicktoplay, "1");

        }
        else{
            Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_play, "1");

        }
    }

    public void KTSocialButtonPressed()
    {
        Yodo1SDKManager.Instance.ShowKTPlay();
        Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_kt, "1");

    }

    public void SettingsButtonPressed()
    {
       
    }

    public void LeaderboardButtonPressed()
    {
       
    }

    public void CustomisationButtonPressed()
    {
        
    }

}
