/// <summary>
/// The analytics event keys, and the builders of the keys made from a value.
/// </summary>
public static class StaticString
{
    /// <summary>
    /// Keys for the steps of the tutorial. Each constant's value is the same as its name.
    /// </summary>
    public static class TutorialAnalyticsKey
    {
        public const string tutorial_clicktoplay = "tutorial_clicktoplay";
        public const string tutorial_drag_character = "tutorial_drag_character";
        public const string tutorial_release_character_fail = "tutorial_release_character_fail";
        public const string tutorial_release_character_success = "tutorial_release_character_success";
        public const string tutorial_click_board_success = "tutorial_click_board_success";
    }

    /// <summary>
    /// Keys for general events. As in the tutorial keys, each value matches its name.
    /// </summary>
    public static class EventAnalyticsKey
    {
        public const string entermainscene_first = "entermainscene_first";
        public const string click_play = "click_play";
        public const string click_pause = "click_pause";
        public const string click_continue = "click_continue";
        public const string click_restart = "click_restart";
        public const string click_revive = "click_revive";
        public const string click_settings = "click_settings";
        public const string click_music = "click_music";
        public const string click_vibrate = "click_vibrate";
        public const string click_leaderboard = "click_leaderboard";
        public const string click_kt = "click_kt";
        public const string click_iap_removead = "click_iap_removead";
        public const string purchase_iap = "purchase_iap";
        public const string Interstitial_Ads_before_Purchase = "Interstitial_Ads_before_Purchase";
        public const string Banner_Ads_before_Purchase = "Banner_Ads_before_Purchase";
        public const string display_rate_banner = "display_rate_banner";
        public const string click_rate_banner_now = "click_rate_banner_now";
        public const string click_rate_banner_later = "click_rate_banner_later";
        public const string click_rate_banner_never = "click_rate_banner_never";
        public const string drag_character = "drag_character";
        public const string release_character_fail = "release_character_fail";
        public const string release_character_success = "release_character_success";
        public const string click_board_success = "click_board_success";
        public const string click_board_fail = "click_board_fail";
        public const string drop_out = "drop_out";
        public const string land_magic = "land_magic";
        public const string land_aim = "land_aim";
        public const string land_wings = "land_wings";
        public const string death_screen = "death_screen";
        public const string show_revive = "show_revive";
        public const string revive = "revive";
        public const string ad_finish = "ad_finish";
    }

    /// <summary>
    /// Keys for the tutorial level; the score and fail-score keys fit the band builders below.
    /// </summary>
    public static class NewTutorialAnalyticsKey
    {
        public const string tutoriallevel_score = "tutoriallevel_score";
        public const string tutoriallevel_failscore = "tutoriallevel_failscore";
        // {0} is the fail number, or "more" past 9.
        public const string tutoriallevel_failcount = "tutoriallevel_failcount_{0}";
        public const string tutoriallevel_failfall = "tutoriallevel_failfall";
        public const string tutoriallevel_failmid = "tutoriallevel_failmid";
        public const string tutoriallevel_failside = "tutoriallevel_failside";
        public const string tutoriallevel_seepowerup1 = "tutoriallevel_seepowerup1";
        public const string tutoriallevel_seepowerup2 = "tutoriallevel_seepowerup2";
        public const string tutoriallevel_getpowerup1 = "tutoriallevel_getpowerup1";
        public const string tutoriallevel_getpowerup2 = "tutoriallevel_getpowerup2";
        public const string tutoriallevel_levelcomplete = "tutoriallevel_levelcomplete";
    }

    /// <summary>
    /// The key followed by the score's band of 10, e.g. ("tutoriallevel_score", 27) gives
    /// "tutoriallevel_score_20".
    /// </summary>
    public static string TutorialAverageTravelledScore(int score, string key)
    {
        // Integer division finds the band, so 9 gives "_0". A negative score also gives "_0",
        // because Band clamps it.
        return key + "_" + Band(score, 10);
    }

    /// <summary>
    /// The format filled with the score's band of 10.
    /// </summary>
    public static string AverageTravelledScore(int score, string format)
    {
        // Band is computed first, then placed at {0}; for example, a format "x_{0}" with 134 gives
        // "x_130". A format without {0} comes back unchanged, and a null format throws.
        return string.Format(format, Band(score, 10));
    }

    public static string GetAdsbeforePurchase(string key, int count)
    {
        // The count is appended unbanded, e.g. ("Banner_Ads_before_Purchase", 3) gives
        // "Banner_Ads_before_Purchase_3".
        return key + "_" + count;
    }

    /// <summary>
    /// The score's band of 50, e.g. 120 gives "score_area_100_149".
    /// </summary>
    public static string GetScoreArea(int score)
    {
        // Band of 50 via integer division, e.g. 49 gives 0 and 99 gives 50. Any negative score
        // falls in the band starting at 0.
        int low = Band(score, 50);
        // The upper end is inclusive, so the bands 0_49, 50_99 and onward never overlap.
        return "score_area_" + low + "_" + (low + 49);
    }

    public static string GetTutorialRound(int playedCount)
    {
        // Uses the count as-is, e.g. 0 gives "tutorial_round_0".
        return "tutorial_round_" + playedCount;
    }

    public static string GetLandKey(string comboText)
    {
        // Null and empty text both give the bare key, so a landing without combo text still has a
        // key.
        return string.IsNullOrEmpty(comboText) ? "land_target" : "land_target_" + comboText;
    }

    /// <summary>
    /// The plank's name without the "(Clone)" a spawned copy carries.
    /// </summary>
    public static string PlanksFail(string plankName)
    {
        // Every "(Clone)" is removed and the surrounding spaces trimmed, so "Plank3 (Clone)" gives
        // "planks_fail_Plank3". A name without it, such as one PlankCache sets from the prefab,
        // passes through unchanged.
        return "planks_fail_" + plankName.Replace("(Clone)", "").Trim();
    }

    /// <summary>
    /// The key of the first landing on a power target, guide target or wings; empty for any other
    /// tag.
    /// </summary>
    public static string GetFirstTargetKey(string tag)
    {
        // The tag strings are matched exactly, so letter case counts.
        switch (tag)
        {
            case "TargetPower":
                return "first_land_magic";
            case "TargetGuide":
                return "first_land_aim";
            case "Wings":
                return "first_land_wings";
            default:
                return string.Empty;
        }
    }

    // The lower end of the band of the given size that holds the score.
    static int Band(int score, int size)
    {
        // C# integer division truncates, so 120 with size 50 becomes 2 × 50 = 100. Negatives are
        // clamped to 0 first, since -60 would otherwise give -50.
        return score < 0 ? 0 : score / size * size;
    }
}
