/*
 * Drives the menu scene the way a player would, through Play's helpers. Each test first seeds
 * saved state, such as coins through PlayerPrefs and match results through Data.SetMatchSaveData.
 * It then loads the menu with Start, sends text commands through Run, and checks shown texts,
 * animator triggers, sounds, logs and the active scene. Animated empties the recorded trigger list
 * each time it is read, so a later check sees only the triggers fired since the previous one.
 * Host.Reset followed by Start acts as a restart, which is how persistence across sessions is
 * checked.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu scene's jobs, played as a player would from the example's commands.
/// </summary>
public class MenuTests : Play
{
    [Fact]
    public void MainMenuShowsCoinsStarsAndPlaysItsMusic()
    {
        // Only 120 coins are stored, yet 170 is expected. The extra 50 matches the reward that
        // ChallengeDetailsShowTheMatchAndClose shows for challenge 1, which is saved as cleared on
        // the next line.
        PlayerPrefs.SetInt(Const.COINS, 120);
        // Saves match 0 with 2 stars. That is where the 2 in "2/30" below comes from, and it is
        // also what unlocks the next challenge.
        Data.SetMatchSaveData(0, true, true, false, 2);
        Start();
        // A short wait lets the menu's delayed updates run before the labels are read.
        Run("wait 0.1");
        Assert.Equal("170", Text("Coins"));
        Assert.Equal("170", Text("StoreCoins"));
        Assert.Equal("2/30", Text("Stars"));
        Assert.Equal("Audio/MenuMusic", Music.clip.name);
        Assert.True(Music.isPlaying);
        Assert.Contains("ShowMainMenu", Animated("ScreenController"));
    }

    [Fact]
    public void ChallengeListShowsStarsOnUnlockedItemsAndBellsNeededOnLockedOnes()
    {
        // Button 0 opens the challenge list. With match 0 saved at 2 stars, the first item shows
        // Bells2 and no Bells3.
        Data.SetMatchSaveData(0, true, true, false, 2);
        Start();
        Run("call ScreenController OnButtonClick 0");
        Assert.Equal(MATCH_TYPE.CHALLENGES, Data.GetActiveMatchType());
        Assert.Contains("MainMenuExitStart", Animated("ScreenController"));
        Assert.Equal("1", Text("ChallengeNoTxt"));
        Assert.NotNull(Find("Bells2"));
        Assert.Null(Find("Bells3"));
        // Find's index is 0-based, so index 2 is the third item, whose number text reads "3". It
        // is locked because only match 0 has a save; it shows "2" bells needed, has its Button
        // disabled and is tinted away from white.
        GameObject locked = Find("Challenge(Clone)", 2);
        Assert.Equal("3", Text("ChallengeNoTxt", 2));
        Assert.Equal("2", locked.transform.Find("BellRequired/BellsNeeded").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.False(locked.GetComponent<Button>().enabled);
        Assert.NotEqual(Color.white, locked.GetComponent<Image>().color);
        // The challenges are split across two strips, and together they hold ten items.
        Assert.Equal(10, Find("Strip(Clone)").transform.childCount + Find("Strip(Clone)", 1).transform.childCount);

        // Click commands count from 1, so this clicks the locked third item; no details popup
        // opens.
        Run("click Challenge(Clone) 3");
        Assert.Null(Find("ChallengeNumber"));
        Run("key escape");
        Assert.Contains("ChallengeExitStart", Animated("ScreenController"));
    }

    [Fact]
    public void ChallengeDetailsShowTheMatchAndClose()
    {
        // Saving matches 0 and 1 unlocks the third challenge for the second half of this test.
        Data.SetMatchSaveData(0, true, true, false, 3);
        Data.SetMatchSaveData(1, true, true, false, 1);
        Start();
        Run("call ScreenController OnButtonClick 0", "click Challenge(Clone) 1");
        Assert.Equal("1", Text("ChallengeNumber"));
        Assert.Equal("6", Text("ChallengeTarget"));
        Assert.Equal("Reach the target in 6 balls", Text("ChallengeMessage"));
        Assert.Equal("50", Text("ChallengeReward"));
        // Match 0 was saved with 3 stars, so its details show three bails.
        Assert.NotNull(Find("Bail3"));
        Run("call ScreenController CloseChallengeDetails");
        Assert.Null(Find("ChallengePP"));

        Run("click Challenge(Clone) 3");
        // The third challenge adds a wicket limit to its message. It has no save of its own, so
        // not even one bail is shown.
        Assert.Equal("Reach the target in 6 balls with 2 wickets", Text("ChallengeMessage"));
        Assert.Null(Find("Bail1"));
        Run("key escape");
        Assert.Null(Find("ChallengePP"));
    }

    [Fact]
    public void StartGameLoadsTheChosenChallenge()
    {
        // Marks the tutorial as seen, as Play.Challenge does when tutorial is false, so StartGame
        // goes straight to the game scene.
        PlayerPrefs.SetInt(Const.TUTORIAL_SHOWN, 1);
        Data.SetMatchSaveData(0, true, true, false, 1);
        Start();
        Run("call ScreenController OnButtonClick 0", "click Challenge(Clone) 2");
        Host.Call(Find("ScreenController"), "StartGame");
        // The loading screen is up at once, before the wait lets the scene change happen.
        Assert.NotNull(Find("LoadingScreen"));
        // Clicking item 2 stores the 0-based index 1 as the active match. Its id and its targets
        // (10 runs, 6 balls) are then read in the game scene.
        Assert.Equal(1, PlayerPrefs.GetInt(Const.ACTIVE_MATCH_INDEX));
        Assert.Equal(1, Data.GetActiveMatch().id);
        Run("wait 0.1");
        Assert.Equal(Const.GAMESCENE, Host.Scene);
        Assert.Equal("10", Text("RunsNeeded"));
        Assert.Equal("6", Text("BallsLeft"));
    }

    [Fact]
    public void EndlessPopupOpensBacksOutAndStartsEndlessMode()
    {
        Start();
        Run("call ScreenController OnButtonClick 2");
        Assert.Equal(MATCH_TYPE.ENDLESS, Data.GetActiveMatchType());
        Assert.NotNull(Find("endless_mode_popup"));
        Run("key escape");
        Assert.Null(Find("endless_mode_popup"));
        // The popup is opened again because escape closed it. The game scene for endless mode has
        // a running score and no runs target.
        Run("call ScreenController OnButtonClick 2", "call ScreenController StartEndlessMode", "wait 0.1");
        Assert.Equal(Const.GAMESCENE, Host.Scene);
        Assert.Null(Find("RunsNeeded"));
        Assert.NotNull(Find("MainScore"));
    }

    [Fact]
    public void SettingsMuteMusicAndEffectsAcrossRestarts()
    {
        Start();
        // Button 3 opens settings. Each toggle flips one setting, so one call turns music off and
        // one turns effects off.
        Run("call ScreenController OnButtonClick 3", "call SettingsScreen ToggleMusic", "call SettingsScreen ToggleEffects");
        Assert.Contains("SettingsOpen", Animated("ScreenController"));
        Assert.Equal("OFF", Text("MusicValue"));
        Assert.NotNull(Find("MusicOff"));
        Assert.True(Music.mute);
        Run("call ScreenController ShowCredits", "call ScreenController CloseCredits", "call ScreenController OnButtonClick 4");
        // Animated cleared the list at the previous check, so this exact order holds: credits
        // open, credits close, then settings close from button 4.
        Assert.Equal("SetTrigger CreditsOpen, SetTrigger CreditsClose, SetTrigger SettingsClose", Animated("ScreenController"));

        // Each test keeps its own data folder, set in Play's constructor, so after this restart
        // the OFF values and the muted music come back from saved settings.
        Host.Reset();
        Start();
        Run("wait 0.1");
        Assert.Equal("OFF", Text("MusicValue"));
        Assert.Equal("OFF", Text("EffectsValue"));
        Assert.True(Music.mute);
        // This test gives no coins, so the helmet purchase fails; with effects off, no sound is
        // played.
        Run("call DressingRoom purchaseHelemet 2");
        Assert.Empty(Host.Sounds);
        // Once effects are back ON, the same failing purchase plays the fail sound.
        Run("call SettingsScreen ToggleEffects", "call DressingRoom purchaseHelemet 2");
        Assert.Equal("ON", Text("EffectsValue"));
        Assert.Contains("Audio/StoreFail", Host.Sounds);
    }

    [Fact]
    public void DressingRoomBuysWithCoinsOrEquipsAndRefusesWhenShort()
    {
        // Helmet 1 costs 80 here (100 becomes 20), which leaves too little for helmet 2.
        PlayerPrefs.SetInt(Const.COINS, 100);
        Start();
        Run("call ScreenController OnButtonClick 1");
        Assert.NotNull(Find("Lights"));
        Run("call DressingRoom loadItems 2");
        Assert.Equal("HELMETS", Text("CategoryTitle"));
        Assert.Null(Find("ClothesView"));
        Run("call DressingRoom switchItems 1", "call DressingRoom switchItems 1");
        Assert.Equal("GUARDS", Text("CategoryTitle"));
        Run("call DressingRoom switchItems 2");
        Assert.Equal("JERSEY", Text("CategoryTitle"));
        Run("call DressingRoom hideItems");
        Assert.NotNull(Find("CategoryMenu"));
        Assert.Null(Find("ItemSelection"));
        Run("call DressingRoom loadItems 2");

        Run("click Helmet1");
        Assert.Equal("Materials/HELMET/1", Material("HelmetModel"));
        Assert.Equal("20", Text("Coins"));
        // The equipped helmet's button turns non-interactable and its price text is hidden. The
        // previously equipped helmet 0 becomes selectable again.
        Assert.False(Find("Helmet1").GetComponent<Button>().interactable);
        Assert.True(Find("Helmet0").GetComponent<Button>().interactable);
        Assert.False(Find("Helmet1").transform.Find("Text").gameObject.activeSelf);
        Assert.Contains("Audio/StoreSuccess", Host.Sounds);

        Run("click Helmet2");
        Assert.Equal("Audio/StoreFail", Host.Sounds[^1]);
        Assert.Equal("Materials/HELMET/1", Material("HelmetModel"));
        Assert.Equal("20", Text("Coins"));
        // Helmet 0 is already owned, so equipping it changes the model without spending coins.
        Run("click Helmet0");
        Assert.Equal("Materials/HELMET/0", Material("HelmetModel"));
        Assert.Equal("20", Text("Coins"));

        // Button 6 leaves the dressing room. The lights are removed only after a delay, which is
        // why they are checked both before and after the one-second wait.
        Run("call ScreenController OnButtonClick 6");
        Assert.NotNull(Find("Lights"));
        Run("wait 1");
        Assert.Null(Find("Lights"));
    }

    [Fact]
    public void WatchingAnAdGivesFiveCoins()
    {
        Start();
        // Starting from zero coins, one endorsed ad adds 5, shown in both coin labels and in the
        // saved count.
        Run("wait 1", "call ScreenController EndorseAd");
        Assert.Equal("5", Text("Coins"));
        Assert.Equal("5", Text("StoreCoins"));
        Assert.Equal("5", Data.GetCoinsString());
    }

    [Fact]
    public void BackKeyClosesEachScreenAndQuitsFromTheMainMenu()
    {
        Start();
        Run("call ScreenController OnButtonClick 1", "key escape");
        Assert.Contains("DressingRoomExitStart", Animated("ScreenController"));
        // The first escape closes credits and the second closes settings, so the triggers end in
        // that order.
        Run("call ScreenController OnButtonClick 3", "call ScreenController ShowCredits", "key escape", "key escape");
        Assert.EndsWith("SetTrigger CreditsClose, SetTrigger SettingsClose", Animated("ScreenController"));
        Run("call ScreenController OnButtonClick 0", "call ScreenController StartMenu");
        Assert.Contains("StartMainMenuFromGame", Animated("ScreenController"));
        Assert.False(Host.QuitRequested);
        // Escape quits only from the main menu; the earlier escapes closed screens instead.
        Run("key escape");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void MenuScreenShowsAnInterstitialAndPlaysTheThirdMatch()
    {
        Start();
        Run("wait 1", "call MenuScreen onButtonPressed 1");
        Assert.True(Logged("Test interstitial shown (Google stand-in)"));
        // Button 5 starts the third match, stored as 0-based index 2, with a 12-run target.
        Run("call MenuScreen onButtonPressed 5", "wait 0.1");
        Assert.Equal(2, PlayerPrefs.GetInt(Const.ACTIVE_MATCH_INDEX));
        Assert.Equal(Const.GAMESCENE, Host.Scene);
        Assert.Equal("12", Text("RunsNeeded"));
    }

    [Fact]
    public void AdManagerShowsEachNetworksAd()
    {
        Start();
        // A rewarded ad pays the same 5 coins as EndorseAd.
        Run("call AdManager ShowRewardedAd");
        Assert.True(Logged("Test rewardedVideo shown (Unity Ads stand-in)"));
        Assert.Equal("5", Data.GetCoinsString());
        Run("call AdManager ShowVideoAd", "call AdManager LoadFacebookInterstitial", "wait 1");
        Assert.True(Logged("Test video shown (Unity Ads stand-in)"));
        Assert.True(Logged("Test interstitial shown (Audience Network stand-in)"));
    }

    [Fact]
    public void ShowcaseBatsmanWearsItsInspectorKit()
    {
        Start();
        // No purchases are made, so these materials come from the kit set on the showcase batsman
        // in the scene.
        Assert.Equal("Materials/HELMET/1", Material("ShowcaseHelmet"));
        Assert.Equal("Materials/CLOTHES/2", Material("ShowcaseBody"));
        Assert.Equal("Materials/GUARDS/1", Material("ShowcaseGuards"));
        Assert.Equal("Materials/BAT/2", Material("ShowcaseBat"));
    }
}
