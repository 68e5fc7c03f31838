/*
 * Plays the game scene from the menu through the Play base. Run takes command strings (call a
 * method, click a button, wait seconds, tap, hit an object, rest), and the tests read back screen
 * texts, animator triggers, sounds, the log and the progress saved in Data. Challenge, Endless and
 * Bowl are used with further commands, so each test walks one path: the start of a match, scoring,
 * wickets and revive, winning and losing, the menus after a match, the tutorial and sharing.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game scene's jobs, played from the menu as a player would, with the example's commands.
/// </summary>
public class GameTests : Play
{
    /// <summary>
    /// The Meter slider's value falls while a ball comes in and holds still once the batsman has
    /// tapped.
    /// </summary>
    static float Meter => Find("Meter").GetComponent<Slider>().value;

    /// <summary>
    /// Zero while the ball is held before a delivery.
    /// </summary>
    static float BallSpeed => Find("Ball").GetComponent<Rigidbody>().velocity.magnitude;

    [Fact]
    public void MatchStartsWithItsTargetsKitAndCrowdThenBowls()
    {
        Data.AddCoins(100);
        Data.PurchaseOrSelectStoreItem(STORE_CATEGORY.HELMET, 1);
        // The tutorial flag is set, so no tips pause this match.
        PlayerPrefs.SetInt(Const.TUTORIAL_SHOWN, 1);
        Data.SetMatchSaveData(0, true, true, false, 3);
        Start();
        Run("call ScreenController OnButtonClick 0", "click Challenge(Clone) 2", "call ScreenController StartGame", "wait 0.1");
        Assert.Equal("10", Text("RunsNeeded"));
        Assert.Equal("6", Text("BallsLeft"));
        Assert.Equal("Chase target of 10 runs", Text("Target1"));
        Assert.Equal("Reach the target in 6 balls", Text("PreGameMessage"));
        Assert.Equal("Materials/HELMET/1", Material("IdleHelmet"));
        Assert.Equal("Audio/CrowdBackground", Music.clip.name);
        Assert.Contains("SetTrigger Intro", Animated("InGameMenu"));
        // The intro leaves after one second, but the ball is still at 1.1 seconds and moving by
        // 2.1.
        Run("wait 1");
        Assert.Contains("IntroOut", Animated("InGameMenu"));
        Assert.Equal(0, BallSpeed);
        Run("wait 1");
        Assert.NotEqual(0, BallSpeed);
        float meter = Meter;
        Run("wait 0.1");
        Assert.True(Meter < meter);
    }

    [Fact]
    public void TapSwingsAndTheBallScoresWhatItTouches()
    {
        Challenge(3);
        // A tap swings: the Shooter appears and the meter stops.
        Run("tap");
        Assert.NotNull(Find("Shooter"));
        float meter = Meter;
        Run("wait 0.1");
        Assert.Equal(meter, Meter);
        Run("hit Bat");
        // A bat hit runs time at 1.8 until the ball comes to rest.
        Assert.Equal(1.8f, Time.timeScale);
        // Touching Run1 and Run2 scores 2 for the first ball, and one of the six balls is used.
        Run("hit Run1", "hit Run2", "rest");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("10", Text("RunsNeeded"));
        Assert.Equal("5", Text("BallsLeft"));
        Assert.Equal("2", Text("Mark1"));
        Assert.Equal(new[] { "Audio/HitBat", "Audio/SmallScoreCheer" }, Host.Sounds);

        // After 3.6 seconds the next ball comes. A boundary after a bounce on the Ground counts 4,
        // where a boundary straight off the bat counts 6.
        Run("wait 3.6");
        Bowl("hit Ground", "hit Boundary");
        Assert.Equal("4", Text("Mark2"));
        Assert.Equal("Audio/BoundaryCheer", Host.Sounds[^1]);

        Run("hit Fielder", "hit Collectible");
        Assert.Contains("DiveJump", Animated("Fielder"));
        Assert.Null(Find("Collectible"));
        Find("Ball").GetComponent<Rigidbody>().velocity = Vector3.zero;
        // After the wall the next delivery starts between 2.9 and 3.1 seconds later.
        Run("hit Wall", "wait 2.9");
        Assert.Equal(0, BallSpeed);
        Run("wait 0.2");
        Assert.NotEqual(0, BallSpeed);
    }

    [Fact]
    public void ThirtyBallsCompleteTheBallRecord()
    {
        Endless();
        for (int i = 0; i < 30; i++)
        {
            Bowl("rest");
        }
        // Thirty bowled balls log nothing yet, and the log line comes with the thirty-first.
        Assert.False(Logged("Recording is complete"));
        Bowl("rest");
        Assert.True(Logged("Recording is complete"));
    }

    [Fact]
    public void StumpsHitTakeAWicketAndTheLastOneOffersARevive()
    {
        Challenge(3);
        // The stump is moved down to y -1 so that its return to y 0 after the wicket can be seen.
        Find("Stump1").transform.position = new Vector3(0, -1, 1);
        Run("hit Stump1");
        Assert.Equal("W", Text("Mark1"));
        Assert.Contains("SetTrigger Out", Animated("InGameMenu"));
        Run("wait 2.1");
        Assert.Equal("255 - 9", Text("MainScore"));
        Assert.Equal("5", Text("BallsLeft"));
        // In this challenge one wicket brings no revive offer, but the second stump hit does.
        Assert.DoesNotContain("WicketIn", Animated("InGameMenu"));
        Run("wait 2.6");
        Assert.Equal(0, Find("Stump1").transform.position.y);
        Run("wait 1", "hit Stump2", "wait 2.1");
        Assert.Contains("WicketIn", Animated("InGameMenu"));
    }

    [Fact]
    public void ReviveByAdBringsTheWicketAndTheBallBack()
    {
        Challenge(1);
        Run("hit Stump1", "wait 2.1");
        Assert.Contains("WicketIn", Animated("InGameMenu"));
        Run("click ReviveShowAd");
        // The revive takes back the losing ball: its mark is cleared and six balls are left again.
        Assert.Equal(string.Empty, Text("Mark1"));
        Assert.Equal("6", Text("BallsLeft"));
        Assert.Contains("WicketOut", Animated("InGameMenu"));
        // The revive button is switched off after use.
        Assert.False(Find("ReviveShowAd").GetComponent<Button>().enabled);
        Run("wait 3.6");
        Bowl("hit Boundary");
        Assert.Equal("INDIA WON BY 1 WICKETS", Text("WinMessage"));
    }

    [Fact]
    public void ReviveCancelledLosesTheMatch()
    {
        Challenge(1);
        // Cancelling the revive ends the challenge as a loss.
        Run("hit Stump1", "wait 2.1", "click ReviveCancel", "wait 3.6");
        Assert.Equal("INDIA LOST THE MATCH", Text("LoseMessage"));
        Assert.Contains("LoseIn", Animated("InGameMenu"));
    }

    [Fact]
    public void ReachingTheTargetWinsStarsCoinsAndTheNextChallenge()
    {
        Challenge(1);
        // A six off the first ball reaches the target of 6 and earns three stars, 50 coins and the
        // next challenge.
        Bowl("hit Boundary");
        Assert.Equal("INDIA WON BY 1 WICKETS", Text("WinMessage"));
        Assert.Equal("50", Text("WinCoins"));
        Assert.Equal(3, Data.GetCompletedMatch(0).stars);
        Assert.True(Data.ChallengeUnlocked(1));
        Assert.Equal("50", Data.GetCoinsString());
        Assert.Contains("WinIn", Animated("InGameMenu"));
        Run("call InGameMenu OnAnimationComplete");
        // The stars trigger follows once the win animation reports it is complete.
        Assert.Equal("SetTrigger ThreeBells", Animated("InGameMenu"));
    }

    [Fact]
    public void ALateWinEarnsNoBallCountBonus()
    {
        Challenge(1);
        for (int i = 0; i < 4; i++)
        {
            Bowl("rest");
        }
        // Winning on the fifth ball gives one star and the OneBell trigger.
        Bowl("hit Boundary");
        Assert.Equal(1, Data.GetCompletedMatch(0).stars);
        Run("call InGameMenu OnAnimationComplete");
        Assert.EndsWith("SetTrigger OneBell", Animated("InGameMenu"));
    }

    [Fact]
    public void ChallengeIsLostWhenTheBallsRunOut()
    {
        Challenge(1);
        // Six balls with no runs use up the challenge, so it is lost and not marked as reached.
        for (int i = 0; i < 6; i++)
        {
            Bowl("rest");
        }
        Assert.Equal("INDIA LOST THE MATCH", Text("LoseMessage"));
        Assert.False(Data.GetCompletedMatch(0).score_reached);
    }

    [Fact]
    public void EndlessEndsOnTheWicketAndTellsANewBestApart()
    {
        Endless();
        Bowl("hit Ground", "hit Boundary");
        // An endless run out for 4 is a new best. The rerun, out for 0, shows the normal score,
        // and the best stays 4.
        Run("hit Stump1", "wait 2.1", "click ReviveCancel", "wait 3.2");
        Assert.Equal("4", Text("EndlessScore"));
        Assert.Contains("EndlessNewScore", Animated("InGameMenu"));
        Run("call GameOverMenu GameRestart", "wait 2.1", "hit Stump1", "wait 2.1", "click ReviveCancel", "wait 3.2");
        Assert.Equal("0", Text("EndlessScore"));
        Assert.Contains("EndlessNormalScore", Animated("InGameMenu"));
        Assert.Equal(4, Data.SetEndlessScore(0));
    }

    [Fact]
    public void AfterAMatchRestartGoToTheMenuOrToTheChallengesWhichPlayAsChallenges()
    {
        Challenge(1);
        Run("hit Stump1", "wait 2.1", "click ReviveCancel", "wait 3.6", "call GameOverMenu GameRestart", "wait 2.1");
        Assert.Equal("6", Text("RunsNeeded"));
        Assert.Equal(string.Empty, Text("Mark1"));
        Assert.DoesNotContain("LoseIn", Animated("InGameMenu"));
        Run("call GameOverMenu GotoChallenges", "wait 0.1");
        Assert.Equal(Const.MENUSCENE, Host.Scene);
        Assert.Contains("ShowChallenges", Animated("ScreenController"));
        // Reaching the challenge list clears the request to move there.
        Assert.False(Data.ShouldMoveToChallenges());
        Run("call ScreenController StartGame", "wait 0.1", "call GameOverMenu GotoMenu", "wait 0.1");
        Assert.Contains("ShowMainMenu", Animated("ScreenController"));

        // From endless, GotoChallenges leads to the challenge list, and the first challenge picked
        // there plays with its own target of 6.
        Run("call ScreenController OnButtonClick 2", "call ScreenController StartEndlessMode", "wait 2.1", "hit Stump1", "wait 2.1", "click ReviveCancel", "wait 3.2");
        Run("call GameOverMenu GotoChallenges", "click Challenge(Clone)");
        Assert.Equal("1", Text("ChallengeNumber"));
        Run("call ScreenController StartGame", "wait 0.1");
        Assert.Equal("6", Text("RunsNeeded"));
    }

    [Fact]
    public void NextMatchPlaysTheNextChallengeFromItsFirstBall()
    {
        Challenge(1);
        Bowl("hit Boundary");
        // NextMatch starts the next challenge with its 10-run target and all six balls.
        Run("call GameOverMenu NextMatch", "wait 2.1");
        Assert.Equal("10", Text("RunsNeeded"));
        Assert.Equal("6", Text("BallsLeft"));
        Bowl("hit Boundary");
        // The player line shows 6 not out from 1 ball.
        Assert.Equal("YOU 6* (1)", Text("PlayerScore"));
        Assert.Equal("6", Text("Mark1"));
    }

    [Fact]
    public void TutorialTipsPauseTheFirstMatchOnly()
    {
        Challenge(1, tutorial: true);
        // Before the tips a tap does nothing.
        Run("tap");
        Assert.Null(Find("Shooter"));
        Run("wait 1.1");
        Assert.NotNull(Find("Tip1"));
        // Tip1 freezes time until it is closed, while Tip2 lets time run and goes away after about
        // three seconds.
        Assert.Equal(0f, Time.timeScale);
        Run("call TutorialScreen CloseTutorialScreen1");
        Assert.Null(Find("Tip1"));
        Assert.Equal(1f, Time.timeScale);
        Bowl("rest");
        Run("wait 1.1");
        Assert.NotNull(Find("Tip2"));
        Run("click Tip2");
        Assert.Equal(1f, Time.timeScale);
        Run("wait 3.1");
        Assert.Null(Find("Tip2"));
        // The tutorial counts as shown only once the match ends, so a restart plays with no tips.
        Assert.Equal(0, PlayerPrefs.GetInt(Const.TUTORIAL_SHOWN));
        Run("hit Stump1", "wait 2.1", "click ReviveCancel", "wait 3.6");
        Assert.Equal(1, PlayerPrefs.GetInt(Const.TUTORIAL_SHOWN));
        Run("call GameOverMenu GameRestart", "wait 4");
        Assert.Null(Find("Tip1"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ShareSavesTheScreenAndHandsItOn()
    {
        Challenge(1);
        Run("call InGameMenu ShareScreenshot");
        // The file lands in the test's folder, and the share call logs its path.
        string file = Path.Combine(folder, "screenshot.png");
        Assert.True(File.Exists(file));
        Assert.True(Logged("Shared " + file));
    }
}
