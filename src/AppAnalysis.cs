/*
 * Forwards app events to analytics and Crashlytics. Login, tutorial, rank, page views, story
 * releases, gacha spending, purchases and errors each become tracked events, actions or
 * user-profile fields. Most methods read the current user from Cache.user.param, so that cache has
 * to be filled before they are called. Several tracking calls return early while the user is in
 * the tutorial. AppException builds one error report with the user id, the error fields and a
 * stack trace, and sends it to Crashlytics both as a log line and as a custom exception.
 */
using UnityEngine;
using Fabric.Crashlytics;
using System.Diagnostics;

public static class AppAnalysis
{
    #region Login

    /// <summary>
    /// Records the login and the app version as events, then resends the profile fields from the
    /// cache.
    /// </summary>
    public static void Logined(bool isNewUser = false)
    {
        MetapsAnalyticsScript.TrackEvent("login", "logined");
        MetapsAnalyticsScript.TrackEvent("version", "ver:" + DEFINE_APP.APPLICATION.VERSION);
        UpdateUserAll();
    }

    public static void CreateUser()
    {
        MetapsAnalyticsScript.TrackAction("create_user");
        MetapsAnalyticsScript.TrackEvent("login", "create_user");
    }

    #endregion // Login

    #region User Progress

    /// <summary>
    /// Sends the user id and name to both Crashlytics and the analytics profile, and the birthday
    /// and rank to the analytics profile only.
    /// </summary>
    public static void UpdateUserAll()
    {
        UpdateProfileUserID();
        UpdateProfileName();
        UpdateProflieBirthday();
        UpdateProflieRank();
        UpdateProflieRank();
    }

    public static void LoginBonus(int loginBonusID)
    {
        MetapsAnalyticsScript.TrackEvent("login", "login_bonus");
    }

    public static void UpdateProfileUserID()
    {
        Crashlytics.SetUserIdentifier(Cache.user.param.userId);
        MetapsAnalyticsScript.SetUserProfile("ORIGINAL_ID", Cache.user.param.userId);
    }

    public static void UpdateProfileName()
    {
        Crashlytics.SetUserName(Cache.user.param.userName);
        MetapsAnalyticsScript.SetUserProfile("NAME", Cache.user.param.userName);
    }

    public static void UpdateProflieBirthday()
    {
        // Birthday and age are sent only when birthday is above 10000000; at or below it, neither
        // field is set.
        if (Cache.user.param.birthday > 10000000) {
            MetapsAnalyticsScript.SetUserProfile("BIRTHDAY", Cache.user.param.birthday.ToString());
            MetapsAnalyticsScript.SetUserProfile("AGE", Cache.user.param.GetUserAge().ToString());
        }
    }

    public static void UpdateProflieRank()
    {
        MetapsAnalyticsScript.SetUserProfile("RANK", Cache.user.param.rank.ToString());
    }

    public static void UpdateTutorialStep()
    {
        MetapsAnalyticsScript.TrackEvent("tutorial", Cache.user.param.tutorialStep.ToString());
    }

    public static void UserRankUp()
    {
        UpdateProflieRank();
        // The rank always refreshes the profile field, but only every fifth rank is tracked as an
        // event and an action. For example, rank 10 is sent and rank 11 is not.
        if (Cache.user.param.rank % 5 == 0)
        {
            MetapsAnalyticsScript.TrackEvent("user_rank", Cache.user.param.rank.ToString());
            MetapsAnalyticsScript.TrackAction("user_rank", Cache.user.param.rank.ToString());
        }
    }

    public static void EndTutorial()
    {
        MetapsAnalyticsScript.TrackAction("tutorial_end");
        MetapsAnalyticsScript.TrackEvent("login", "tutorial_end");
        // ここでトータルを送っておくことでどうかかったかを判断。
        MetapsAnalyticsScript.TrackEvent("tutorial", Cache.user.param.tutorialStep.ToString());
    }

    #endregion // User Progress

    #region View

    public static void ChangePanel(PanelDisplayOption panel)
    {
        // A null panel is ignored; otherwise its id becomes the current page.
        if (panel != null) MetapsAnalyticsScript.SetCurrentPage(panel.panelId.ToString());
    }

    public static void ViewPanel(PanelDisplayOption panel)
    {
        ViewPanel(panel.panelId.ToString());
    }

    public static void ViewPanel(string panelName)
    {
        // Page views are not tracked while the user is in the tutorial.
        if (Cache.user.param.isTutorial) return;

        MetapsAnalyticsScript.TrackEvent("page", panelName);
    }

    public static void ViewPanelCharaDetail(int charaId)
    {
        if (Cache.user.param.isTutorial) return;

        MetapsAnalyticsScript.TrackEvent("page_chara_detail", charaId.ToString());
    }


    #endregion // View

    #region Release Story

    public static void ReleasedEpisodeMain(MstStoryMainEpisodeData mstEpisode)
    {
        // Only episode ids that leave remainder 1 when divided by 5 (1, 6, 11 and so on) produce
        // an event.
        if(mstEpisode.mainEpisodeId % 5 == 1)
        {
            MetapsAnalyticsScript.TrackEvent("release_episode_main", mstEpisode.mainEpisodeId.ToString());
        }
    }

    public static void ReleasedEpisodeChara(MstStoryCharaEpisodeData mstEpisode)
    {
    }

    public static void ReleasedEpisodeEvent(MstStoryEventEpisodeData mstEpisode)
    {
    }

    #endregion // Release Story

    #region Growth

    public static void CardLevel(int beforeLv, UserCardData userCard)
    {
        if(Cache.user.param.isTutorial) return;

    }

    public static void CharaTrunstRank(UserCharaData userChara) 
    {
        if(Cache.user.param.isTutorial) return;

    }

    #endregion

    #region Spend

    public static void TrackSpendGacha(GachaShopInfo gachaShopInfo)
    {
        // Skipped during the tutorial; otherwise it sends the shop's consume type, the shop id and
        // the execution count.
        if(Cache.user.param.isTutorial) return;
        MetapsAnalyticsScript.TrackSpend(gachaShopInfo.mstGachaShopData.consumeType.ToString(), gachaShopInfo.gachaShopId.ToString(), gachaShopInfo.execCount);
    }

    #endregion // Spend

    #region Purchase

    public static void TrackPurchase(string productId, double price)
    {
        // The currency code is fixed, so price is reported as JPY.
        MetapsAnalyticsScript.TrackPurchase(productId, price, "JPY");
    }

    #endregion // Purchase

    #region Exception

    public static void Log(string message)
    {
        Crashlytics.Log(message);
    }

    public static void AppException(AppError ae, AppException aex, System.Exception inner = null)
    {
        string message = "[AppError]{0}:{1}:{2}:{3}\n\n[InnerException]\n{4}\n\n[StackTrace]{5}";
        // A null inner exception leaves the InnerException section empty, because string.Format
        // writes a null argument as empty text.
        string _innerMessage = (inner == null) ? null : inner.Message;
        // Passing true asks for file and line information where symbols are available. The trace
        // starts inside this method.
        var trace = new StackTrace(true);
        string _trace = trace.ToString();

        string _message = string.Format(
            message,
            Cache.user.param.userId,
            ae.code,
            ae.title,
            ae.message,
            _innerMessage,
            _trace
        );
        Log(_message);
        // The same formatted text becomes the custom exception's message, with ae.code as its name
        // and the trace passed in separately.
        Crashlytics.RecordCustomException(ae.code, _message, _trace);
    }

    #endregion // Exception

}
