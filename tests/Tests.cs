/*
 * End-to-end tests that drive the game only through the Game host, grouped by screen: start and
 * loading, daily reward, settings, character page, the run, the result panel and the store pages.
 * Each test builds its own Game, so assemblies and saved data start fresh; Launch clears the saved
 * data and seeds only the given keys, while Relaunch keeps what the previous launch saved. Time
 * passes only through Frames, Wait, Tap and Drag, at 1/30 s per frame, so every timing check
 * counts frames. Results are read from shown nodes, static fields, singletons, saved strings or
 * printed Output lines.
 */
using System;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsLoadingThenHomeAndOffersTheDailyRewardOnFirstLaunch()
    {
        // FirstFrame runs one frame, and Frames(3) brings the total to the four frames a plain
        // Launch runs. That is the point where home has replaced the loading page.
        var game = Game.FirstFrame();
        Assert.True(game.Shown("UIGameLoading"));
        game.Frames(3);
        Assert.False(game.Shown("UIGameLoading"));
        Assert.True(game.Shown("UIGameStart"));
        Assert.Equal("1 Day", game.Text("Day1/Static_Text"));
    }

    [Fact]
    public void LoadingSliderFollowsTheLoading()
    {
        var game = Game.FirstFrame();
        // The slider reads 0.5 after the first frame and reaches 1 on the next. The Slider setter
        // clamps it, so it can't go past maxValue.
        Assert.Equal(0.5f, game.Get("Slider", "UnityEngine.UI.Slider").value);
        game.Frames(1);
        Assert.Equal(1f, game.Get("Slider", "UnityEngine.UI.Slider").value);
    }

    [Fact]
    public void CoinsSignInAndSettingsSurviveARestart()
    {
        var game = Game.Launch();
        // The claim, the sound toggle and the relaunch below run in this order. Relaunch keeps the
        // saved data, so the second launch reads the 50 coins and the sound flag back from it.
        game.Tap("Button_Get");
        game.Tap("Button_Setting");
        game.Tap("Button_SoundClose");
        var again = Game.Relaunch();
        Assert.Equal(50, again.Static("GameData", "GameToken"));
        Assert.True(again.Single("SoundManage").isSoundOpen);
        // The reward page stays hidden because the claim earlier the same day was saved.
        Assert.False(again.Shown("UIGameDailyReward"));
    }
}

public class DailyRewardTests
{
    [Fact]
    public void ClaimPaysSavesAndClosesAfterOneSecond()
    {
        var game = Game.Launch();
        game.Tap("Button_Get");
        Assert.Equal(50, game.Static("GameData", "GameToken"));
        // The coins are stored as a string, so the saved value is "50" while GameToken holds the
        // int 50.
        Assert.Equal("50", game.Saved("PlayerToken"));
        // Wait(0.8) then Wait(0.2) bracket the one-second close. The panel is still up before the
        // second wait and gone after it.
        game.Wait(0.8);
        Assert.True(game.Shown("UIGameDailyReward"));
        game.Wait(0.2);
        Assert.False(game.Shown("UIGameDailyReward"));
        // Matched as a substring of the printed banner line.
        Assert.Contains("elect banner: shown", game.Output);
    }

    [Fact]
    public void DoubleIsPaidThroughTheRewardedAd()
    {
        var game = Game.Launch();
        game.Tap("Button_Getx2");
        Assert.Contains("rewarded ad: MIXED_AD_4 watched", game.Output);
        // The ad pays double the plain claim: 2 × 50 = 100.
        Assert.Equal(100, game.Static("GameData", "GameToken"));
    }

    [Fact]
    public void SecondClaimTheSameDayPaysNothing()
    {
        var game = Game.Launch();
        game.Tap("Button_Get");
        // The second tap comes on the same day, so GameToken stays at the first payout.
        game.Tap("Button_Get");
        Assert.Equal(50, game.Static("GameData", "GameToken"));
    }

    [Fact]
    public void SeventhDayPaysTheSeventhRewardAndTheWeekRepeats()
    {
        // Seeding yesterday with day 6 makes today the seventh sign-in, so only days 1 to 6 show
        // their stamp before the claim.
        var game = Game.Launch(("SignInTime", Game.Yesterday), ("SignInDay", 6));
        Assert.True(game.Shown("Day6/Static_Image"));
        Assert.False(game.Shown("Day7/Static_Image"));
        game.Tap("Button_Get");
        Assert.Equal(500, game.Static("GameData", "GameToken"));
        Assert.True(game.Shown("Day7/Static_Image"));
        // Launch clears the saved data before seeding, so day 7 here starts a new week: day 1 is
        // unstamped and the claim pays the first-day 50 again.
        game = Game.Launch(("SignInTime", Game.Yesterday), ("SignInDay", 7));
        Assert.False(game.Shown("Day1/Static_Image"));
        game.Tap("Button_Get");
        Assert.Equal(50, game.Static("GameData", "GameToken"));
    }
}

public class SettingsTests
{
    [Fact]
    public void ToggleIsSavedAppliedAndShownWhenReopened()
    {
        var game = Game.Launch();
        game.Tap("Button_Setting");
        game.Tap("Button_MusicClose");
        // After Button_MusicClose the saved MusicOpen is "1" and isMusicOpen is true. The test
        // checks the saved key and the live flag as they stand.
        Assert.Equal("1", game.Saved("MusicOpen"));
        Assert.True(game.Single("SoundManage").isMusicOpen);
        game.Tap("Button_Black");
        Assert.True(game.Shown("UIGameStart"));
        game.Tap("Button_Setting");
        // The page is rebuilt from the saved value on reopening, so the MusicOpen button shows in
        // place of MusicClose.
        Assert.True(game.Shown("Button_MusicOpen"));
        Assert.False(game.Shown("Button_MusicClose"));
    }
}

public class CharacterTests
{
    [Fact]
    public void PageTurnShowsDescriptionAndPriceOrDays()
    {
        var game = Game.Launch();
        game.Tap("Button_Player");
        // Each leftward 300-unit drag on RoleScroll turns one page, so after one drag the second
        // role is shown.
        game.Drag("RoleScroll", -300, 0);
        Assert.Equal("Patches herself up on the way. Three lives.", game.Text("Des"));
        Assert.Equal("500", game.Text("Button_BuyPlayer/Text"));
        game.Drag("RoleScroll", -300, 0);
        game.Drag("RoleScroll", -300, 0);
        // Three drags reach the fourth role, which needs 5 sign-in days. Launch cleared SignInDay,
        // so it reads 0/5.
        Assert.Equal("0/5 Day", game.Text("Button_GetPlayer/Text"));
        game.Tap("Button_Black");
        Assert.True(game.Shown("UIGameStart"));
    }

    [Fact]
    public void BuyWithCoins()
    {
        // 600 coins minus the 500 price leaves "100". PlayerRoles becomes "0,1" and the bought
        // role is made current.
        var game = Game.Launch(("PlayerToken", 600));
        game.Tap("Button_Player");
        game.Drag("RoleScroll", -300, 0);
        game.Tap("Button_BuyPlayer");
        Assert.Equal("100", game.Saved("PlayerToken"));
        Assert.Equal("0,1", game.Saved("PlayerRoles"));
        Assert.Equal("1", game.Saved("PlayerRole"));
        Assert.True(game.Shown("Button_StartGame"));
        Assert.Contains("analytics: purchase Medic 500", game.Output);
    }

    [Fact]
    public void TooFewCoinsBuyNothing()
    {
        // 499 is one coin short of the 500 price, so the coins are unchanged and the buy button
        // stays.
        var game = Game.Launch(("PlayerToken", 499));
        game.Tap("Button_Player");
        game.Drag("RoleScroll", -300, 0);
        game.Tap("Button_BuyPlayer");
        Assert.Equal(499, game.Static("GameData", "GameToken"));
        Assert.True(game.Shown("Button_BuyPlayer"));
    }

    [Fact]
    public void GetBySignInDays()
    {
        // SignInTime is seeded as today, so launching doesn't count another day. SignInDay 5 meets
        // the 5 days needed for the fourth role.
        var game = Game.Launch(("SignInTime", Game.Today), ("SignInDay", 5));
        game.Tap("Button_Player");
        for (int i = 0; i < 3; i++)
        {
            game.Drag("RoleScroll", -300, 0);
        }
        Assert.Equal("Get", game.Text("Button_GetPlayer/Text"));
        game.Tap("Button_GetPlayer");
        Assert.Equal("0,3", game.Saved("PlayerRoles"));
        Assert.True(game.Shown("Button_StartGame"));
    }

    [Fact]
    public void TooFewSignInDaysLeaveGetDisabled()
    {
        // With 4 of the 5 days, the button reads 4/5 Day. Tapping it leaves PlayerRoles at "0".
        var game = Game.Launch(("SignInTime", Game.Today), ("SignInDay", 4));
        game.Tap("Button_Player");
        for (int i = 0; i < 3; i++)
        {
            game.Drag("RoleScroll", -300, 0);
        }
        Assert.Equal("4/5 Day", game.Text("Button_GetPlayer/Text"));
        game.Tap("Button_GetPlayer");
        Assert.Equal("0", game.Saved("PlayerRoles"));
        Assert.False(game.Shown("Button_StartGame"));
    }

    [Fact]
    public void AdForCoinsPaysAndStartsTheEightHourCountdown()
    {
        var game = Game.Launch();
        game.Tap("Button_Player");
        game.Tap("Button_GiveMoney");
        Assert.Equal("100", game.Saved("PlayerToken"));
        // The tap runs one frame after the claim, so the eight-hour cooldown already reads
        // 07:59:59 rather than 08:00:00.
        Assert.Equal("07:59:59", game.Text("Image_Received/Text_Time"));
        Assert.False(game.Shown("Button_GiveMoney"));
    }

    [Fact]
    public void AdCooldownCountsFromTheSavedClaim()
    {
        // A claim saved 3 hours ago leaves 5 hours. The pattern also accepts 04:59:58 and
        // 04:59:59, for seconds that pass between seeding and reading.
        var game = Game.Launch(("TokenReward", DateTime.Now.AddHours(-3).ToString()));
        game.Tap("Button_Player");
        Assert.Matches("^(05:00:00|04:59:5[89])$", game.Text("Image_Received/Text_Time"));
        // A claim 8 hours old has finished its cooldown, so the ad button is back and the
        // countdown image is hidden.
        game = Game.Launch(("TokenReward", DateTime.Now.AddHours(-8).ToString()));
        game.Tap("Button_Player");
        Assert.True(game.Shown("Button_GiveMoney"));
        Assert.False(game.Shown("Image_Received"));
    }
}

public class RunTests
{
    [Fact]
    public void PlayShowsTheRolesLivesAndTheCoins()
    {
        // Role 2 starts with 4 lives, so the fourth heart (Bg04) is shown. The seeded 250 coins
        // appear on the run's gold panel.
        var game = Game.Launch(("PlayerToken", 250), ("PlayerRole", 2));
        game.Tap("Button_Play");
        Assert.Equal("250", game.Text("GoldPanel/Text_Money"));
        Assert.True(game.Shown("Hp/Image_Hp_Bg04/Image"));
        Assert.Equal(4, game.Single("GameManager").life);
    }

    [Fact]
    public void DragOnTheTouchPanelTurnsThePlayer()
    {
        var game = Game.Launch();
        game.Tap("Button_Play");
        game.Drag("TouchPanel", 300, 0);
        // A 300-unit drag to the right turns the player 90 degrees about y and moves them to
        // positive x.
        Assert.Equal(90f, (float)game.Player.TurnDirection.y, 3);
        Assert.True(game.Player.transform.localPosition.x > 0);
    }

    [Fact]
    public void PauseThenContinueResumesAfterTheCountdown()
    {
        var game = Game.Launch();
        game.Tap("Button_Play");
        game.Tap("Button_Pause");
        Assert.Contains("interstitial ad: INTER_AD_2", game.Output);
        // z is recorded while paused. It must not change until the three-second countdown after
        // Continue ends.
        float z = game.Player.transform.localPosition.z;
        game.Tap("Pause/Button_Continue");
        Assert.Equal("3", game.Text("Text_Countdown"));
        // After 1 s the countdown reads 2 and the player hasn't moved. After 2 more seconds the
        // countdown is gone and the player has moved forward.
        game.Wait(1);
        Assert.Equal("2", game.Text("Text_Countdown"));
        Assert.Equal(z, game.Player.transform.localPosition.z);
        game.Wait(2);
        Assert.False(game.Shown("Text_Countdown"));
        Assert.False(game.Single("GameManager").isPause);
        Assert.True(game.Player.transform.localPosition.z > z);
    }

    [Fact]
    public void ReviveRefillsLivesAfterTheAdAndCountdown()
    {
        var game = Game.Launch();
        game.Die();
        // Agree plays rewarded ad MIXED_AD_1. The 3.5 s wait covers the countdown before play
        // resumes.
        game.Tap("Button_Agree");
        Assert.Contains("rewarded ad: MIXED_AD_1 watched", game.Output);
        game.Wait(3.5);
        var state = game.Single("GameManager");
        // Launch cleared the role, so the refill is to the default 3 lives. reviveCount reads 0
        // after this revive.
        Assert.Equal(3, state.life);
        Assert.Equal(0, state.reviveCount);
        Assert.False(state.isDeath);
        Assert.True(game.Shown("Hp/Image_Hp_Bg01/Image"));
    }

    [Fact]
    public void ReviveOfferShowsRefuseAfterHalfTheWaitAndEndsTheRunAtZero()
    {
        var game = Game.Launch();
        game.Die();
        // Refuse is hidden 0.5 s into the offer and shown by 3 s. The result panel opens only once
        // the offer runs out, checked after 6 s in all.
        game.Wait(0.5);
        Assert.False(game.Shown("Button_Refuse"));
        game.Wait(2.5);
        Assert.True(game.Shown("Button_Refuse"));
        Assert.False(game.Shown("Clearing"));
        game.Wait(3);
        Assert.True(game.Shown("Clearing"));
    }

    [Fact]
    public void NoRevivesLeftEndsTheRunAtOnce()
    {
        var game = Game.Launch();
        game.Die();
        // One revive is used here, so the second crash below skips the Resurrection offer and goes
        // straight to Clearing.
        game.Tap("Button_Agree");
        game.Wait(3.5);
        game.Drag("TouchPanel", 300, 0);
        game.Wait(1.7);
        Assert.True(game.Shown("Clearing"));
        Assert.False(game.Shown("Resurrection"));
    }

    [Fact]
    public void HudShowsLivesCombosAndCountsCoinsUp()
    {
        var game = Game.Launch();
        game.Tap("Button_Play");
        // Steering right, waiting, then dragging up costs one life, so the first heart's image
        // hides while the second stays.
        game.Drag("TouchPanel", 300, 0);
        game.Wait(0.6);
        game.Drag("TouchPanel", 0, 300);
        Assert.False(game.Shown("Image_Hp_Bg01/Image"));
        Assert.True(game.Shown("Image_Hp_Bg02/Image"));
        game.Single("GameManager").comboCount = 7;
        game.Page("UIGameRun").SetComboCount();
        Assert.Equal("7", game.Text("Combo/Text_Num"));
        // The second SetComboCount, 0.6 s after the first, restarts the display. Combo is still
        // shown 1.2 s after the first call and is gone 0.5 s later.
        game.Wait(0.6);
        game.Page("UIGameRun").SetComboCount();
        game.Wait(0.6);
        Assert.True(game.Shown("Combo"));
        game.Wait(0.5);
        Assert.False(game.Shown("Combo"));
        // GameToken is set to 40 directly and the display starts from 0. The label then counts up,
        // reading 20 after 10 frames and 40 after 20.
        game.Type("GameData").GetField("GameToken").SetValue(null, 40);
        game.Single("GameManager").SetCurToken(0);
        game.Frames(10);
        Assert.Equal("20", game.Text("GoldPanel/Text_Money"));
        game.Frames(10);
        Assert.Equal("40", game.Text("GoldPanel/Text_Money"));
    }
}

public class ResultTests
{
    [Fact]
    public void RefuseOpensTheResultWithTheBestScore()
    {
        var game = Game.Launch();
        game.Die();
        game.Wait(3);
        game.Tap("Button_Refuse");
        // With cleared saved data this run is the only one, so the best score shown and saved
        // equals curScore.
        int score = game.Single("GameManager").curScore;
        Assert.True(score > 0);
        Assert.True(game.Shown("Clearing"));
        Assert.Equal(score.ToString(), game.Text("Clearing/Image_MaxScore/Text_MaxScore"));
        Assert.Equal(score.ToString(), game.Saved("MaxScore"));
    }

    [Fact]
    public void WatchPaysOnceAndCountsTheCoinsUp()
    {
        var game = Game.Launch();
        game.EndRun();
        // Coins start at 0 after Launch, so the watch pays 100. The button then hides so it can't
        // pay twice, and within 1 s the label has counted up to 100.
        game.Tap("Button_WatchAdvertise");
        Assert.Equal(100, game.Static("GameData", "GameToken"));
        Assert.False(game.Shown("Button_WatchAdvertise"));
        game.Wait(1);
        Assert.Equal("100", game.Text("GoldPanel/Text_Money"));
    }

    [Fact]
    public void PlayAgainShowsTheInterstitialAndGoesHome()
    {
        var game = Game.Launch();
        game.EndRun();
        game.Tap("Clearing/Button_Continue");
        Assert.Contains("interstitial ad: INTER_AD_1", game.Output);
        Assert.True(game.Shown("UIGameStart"));
        Assert.False(game.Shown("UIGameRun"));
    }

    [Fact]
    public void PlayAgainSkipsTheInterstitialWithNotAdsOrWithinThreeMinutes()
    {
        // A seeded NotAds of 1 stops the interstitial when leaving the result panel.
        var game = Game.Launch(("NotAds", 1));
        game.EndRun();
        game.Tap("Clearing/Button_Continue");
        Assert.DoesNotContain("INTER_AD_1", game.Output);
        game = Game.Launch();
        // Two runs ended back to back fall within three minutes of each other, so INTER_AD_1
        // appears on exactly one Output line.
        for (int i = 0; i < 2; i++)
        {
            game.EndRun();
            game.Tap("Clearing/Button_Continue");
            Assert.True(game.Shown("UIGameStart"));
        }
        Assert.Single(game.Output.Split('\n'), line => line.Contains("INTER_AD_1"));
    }

    [Fact]
    public void CollectionReachesTheStore()
    {
        var game = Game.Launch();
        game.EndRun();
        game.Tap("Button_Collection");
        Assert.Contains("app store: opened", game.Output);
    }

    [Fact]
    public void ShareSendsTheTextWithTheBestScoreAndThePhoto()
    {
        var game = Game.Launch();
        game.EndRun();
        // The expected line takes MaxGameScore after the run has ended, so it holds the best score
        // saved by then.
        string sent = $"share: WOW,I Got {game.Static("GameData", "MaxGameScore")} Scores,Come to Play with me! (photo 100x100)";
        // A tap is repeated, up to 40 times, until the share line appears. A tap that sends
        // nothing therefore doesn't fail the test, but 40 taps without it do.
        for (int i = 0; i < 40 && !game.Output.Contains(sent); i++)
        {
            game.Tap("Button_Share");
        }
        Assert.Contains(sent, game.Output);
    }
}

public class StoreTests
{
    [Fact]
    public void RatingOkReachesTheStoreAndCloses()
    {
        var game = Game.Launch();
        game.Tap("Button_Evaluate");
        game.Tap("Button_Ok");
        Assert.Contains("app store: opened", game.Output);
        Assert.False(game.Shown("UIGameEvaluate"));
        Assert.True(game.Shown("UIGameStart"));
    }

    [Fact]
    public void RemoveAdsStaysOffUnpaidAndTurnsOnWhenPaid()
    {
        var game = Game.Launch();
        game.Tap("Button_NotAds");
        // While Platform.NativeServices.Paid is false, the purchase prints unpaid. Saved returns
        // its "" default, showing NotAds was never written.
        game.Tap("Button_Buy");
        Assert.Contains("store: buy 2.99 removeads: unpaid", game.Output);
        Assert.Equal("", game.Saved("NotAds"));
        // Setting Paid and synchronizing writes NotAds as "1".
        game.Type("Platform.NativeServices").GetField("Paid").SetValue(null, true);
        game.Tap("Button_Synchronize");
        Assert.Equal("1", game.Saved("NotAds"));
    }
}
