/*
 * Drives the game's UI through a built scene with text commands (open, click, tap, wait), then
 * checks label text, sprite names, saved values and captured console lines. The constructor
 * redirects the console, resets the host, player prefs, ads, store payment flag and reward amount,
 * and only then builds the scene, so every test starts from the same state. Parallel runs are
 * turned off for the whole assembly because the tests share static singletons, a process-wide
 * environment variable and the redirected console.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The UI scripts, driven through the example's scene and commands; each test starts a new scene.</summary>
public class UITests
{
    /// <summary>
    /// Holds all console output from this test instance; Logged searches it.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public UITests()
    {
        // Redirected first so that any output from the reset and build below lands in this test's
        // writer.
        Console.SetOut(log);
        Host.Reset();
        PlayerPrefs.DeleteAll();
        AdsManager.Instance = new AdsManager();
        Store.answersPaid = false;
        // The tests below expect "+300 Gold" and a 300-coin reward from this value.
        ServerConfig.getData().RVRewardCoin = 300; // not the shipped 200, so a fixed amount shows
        // Built last so the scene sees the already reset prefs, ads and config.
        Scene.Build();
    }

    /// <summary>
    /// Array.ForEach runs the commands one after another in the given order.
    /// </summary>
    static void Run(params string[] commands) => Array.ForEach(commands, Scene.Run);
    static GameObject Find(string path) => GameObject.Find(path);
    static string Text(string path) => Find(path).GetComponent<Text>().text;
    static string Sprite(string path) => Find(path).GetComponent<Image>().sprite.name;
    static SaveManager Save => SaveManager.Instance;
    /// <summary>
    /// Counts whole lines only: trimming drops a trailing carriage return, and a line that merely
    /// contains the text does not count.
    /// </summary>
    int Logged(string line) => log.ToString().Split('\n').Count(l => l.Trim() == line);

    [Fact]
    public void RewardVideoPopupOpensWhenShortAndPaysOnce()
    {
        // With the starting balance of zero coins, confirming the offer opens the reward popup
        // instead of charging.
        Run("open RewardAD", "click RewardAD/Confirm");
        // The Watch label is compared exactly, four leading spaces included.
        Assert.Equal(("Not enough coins", "    +300 Gold"), (Text("RVTipsUI(Clone)/Title"), Text("Watch/Text")));
        Run("click RVTipsUI(Clone)/Watch", "wait 0.5");
        Assert.Equal(300, Save.coinNumber);
        Assert.Null(Find("RVTipsUI(Clone)"));
    }

    [Fact]
    public void RewardVideoPopupWithoutVideoIsGreyAndPaysNothing()
    {
        // The variable is process-wide, so the finally block clears it for the tests that follow.
        Environment.SetEnvironmentVariable("ADS_NO_VIDEO", "1");
        try
        {
            Run("open RewardAD", "click RewardAD/Confirm", "click RVTipsUI(Clone)/Watch");
            Assert.Equal("gray_btn", Sprite("RVTipsUI(Clone)/Watch"));
            Assert.Equal(0, Save.coinNumber);
        }
        finally
        {
            Environment.SetEnvironmentVariable("ADS_NO_VIDEO", null);
        }
    }

    [Fact]
    public void PopupShopLinkOpensShopAndCloseCloses()
    {
        Run("open RewardAD", "click RewardAD/Confirm", "click RVTipsUI(Clone)/Shop");
        Assert.Null(Find("RVTipsUI(Clone)"));
        Assert.NotNull(Find("UILayer/Shop"));
        Run("click RewardAD/Confirm", "click RVTipsUI(Clone)/Close");
        Assert.Null(Find("RVTipsUI(Clone)"));
    }

    [Fact]
    public void ReviveCountdownEndsAtZeroOrWhenPlayStops()
    {
        // Choosing No and then Confirm starts the revive countdown; after one second of waiting
        // the label reads 1.9.
        Run("open RewardAD", "click RewardAD/No", "click RewardAD/Confirm", "wait 1");
        Assert.Equal("1.9", Text("ReviveTimeUI(Clone)/Time"));
        // Two more seconds run the countdown out, and the timer object is removed.
        Run("wait 2");
        Assert.Null(Find("ReviveTimeUI(Clone)"));
        // A countdown is also removed when BackHome is clicked while it is running.
        Run("open RewardAD", "click RewardAD/Confirm", "open RewardAD", "click RewardAD/BackHome");
        Assert.Null(Find("ReviveTimeUI(Clone)"));
    }

    [Fact]
    public void ContinueOfferChoicesChargeAndSetLivesAndKills()
    {
        // Worked example: 400 coins pays the first continue (200 left, 2 lives, 0 kills), and the
        // Score choice then pays again (0 left, 1 life, 1 kill).
        Save.SaveCoinNumber(400, 0, true);
        Run("open RewardAD", "click RewardAD/Confirm");
        Assert.Equal((2, 0, 200), (GameManager.Instance.PlayerLeftLife(), GameManager.Instance.GetKillNum(), Save.coinNumber));
        Assert.Null(Find("UILayer/RewardAD"));
        Run("open RewardAD", "click RewardAD/Score", "click RewardAD/Confirm");
        Assert.Equal((1, 1, 0), (GameManager.Instance.PlayerLeftLife(), GameManager.Instance.GetKillNum(), Save.coinNumber));
        // With no coins left, the offer opens the reward popup, and No followed by Confirm changes
        // nothing.
        Run("open RewardAD", "click RewardAD/Confirm");
        Assert.NotNull(Find("RewardAD/RVTipsUI(Clone)"));
        Run("click RewardAD/No", "click RewardAD/Confirm");
        Assert.Equal((1, 1, 0), (GameManager.Instance.PlayerLeftLife(), GameManager.Instance.GetKillNum(), Save.coinNumber));
    }

    [Fact]
    public void BackHomeEndsTheRound()
    {
        Run("open RewardAD", "click RewardAD/No", "click RewardAD/Confirm", "open RewardAD", "click RewardAD/BackHome");
        Assert.Null(Find("UILayer/RewardAD"));
        Assert.Equal(GameState.GameStateHome, GameManager.Instance.gameState);
        Assert.False(UIManager.Instance.hasRewardAD);
    }

    [Fact]
    public void ScoreShowsKillsAndLives()
    {
        // 200 coins covers exactly one Score continue, which gives the 1 kill and 1 life shown.
        Save.SaveCoinNumber(200, 0, true);
        Run("open RewardAD", "click RewardAD/Score", "click RewardAD/Confirm", "open Score");
        Assert.Equal(("Kills: 1", "Lives: 1"), (Text("Score/Kills"), Text("Score/Lives")));
    }

    [Fact]
    public void SettingsToggleVibrationMusicAndSound()
    {
        Run("open Setting", "click SettingUI(Clone)/Shake", "click SettingUI(Clone)/Music", "click SettingUI(Clone)/Sound");
        Assert.Equal(1, PlayerPrefs.GetInt("disableShake"));
        // The sprites are found by bare object names, not by full paths.
        Assert.Equal(("shake_off", "music_off", "sound_off"), (Sprite("Shake"), Sprite("Music"), Sprite("Sound")));
        Assert.Equal(2, Logged("sound: 按钮音效"));
    }

    [Fact]
    public void SettingsRestoreLeaderboardAndTapToClose()
    {
        Run("open Setting", "click SettingUI(Clone)/Restore");
        Assert.Equal(1, Logged("Store: nothing to restore"));
        // The Leaderboard button is not in the scene, so the action is called directly on the
        // component.
        Assert.Null(Find("SettingUI(Clone)/Leaderboard"));
        Find("SettingUI(Clone)").GetComponent<SettingUI>().LeaderboardAction();
        Assert.Equal(1, Logged("GameCenter: leaderboard"));
        Run("tap SettingUI(Clone)/Title");
        Assert.Null(Find("SettingUI(Clone)"));
    }

    [Fact]
    public void ShopListsPacks()
    {
        Run("click GM/Skin", "click SkinPick/Coins");
        // Pack item1 shows the 6000-coin, $4.99 pack with its +20% label; item0 has no Extra
        // child.
        Assert.Equal(("img_coin2", "+20% more", "6000", "$4.99"), (Sprite("item1/Bg/Image"), Text("item1/Bg/Extra/Text"), Text("item1/Bg/Icon/Text"), Text("item1/BuyBtn/Text")));
        Assert.Null(Find("Shop/item0/Bg/Extra"));
    }

    [Fact]
    public void BuyingAPackAddsCoinsOnlyWhenPaid()
    {
        // While Store.answersPaid is false the purchase adds nothing; once it is true, the same
        // click adds 6000.
        Run("click GM/Skin", "click SkinPick/Coins", "click Shop/item1/BuyBtn");
        Assert.Equal(0, Save.coinNumber);
        Store.answersPaid = true;
        Run("click Shop/item1/BuyBtn");
        Assert.Equal(6000, Save.coinNumber);
    }

    [Fact]
    public void ShopRewardVideoPaysOnceAndCountsUp()
    {
        Run("click GM/Skin", "click SkinPick/Coins", "click Shop/RV", "wait 0.2");
        // After 0.2 s the shown total is still counting up, so it lies strictly between 0 and 300.
        Assert.InRange(int.Parse(Text("Shop/Coins")), 1, 299);
        Run("wait 1");
        Assert.Equal("300", Text("Shop/Coins"));
        // With videoEnd set to 2, a second watch leaves the balance at 300.
        AdsManager.Instance.videoEnd = 2;
        Run("click Shop/RV", "wait 0.5");
        Assert.Equal(300, Save.coinNumber);
    }

    [Fact]
    public void ShopBackReturnsToSkinPicker()
    {
        Run("click GM/Skin", "click SkinPick/Coins");
        Assert.Equal("return", Sprite("Shop/Nav/Image"));
        Run("click Shop/Nav");
        Assert.Null(Find("UILayer/Shop"));
        Assert.NotNull(Find("UILayer/SkinPick"));
    }

    [Fact]
    public void SkinPickerListsSkins()
    {
        Run("click GM/Skin");
        Assert.Equal(("icon003", "icon002", "icon001", "11"), (Sprite("item0/Bg"), Sprite("item9/Bg"), Sprite("item10/Bg"), Sprite("item11/Image")));
        Assert.Null(Find("item0/Button"));
        Assert.Equal("200", Text("item1/Button/Text"));
    }

    [Fact]
    public void BuyingALockedSkin()
    {
        // Worked example: 250 − 200 leaves 50 coins, the unlock list "0" becomes "0,1", and skin 1
        // is applied to the player sprite.
        Save.SaveCoinNumber(250, 0, true);
        Run("click GM/Skin", "click item1/Image");
        Assert.Equal("200", Text("TipLayer/BuyTipsUI(Clone)/Price"));
        Assert.NotNull(Find("TipLayer/Mask"));
        Run("click BuyTipsUI(Clone)/OK");
        Assert.Equal((50, "0,1", 1), (Save.coinNumber, Save.playerUnlockCar, Save.playerSkin));
        Assert.Equal("1", Sprite("Player"));
        Assert.Null(Find("TipLayer/Mask"));
        // Skin 2 costs more than the 50 coins left, so the reward popup opens under SkinPick;
        // clicking the mask closes it.
        Run("click item2/Image");
        Assert.NotNull(Find("SkinPick/RVTipsUI(Clone)"));
        Run("click TipLayer/Mask");
        Assert.Null(Find("TipLayer/Mask"));
    }

    [Fact]
    public void SelectingOwnedSkinAndLeavingThePicker()
    {
        // Skin 2 is already in the unlock list, so clicking it selects it without a purchase
        // prompt.
        Save.SavePlayerUnlockCar("0,2");
        Run("click GM/Skin", "click item2/Image");
        Assert.Equal(2, Save.playerSkin);
        Assert.Equal("2", Sprite("Player"));
        Run("click SkinPick/Back");
        Assert.Null(Find("UILayer/SkinPick"));
        Assert.NotNull(Find("UILayer/GM"));
    }

    [Fact]
    public void VictoryShowsATipAndThreeFireworks()
    {
        Run("open Victory");
        Assert.StartsWith("Tip: ", Text("Victory/Tip"));
        // Two firework sounds have played by 0.85 s; the third follows within the next second.
        Run("wait 0.85");
        Assert.Equal(2, Logged("sound: 礼炮音效"));
        Run("wait 1");
        Assert.Equal(3, Logged("sound: 礼炮音效"));
    }

    [Fact]
    public void SaveSurvivesARestart()
    {
        Save.SaveCoinNumber(300, 0, true);
        Save.SavePlayerUnlockCar("0,4");
        Save.SavePlayerSkin(4);
        Run("open Setting", "click SettingUI(Clone)/Shake");
        // The host and scene are rebuilt without clearing player prefs, so the saved values must
        // be loaded back.
        Host.Reset();
        Scene.Build();
        Assert.Equal((300, "0,4", 4, true), (Save.coinNumber, Save.playerUnlockCar, Save.playerSkin, Save.disableShake));
        Assert.Equal("4", Sprite("Player"));
    }
}
