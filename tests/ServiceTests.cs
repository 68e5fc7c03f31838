/*
 * Checks the outside services as seen from the game: ad rewards after moving from the game scene
 * back to the menu, the in-app jersey purchase through billing, leaderboard opening and analytics
 * events. Billing.Paid chooses whether a purchase succeeds, and results are read from Host.Logs,
 * Host.Sounds and shown texts. Restarting with Host.Reset and Start checks what the purchase left
 * saved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The ads after a scene change, and the events handed on to billing, the leaderboard and analytics.
/// </summary>
public class ServiceTests : Play
{
    [Fact]
    public void AVideoWatchedAfterSceneChangesPaysOnce()
    {
        PlayerPrefs.SetInt(Const.TUTORIAL_SHOWN, 1);
        Start();
        // The menu is left for the game and entered again before the ad. A single payout of 5
        // shows that the reward is paid only once after the scene change.
        Run("call ScreenController StartGame", "wait 1", "call GameOverMenu GotoMenu", "wait 1", "call ScreenController EndorseAd");
        Assert.Equal("5", Text("Coins"));
    }

    [Fact]
    public void UnpaidJerseyStaysUnownedAndMayBeAskedForAgain()
    {
        Start();
        // Two unpaid attempts each log their own billing request. The jersey stays unowned, the
        // model keeps cloth 0 and the price is still offered.
        Run("call DressingRoom PurchaseInappCloth", "call DressingRoom PurchaseInappCloth");
        Assert.Equal(2, Host.Logs.Count(line => line.StartsWith("Billing asked for $0.99: unpaid")));
        Assert.False(Data.IsItemPurchased());
        Assert.Equal("Materials/CLOTHES/0", Material("BatsmanModel"));
        Assert.Equal("$0.99", Text("InAppPrice"));
    }

    [Fact]
    public void PaidJerseyIsOwnedEquippedAndSaved()
    {
        // With Paid set, the purchase succeeds. After the restart the jersey is still owned and
        // equipped, and the price label is empty.
        Billing.Paid = true;
        Start();
        Run("call DressingRoom PurchaseInappCloth");
        Assert.Equal("Materials/CLOTHES/6", Material("BatsmanModel"));
        Assert.False(Find("Cloth6").GetComponent<Button>().interactable);
        Assert.Contains("Audio/InAppSuccess", Host.Sounds);
        Host.Reset();
        Start();
        Assert.True(Data.IsItemPurchased());
        Assert.Equal("Materials/CLOTHES/6", Material("BatsmanModel"));
        Assert.Equal(string.Empty, Text("InAppPrice"));
    }

    [Fact]
    public void LeaderboardOpensFromTheMenuAndTheGameOver()
    {
        PlayerPrefs.SetInt(Const.TUTORIAL_SHOWN, 1);
        Start();
        Run("call ScreenController ShowLeaderBoard", "call ScreenController StartGame", "wait 0.1", "call GameOverMenu ShowLeaderBoard");
        // One request comes from the menu and one from the game-over screen, so exactly two lines
        // are logged.
        Assert.Equal(2, Host.Logs.Count(line => line == "Leaderboard shown (stand-in)"));
    }

    [Fact]
    public void AnalyticsGetsProgressionDesignAndResourceEvents()
    {
        // Wins challenge 1 with a boundary on the first ball; that is what produces the Complete
        // event. The ad watched afterwards adds the 5-coin resource event.
        Challenge(1);
        Bowl("hit Boundary");
        Run("call GameOverMenu GotoMenu", "wait 1", "call ScreenController EndorseAd");
        Assert.True(Logged("GameAnalytics design: ChallengeScreenSelected 1"));
        Assert.True(Logged("GameAnalytics progression: Start Challenge 1"));
        Assert.True(Logged("GameAnalytics progression: Complete Challenge 1"));
        Assert.True(Logged("GameAnalytics resource: Source 5 coins Ad watched"));
    }
}
