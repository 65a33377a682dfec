/*
 * Rating prompt handler. Choice 0 opens the store review page for the running app's identifier,
 * choice 1 defers and choice 2 declines, and each choice logs its own analytics event.
 */
using UnityEngine;

public class GooglePop : MonoBehaviour
{


    public void CommentClick(int num) {

        switch (num)
        {
            case 0://Comment
                // Only "later" leaves IsComment true; rating now or never clears it.
                GameManager.Instance.IsComment = false;
                string appPageURL = "https://play.google.com/store/apps/details?id=" + Application.identifier;
                Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_rate_banner_now, "1");

                Yodo1U3dUtils.openReviewPage(appPageURL);
                break;
            case 1://Later
                GameManager.Instance.IsComment = true;
                Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_rate_banner_later, "1");
                break;
            case 2://Never
                GameManager.Instance.IsComment = false;
                Yodo1SDKManager.Instance.AnalyticsData(StaticString.EventAnalyticsKey.click_rate_banner_never, "1");
                break;
        }
        // This runs for any value, including an unmatched one. It closes the popup, turns off the
        // camera blur and shows the play button again.
        GameManager.Instance.GooglePop.SetActive(false);
        Camera.main.GetComponent<PostprocessBlur>().enabled = false;
        GameManager.Instance.guiMainMenu.btn_play.gameObject.SetActive(true);

    }
}
