// Stand-in for the phone platform's native bridge (ads, billing, share, achievements, leaderboards):
// no phone here. Each call is logged; where the phone would answer, the answer is sent by name to
// the Control object, as the native bridge does: the store answers unpaid (PurchaseFail), the video
// ad plays through (WatchVidoUnLockNextLevel), the home key pauses (GameHomePause).
using UnityEngine;

public static class UnityHelper
{
    private const string Receiver = "Control";

    private static void Answer(string method)
    {
        GameObject receiver = GameObject.Find(Receiver);
        if (receiver != null)
        {
            receiver.SendMessage(method);
        }
    }

    public static void Unity_PromoteHT() => Debug.Log("UnityHelper: promotion shown");
    public static void Unity_BannerAD() => Debug.Log("UnityHelper: banner ad shown");
    public static void Unity_PopAD() => Debug.Log("UnityHelper: interstitial ad shown");

    public static void Unity_GetVideoAD()
    {
        Debug.Log("UnityHelper: video ad played through");
        Answer("WatchVidoUnLockNextLevel");
    }

    public static void Unity_Billing(string productId)
    {
        Debug.Log("UnityHelper: billing " + productId + ": not paid");
        Answer("PurchaseFail");
    }

    /// <summary>There is no store to give the price, so no answer comes.</summary>
    public static void Unity_GetBillingOrder() => Debug.Log("UnityHelper: billing order asked");

    public static void Unity_ShareCircle(string text) => Debug.Log("UnityHelper: share " + text);
    public static void Unity_ShowAchievement() => Debug.Log("UnityHelper: achievements shown");
    public static void Unity_UnLockAchievement(string id) => Debug.Log("UnityHelper: unlock achievement " + id);
    public static void Unity_IncrementAchievement(string id, string steps) => Debug.Log("UnityHelper: achievement " + id + " " + steps);
    public static void Unity_ShowLeaderboards(string id) => Debug.Log("UnityHelper: leaderboard " + id + " shown");
    public static void Unity_ShowLeaderboardsScore(string id, string score) => Debug.Log("UnityHelper: leaderboard " + id + " score " + score);

    /// <summary>The phone's home key, pressed during the game.</summary>
    public static void PressHomeKey()
    {
        Debug.Log("UnityHelper: home key");
        Answer("GameHomePause");
    }
}
