/*
 * Passes the game's platform requests on to NativeServices: ads, app store, share, analytics,
 * banner and store. Rewarded ads and store purchases take a callback: OnRewarded or OnPaid, which
 * NativeServices calls with the name or product id. OnRewarded picks what to pay by the callback
 * name the page passed. For coins, it raises GameData.GameToken, saves it, and starts the shown
 * total counting up.
 */
using Platform;
using UnityEngine;

/// <summary>
/// The bridge to the platform's ads, app store, share, analytics, billing and "elect" banner. A
/// watched rewarded ad comes back with the callback name the page passed, and is paid here.
/// </summary>
public class PlatformUtil
{
    /// <summary>The coins the "TokenReward" ad pays.</summary>
    public const int TokenRewardCoins = 100;

    /// <summary>
    /// Gives the one shared instance, made on first use, so every caller reaches the same object.
    /// </summary>
    public static PlatformUtil Instance()
    {
        return Singleton<PlatformUtil>.Instance;
    }

    public void OnShowAdInterstitial(string placement)
    {
        NativeServices.ShowInterstitial(placement);
    }

    public void OnShowAdRewarded(string callback, string placement)
    {
        // Passes OnRewarded with the callback name, so the name the page passed comes back to pick
        // the reward.
        NativeServices.ShowRewarded(callback, placement, OnRewarded);
    }

    public void OnGoAppStore()
    {
        NativeServices.GoAppStore();
    }

    public void OnNativeShare(string text, Texture2D photo)
    {
        NativeServices.Share(text, photo);
    }

    public void OnPurchase(string itemName, double price)
    {
        NativeServices.LogEvent("purchase", itemName + " " + price);
    }

    public void OnShowElect(int x, int y, int width, int height)
    {
        NativeServices.ShowBanner(x, y, width, height);
    }

    public void OnCloseElect()
    {
        NativeServices.CloseBanner();
    }

    public void OnBuyGoogs(string productId, double price, int n)
    {
        NativeServices.Store("buy " + price, productId, OnPaid);
    }

    public void OnRestoreIAP(string productId)
    {
        NativeServices.Store("restore", productId, OnPaid);
    }

    private void OnRewarded(string callback)
    {
        // A callback name matching no case pays nothing.
        switch (callback)
        {
            case "ReviveReward":
                UIManager.Instance.GetPage<UIGameRun>().ReviveCallback();
                break;
            case "DailyRewardDouble":
                UIManager.Instance.GetPage<UIGameDailyReward>().DailyRewardDouble();
                break;
            case "TokenReward":
                // The old total is kept before adding, so SetCurToken can count the shown coins up
                // over twenty frames. For example, 250 becomes 350, so the interval is (350 - 250)
                // / 20 = 5 coins a frame.
                int oldToken = GameData.GameToken;
                GameData.GameToken += TokenRewardCoins;
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken);
                Singletion<GameManager>.Instance.SetCurToken(oldToken);
                // The run page may not be loaded yet, and then GetPage gives null, so the button
                // is set only when the page exists.
                UIManager.Instance.GetPage<UIGameRun>()?.SetWatchBtnActive(false);
                break;
        }
    }

    /// <summary>A paid "removeads" turns the restart interstitials off.</summary>
    private void OnPaid(string productId)
    {
        // Every other product id passes through without effect.
        if (productId == "removeads")
        {
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("NotAds", 1);
        }
    }
}
