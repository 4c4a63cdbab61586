/*
 * Two test classes both start from the menu state reached through StartBehindCheck. PurchaseTests
 * call GameFlow.Pay with the codes 1, 2 and 3, which these tests check as coins, diamonds and
 * chips, and record the UnlockRole, UnlockPet and BuyResult events to check spending, shortage
 * prompts and purchase outcomes. LoginTests call GetLogDate with different saved login dates and
 * reward flags to check the daily reward, the daily task reset and which gift gets pushed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PurchaseTests : GameTest
{
    private readonly List<UIEventType> events = new List<UIEventType>();

    public PurchaseTests()
    {
        StartBehindCheck();
        // All three event types are recorded into events, so a test can assert which one fired or
        // that none did.
        foreach (UIEventType type in new[] { UIEventType.UnlockRole, UIEventType.UnlockPet, UIEventType.BuyResult })
        {
            UIManager.RegisterUIEventHander(type, (t, value) => events.Add(t));
        }
    }

    private string TipText
    {
        get { return UnityEngine.GameObject.Find("UI_TipFrame").GetComponent<UI_TipFrame>().contentLabel.text; }
    }

    [Fact]
    public void PayWithEnoughSpends()
    {
        SaveDataManager.CoinCount = 500;
        SaveDataManager.DiamondCount = 60;
        SaveDataManager.CollectPetchip = 5;
        // With enough of each, every Pay spends exactly and opens no prompt: 500 - 200 coins
        // leaves 300, 60 - 50 diamonds leaves 10, and 5 - 3 chips leaves 2.
        Assert.True(GameFlow.Pay(1, 200, 2));
        Assert.True(GameFlow.Pay(2, 50, 2));
        Assert.True(GameFlow.Pay(3, 3, 2));
        Assert.Equal(300, SaveDataManager.CoinCount);
        Assert.Equal(10, SaveDataManager.DiamondCount);
        Assert.Equal(2, SaveDataManager.CollectPetchip);
        Assert.False(UIManager.Instance.IsShowing("UI_BuyPrompt"));
    }

    [Fact]
    public void ShortOfCoinsOffersAPackageThatUnpaidLeavesAlone()
    {
        SaveDataManager.CoinCount = 100;
        // A short payment returns false at once and opens a buy prompt instead. With no purchase
        // result set, Buy closes the prompt, leaves the coins untouched and raises no event.
        Assert.False(GameFlow.Pay(1, 200, 0));
        Run(0.1f);
        Assert.True(UIManager.Instance.IsShowing("UI_BuyPrompt"));
        EngineHost.Click("UI_BuyPrompt_Buy");
        Run(0.1f);
        Assert.False(UIManager.Instance.IsShowing("UI_BuyPrompt"));
        Assert.Equal(100, SaveDataManager.CoinCount);
        Assert.Empty(events);
    }

    [Fact]
    public void ShortOfDiamondsPaidCreditsThePackageThenSpendsThePrice()
    {
        SaveDataManager.DiamondCount = 10;
        Assert.False(GameFlow.Pay(2, 50, 1));
        Run(0.1f);
        // The next purchase succeeds: 10 diamonds held, the package adds 580, then the price of 50
        // is taken, leaving 540, and only UnlockPet is raised.
        JavaCommunication.SetNextPurchaseResult(0);
        EngineHost.Click("UI_BuyPrompt_Buy");
        Run(0.1f);
        Assert.Equal(10 + 580 - 50, SaveDataManager.DiamondCount);
        Assert.Equal(new[] { UIEventType.UnlockPet }, events);
    }

    [Fact]
    public void ShortOfChipsSaysSo()
    {
        SaveDataManager.CollectPetchip = 1;
        // Chips have no package, so a tip frame opens with the shortage text and the chip count
        // stays at 1.
        Assert.False(GameFlow.Pay(3, 3, 2));
        Run(0.1f);
        Assert.True(UIManager.Instance.IsShowing("UI_TipFrame"));
        Assert.Equal("您的碎片不足,努力收集吧", TipText);
        EngineHost.Click("UI_TipFrame_OK");
        Run(0.1f);
        Assert.False(UIManager.Instance.IsShowing("UI_TipFrame"));
        Assert.Equal(1, SaveDataManager.CollectPetchip);
    }

    [Fact]
    public void FailedPurchaseResultSaysSo()
    {
        // An UpdateCoin result of 1 counts as a failed purchase and shows the standalone tip
        // frame.
        GameFlow.UpdateCoin(1);
        Run(0.1f);
        Assert.True(UIManager.Instance.IsShowing("UI_TipFrame_Alone"));
        Assert.Equal("充值失败,请重新尝试 !", UnityEngine.Object.FindObjectOfType<UI_TipFrame_Alone>().contentLabel.text);
    }
}

public class LoginTests : GameTest
{
    public LoginTests()
    {
        StartBehindCheck();
    }

    private string Today
    {
        // Uses the same date text that GetLogDate is expected to store, and the two are compared
        // as strings.
        get { return DateTime.Now.Date.ToString(); }
    }

    private string GiftShown
    {
        get { return UIManager.Instance.IsShowing("UI_Gift") ? UnityEngine.Object.FindObjectOfType<UI_Gift>().titleLabel.text : null; }
    }

    [Fact]
    public void FirstLoginShowsTheDailyRewardGrantedOnce()
    {
        // An empty save has no last login date; the first call stores today's date and shows the
        // daily reward.
        Assert.Null(SaveDataManager.LastLoginDate);
        GameFlow.Instance.GetLogDate();
        Run(0.1f);
        Assert.Equal(Today, SaveDataManager.LastLoginDate);
        Assert.True(UIManager.Instance.IsShowing("UI_DailyLogIn"));

        int coins = SaveDataManager.CoinCount;
        EngineHost.Click("UI_EveryDayLogin_RewardBtn");
        Run(0.1f);
        Assert.True(SaveDataManager.CoinCount > coins);
        Assert.Equal(1, SaveDataManager.IsRecReward);
        Assert.False(UIManager.Instance.IsShowing("UI_DailyLogIn"));

        coins = SaveDataManager.CoinCount;
        UIManager.Instance.ShowUI("UI_DailyLogIn");
        // Once the reward is taken, reopening the screen and clicking again grants nothing more.
        EngineHost.Click("UI_EveryDayLogin_RewardBtn");
        Run(0.1f);
        Assert.Equal(coins, SaveDataManager.CoinCount);
    }

    [Fact]
    public void NewDayResetsTheRewardAndSameDayUnrewardedShowsItAgain()
    {
        // With yesterday's date and the reward already taken, a new day clears the reward flag and
        // the daily task progress (5 back to 0), and logs the unfinished daily and main tasks.
        SaveDataManager.LastLoginDate = DateTime.Now.Date.AddDays(-1).ToString();
        SaveDataManager.IsRecReward = 1;
        GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.CollectCoin, 5);
        Assert.Equal(5, TaskAssetManager.GetProgress(101));
        GameFlow.Instance.GetLogDate();
        Assert.Equal(0, TaskAssetManager.GetProgress(101));
        Assert.Equal(Today, SaveDataManager.LastLoginDate);
        Assert.Equal(0, SaveDataManager.IsRecReward);
        Assert.True(UIManager.Instance.IsShowing("UI_DailyLogIn"));
        Assert.True(Logged("TD event: 任务 / Daily101 / 未完成"));
        Assert.True(Logged("TD event: 任务 / Main2 / 未完成"));

        UIManager.Instance.CloseUI("UI_DailyLogIn");
        // On the same day with the reward still untaken, the daily screen shows again instead of a
        // gift.
        GameFlow.Instance.GetLogDate();
        Assert.True(UIManager.Instance.IsShowing("UI_DailyLogIn"));
        Assert.Null(GiftShown);
    }

    [Fact]
    public void SameDayRewardedPushesGiftsByTheirStatus()
    {
        // On the same day with the reward taken, gifts are pushed one after another by their
        // statuses. Super status 1 leads to SuperValue, and closing it brings Fit, whose purchase
        // grants role 101.
        SaveDataManager.LastLoginDate = Today;
        SaveDataManager.IsRecReward = 1;
        SaveDataManager.Gift_Super_Status = 1;
        GameFlow.Instance.GetLogDate();
        Assert.Equal("SuperValue", GiftShown);
        EngineHost.Click("UI_Gift_Close");
        Run(0.1f);
        Assert.Equal("Fit", GiftShown);
        JavaCommunication.SetNextPurchaseResult(0);
        EngineHost.Click("UI_Gift_Buy");
        Run(0.1f);
        Assert.Null(GiftShown);
        Assert.Equal(1, SaveDataManager.getRoleLevel(101));
        Assert.Equal(1, SaveDataManager.Gift_Fit_Status);

        // With SuperValue and Fit marked done and Super reset to 0, Super is offered. Buying it
        // sets its status, adds diamonds and logs the purchase count.
        SaveDataManager.Gift_SuperValue_Status = 1;
        SaveDataManager.Gift_Super_Status = 0;
        SaveDataManager.Gift_Fit_Status = 1;
        GameFlow.Instance.GetLogDate();
        Assert.Equal("Super", GiftShown);
        JavaCommunication.SetNextPurchaseResult(0);
        int diamonds = SaveDataManager.DiamondCount;
        EngineHost.Click("UI_Gift_Buy");
        Run(0.1f);
        Assert.Equal(1, SaveDataManager.Gift_Super_Status);
        Assert.True(SaveDataManager.DiamondCount > diamonds);
        Assert.True(Logged("超级礼包购买次数"));
    }
}
