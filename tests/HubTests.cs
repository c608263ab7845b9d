/*
 * Plays through the main menu and the Service object as a player at the console would, by opening
 * scenes with Host and sending it lines. Each test then checks the active scene, shown objects,
 * texts, Coin and stored records; Shown, Find, ActiveScene and output come from the SceneTest
 * base. Device replies come from AndroidActivity.Answers, which some tests overwrite to change
 * what the activity says.
 */
using EndlessManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu and the SDK bridge, through the scenes and lines of the console.</summary>
public class HubTests : SceneTest
{
    [Fact]
    public void MainMenuShowsTheLockAndCoinsAndEachButtonLoadsItsGame()
    {
        Host.Open("Main");
        Assert.True(Shown("Lock"));
        // Coin changes after the scene has started, so the text is only checked after one more
        // frame.
        GlobalValue.Coin = 1234;
        Host.Frame();
        Assert.Equal("1234", Find<Text>("coinText").text);
        foreach (var (button, scene) in new[] { ("gfdpp", "Menu"), ("jumpdown", "JumpDown"), ("joyjump", "JoyJump"), ("wuli", "Ball"), ("tuse", "tuse") })
        {
            // Each button starts from a freshly opened Main, since a click that loads a game
            // leaves it.
            Host.Open("Main");
            // Run becomes, for example, OngfdppBtnClick, and the frame it runs afterwards applies
            // the pending load.
            Host.Run($"MainManager On{button}BtnClick");
            Assert.Equal(scene, ActiveScene);
        }
        // Lock follows the answer to get_Show_Cm_Button: the default 1 shows it, 0 hides it.
        AndroidActivity.Answers["get_Show_Cm_Button"] = ("GetValueOfCommentCallback", "0");
        Host.Open("Main");
        Assert.False(Shown("Lock"));
    }

    [Fact]
    public void ReviewUnlocksJumpjumpAndPaysItsReward()
    {
        Host.Open("Main");
        // While locked, the click asks for a review instead of loading; the activity answers true
        // at once, so the reply lands within this Run.
        Host.Run("MainManager OnjumpjumpBtnClick");
        Assert.Contains("[activity] show_Cm_Dialog(2)", output.ToString());
        Assert.Equal("Main", ActiveScene);
        Assert.False(Shown("Lock"));
        Assert.Equal(1, PlayerPrefsExtend.GetIntArray("TheRecordNumber", 0, 10)[6]);
        // After the accepted review the activity answers 0 to get_Show_Cm_Button, the value
        // CommentAppear is expected to hold.
        Assert.Equal(0, GlobalValue.CommentAppear);
        // Now unlocked, the click loads jumpjump, where Build makes only Service, which is enough
        // for the next line.
        Host.Run("MainManager OnjumpjumpBtnClick");
        Assert.Equal("jumpjump", ActiveScene);
        Host.Run("Service CallComment 1");
        Assert.Equal(5000, GlobalValue.Coin);
    }

    [Fact]
    public void RewardedVideoGivesEachGamesReward()
    {
        Host.Open("Main");
        // The first number names the game and the second which of its rewards; in Main, 0 1 pays
        // 500 coins.
        Host.Run("Service CallVideo 0 1");
        Assert.Equal(500, GlobalValue.Coin);
        Host.Open("Menu");
        Host.Run("Service CallVideo 1 2");
        Assert.Equal(30, ScoreHandler.instance.specialPoints);
        Host.Open("JumpDown");
        Host.Run("Service CallVideo 2 2");
        Assert.Equal("20", Find<Text>("coinsText").text);
        Host.Open("JoyJump");
        Host.Run("Service CallVideo 3 2");
        Assert.Equal("30", Find<Text>("totalCoinsText").text);
        Host.Open("Ball");
        Host.Run("Service CallVideo 5 1");
        Assert.False(Shown("OneMoreChanceGUI"));
        Host.Run("Service CallVideo 5 2");
        Assert.Equal(2, ScoreHandler.instance.specialPoints);
        Host.Open("tuse");
        Host.Run("PGameManager PGameState Revive");
        // 0.5 s is 16 frames of 1/32 s before the video answer arrives.
        Host.Run("wait 0.5");
        Host.Run("Service CallVideo 6 1");
        Assert.Equal(PGameState.Playing, PGameManager.Instance.PGameState);
        Assert.True(Shown("gameplayUI"));
        Host.Run("Service CallVideo 6 2");
        Assert.Equal(1000, GlobalValue.Coin);
    }

    [Fact]
    public void PurchasesPayOnlyWhatBillingSaysIsPaid()
    {
        Host.Open("Main");
        // SDKPay and check_Budan_Now default to false and 0, so nothing is paid and Buy1 stays.
        Host.Run("Service CallPay1 1");
        Host.Run("Service CallBudan");
        Assert.Equal(0, GlobalValue.Coin);
        Assert.True(Shown("Buy1"));
        AndroidActivity.Answers["SDKPay"] = ("GetPayCallback", "true");
        Host.Run("Service CallPay1 1");
        Assert.Equal(500, GlobalValue.Coin);
        Assert.Equal(1, PlayerPrefsExtend.GetIntArray("TheRecordNumber", 0, 10)[0]);
        Assert.False(Shown("Buy1"));
        foreach (var (pack, coins) in new[] { (2, 1000), (3, 5000), (4, 10000), (5, 20000) })
        {
            // Coin is zeroed each round, so each check sees only that pack's grant.
            GlobalValue.Coin = 0;
            Host.Run($"Service CallPay{pack} {pack}");
            Assert.Equal(coins, GlobalValue.Coin);
        }
        // A pending order answered as 3 pays what pack 3 pays: 5000.
        AndroidActivity.Answers["check_Budan_Now"] = ("GetBudanCallback", "3");
        GlobalValue.Coin = 0;
        Host.Run("Service CallBudan");
        Assert.Equal(5000, GlobalValue.Coin);
    }

    [Fact]
    public void CodeExchangeGivesCoinsOnlyForTheServersIds()
    {
        Host.Open("Main");
        Host.Run("Service CallCdkey");
        // The console refuses members starting with Get, so this line only prints an error;
        // show_Ex_Dialog's default answer 0 paid nothing either.
        Host.Run("Service GetEx_ID 3");
        Assert.Contains("[activity] show_Ex_Dialog()", output.ToString());
        Assert.Equal(0, GlobalValue.Coin);
        for (var id = 1; id <= 11; id++)
        {
            GlobalValue.Coin = 0;
            // Calling the component directly skips that refusal: id 4 pays 2000, and 11 pays
            // nothing.
            Find<Service>("Service").GetEx_ID(id.ToString());
            Assert.Equal(id <= 10 ? 500 * id : 0, GlobalValue.Coin);
        }
    }

    [Fact]
    public void DeviceValuesAndStoredRecordsReachGlobalValue()
    {
        // Stored before Main opens, so the array expected in GlobalValue is this one.
        PlayerPrefsExtend.SetIntArray("TheRecordNumber", new[] { 1, 0, 2 });
        // Starting at -1 shows each value was written from a device answer rather than left at 0.
        GlobalValue.VideoAppear = GlobalValue.HutuiAppear = GlobalValue.GetNoTest_BL = GlobalValue.GetShowAdsLevel = -1;
        Host.Open("Main");
        Host.Run("Service CallHutuiAppeared");
        Host.Run("Service CallGetNoTest_BL");
        Host.Run("Service CallShowAdsLevel");
        Assert.Equal(new[] { 1, 0, 2 }, GlobalValue.TheRecordNumber);
        Assert.Equal((1, 1, 1, 0, 1), (GlobalValue.VideoAppear, GlobalValue.CommentAppear, GlobalValue.HutuiAppear, GlobalValue.GetNoTest_BL, GlobalValue.GetShowAdsLevel));
    }

    [Fact]
    public void InfoPanelOpensAndTheDebugKeyGivesCoins()
    {
        Host.Open("Main");
        Host.Run("Service OpenInfo");
        Assert.True(Shown("Information"));
        // K is pressed only during the frame this Run ends with, when Input.GetKeyDown reports it.
        Host.Run("key K");
        Assert.Equal(5000, GlobalValue.Coin);
    }
}
