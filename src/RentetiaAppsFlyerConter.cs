using UnityEngine;

/// <summary>
/// The app's install-attribution events (level reached, tutorial done, invites, purchases). The
/// attribution service has no SDK in this build, so init marks the tracker started and each
/// event is written to the log once it is.
/// </summary>
public class RentetiaAppsFlyerConter
{
    static RentetiaAppsFlyerConter mInstance;

    public static RentetiaAppsFlyerConter Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new RentetiaAppsFlyerConter();
            return mInstance;
        }
    }

    bool mStarted;

    public void init()
    {
        mStarted = true;
    }

    void Track(string eventName, string values)
    {
        if (mStarted)
            Debug.Log("AppsFlyer event " + eventName + ": " + values);
    }

    public void sendLevelUpgrade(int level)
    {
        Track("af_level_achieved", "level=" + level);
    }

    public void sendNoviceToComplete(bool success, string content)
    {
        Track("af_tutorial_completion", "success=" + success + ", content=" + content);
    }

    public void sendInviteFinish(string channel)
    {
        Track("af_invite", "channel=" + channel);
    }

    public void sendUseGoldMode(string gameName)
    {
        Track("use_gold_mode", "game=" + gameName);
    }

    public void sendTheIntentionToBuyButNotRecorded(string message)
    {
        Track("purchase_not_recorded", "message=" + message);
    }

    public void sendThePurchaseHasBeenAccountedFor(string revenue, string currency, string price)
    {
        Track("af_purchase", "revenue=" + revenue + ", currency=" + currency + ", price=" + price);
    }
}
