/*
 * Runs one batting match as a state machine driven through EventManager: every PLAYSTATE change
 * arrives as a MatchStateChange event, and coroutines chain READY to PLAY after one second and
 * FEEDBACK back to READY after 2.5 seconds. Ball scores come from collision and bounce events, and
 * FEEDBACK adds each ball's score to the match total and records it. Each READY first runs
 * CheckGameStatus, which ends the match as a win or a loss from score, balls and wickets. Losing
 * the last wicket can be undone once through a rewarded video flow.
 */
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;

public class MatchController : MonoBehaviour
{
    [SerializeField]
    private Ball ball;
    [SerializeField]
    private TutorialScreen tutorialScreen;

    Vector3 ballStartPosition;

    /// <summary>
    /// Last state applied by MatchStateChange; Update acts only while it is AFTERPLAY.
    /// </summary>
    PLAYSTATE activeState = PLAYSTATE.NONE;

    /// <summary>
    /// Decremented only in challenge mode, so in endless mode it stays at 1 and the match ends
    /// through wickets.
    /// </summary>
    int ballsRemaining = 10;

    DataController dC;

    /// <summary>
    /// Cleared once a boundary is scored so later collisions of the same delivery add nothing; set
    /// again on FEEDBACK.
    /// </summary>
    bool keepCountingScore = true;
    bool tutorialShown = false;
    /// <summary>
    /// Allows one revive offer per controller; InitMatch does not reset it, so a restart in the
    /// same scene gets no second offer.
    /// </summary>
    bool revivedOnce = false;
    bool waitingForAdResponse = false;

    int tutScreen;

    bool ballBounced;
    int currentBallScore;
    int currentMatchScore;
    int ballsPlayed;
    int total4s;
    int total6s;
    int wickets;
    Match activeMatch;
    bool lostWicket;
    bool bonusWon;
    int matchIndex;

    DataRecorder dataRecord = new DataRecorder
    {
        records = new List<DataRecorderItem>()
    };

    bool recordData = false;

    float currentValue;

    /// <summary>
    /// Registering here puts handlers in place before Start triggers GameStart; every registration
    /// has a matching DeRegisterEvent in OnDestroy.
    /// </summary>
    void Awake()
    {
        dC = SingleTon<DataController>.Instance;
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.GameScoreGroundBounce, BallBounced);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.GameScorePitchBounce, BallBounced);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.GameScoreScoreColliderCollision, ScoreScored);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.MatchStateChange, MatchStateChange);

        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.GameStart, GameStart);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.GameRestart, GameRestart);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.GameUIReviveSuccess, ReviveSuccess);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.GamePause, OnPause);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.GameResume, OnResume);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.SimulationBatHit, HitTriggered);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.GiveReward, RewardAdCompleted);        
    }

    void Start()
    {
        activeState = PLAYSTATE.NONE;
        ball.SetCallback(OnWallHit);

        // A stored 1 marks the tutorial as done; any other value, including the default 0, shows
        // it.
        int ShowTutoral  = PlayerPrefs.GetInt(Const.TUTORIAL_SHOWN, 0);
        if (ShowTutoral == 1)
        {
            tutorialShown = true;
        }
        else
        {
            tutorialShown = false;
        }

        StartGame();
    }

    void OnDestroy()
    {
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.GameScoreGroundBounce, BallBounced);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.GameScorePitchBounce, BallBounced);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.GameScoreScoreColliderCollision, ScoreScored);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.MatchStateChange, MatchStateChange);

        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.GameStart, GameStart);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.GameRestart, GameRestart);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.GameUIReviveSuccess, ReviveSuccess);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.GamePause, OnPause);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.GameResume, OnResume);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.SimulationBatHit, HitTriggered);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.GiveReward, RewardAdCompleted);
    }

    void SaveTutorialShown()
    {
        tutorialShown = true;
        PlayerPrefs.SetInt(Const.TUTORIAL_SHOWN, 1);
        PlayerPrefs.Save();
    }

    void StartGame()
    {
        // Defaults to 9 when nothing is stored; the GameStart event is handled by this object's
        // own GameStart, which calls InitMatch.
        matchIndex = PlayerPrefs.GetInt(Const.ACTIVE_MATCH_INDEX, 9);
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GameStart, matchIndex);
    }

    void InitMatch()
    {
        if (dC.GetActiveMatchType() == MATCH_TYPE.CHALLENGES)
        {
            activeMatch = dC.GetMatchData(matchIndex);

            total4s = 0;
            total6s = 0;

            // Fallback when no data exists for the index: 4 runs to score in 6 balls with 1
            // wicket, and both bonus thresholds at 0 so only one star is possible.
            if (activeMatch == null)
            {
                activeMatch = new Match
                {
                    id = 0,
                    target_score = 4,
                    total_balls = 6,
                    total_wickets = 1,
                    extra_balls = 0,
                    extra_wickets = 0,
                    need_4 = 0,
                    need_6 = 0,
                    reward_coins = 100,
                    need_item = 0,
                    reward_item = 0,
                    bonus_2 = 0,
                    bonus_3 = 0,
                    starting_score = 0
                };
            }

            wickets = activeMatch.total_wickets;
            ballsRemaining = activeMatch.total_balls;
            currentMatchScore = 0;
            currentBallScore = 0;
            ballsPlayed = 0;
            lostWicket = false;
            bonusWon = false;
            // Argument order expected by listeners: success flag, ball score, match score, balls
            // remaining, balls played, wickets.
            SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GameUIScoreChange, false, currentBallScore, currentMatchScore, ballsRemaining, ballsPlayed, wickets);
        }
        else
        {
            // Endless mode has one wicket, and matchIndex -1 marks it as not being a challenge.
            wickets = 1;
            ballsRemaining = 1;
            currentMatchScore = 0;
            currentBallScore = 0;
            ballsPlayed = 0;
            total4s = 0;
            total6s = 0;
            lostWicket = false;
            bonusWon = false;
            matchIndex = -1;
        }
    }

    void GameRestart(params object[] args)
    {
        // GameStart re-initialises the match through this object's own handler before READY
        // arrives, so the status check in READY sees fresh counters.
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GameStart, matchIndex);
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, PLAYSTATE.READY);

        if (dC.GetActiveMatchType() == MATCH_TYPE.CHALLENGES)
        {
            // Challenge progression is labelled with the match id plus one.
            SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.TrackPlayerProgression, GAProgressionStatus.Start, "Challenge", (dC.GetActiveMatch().id + 1).ToString());
        }
        else
        {
            SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.TrackPlayerProgression, GAProgressionStatus.Start, "Endless");
        }
    }

    void GameStart(params object[] args)
    {
        InitMatch();
        SingleTon<AudioController>.Instance.StopAllSounds();
        SingleTon<AudioController>.Instance.StartBackground();
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, PLAYSTATE.INTROSTART);
    }
    
    void Update()
    {
        ExecuteState();
    }

    void ExecuteState()
    {
        switch (activeState)
        {
            case PLAYSTATE.AFTERPLAY:
                CheckBallBounds();
                break;
        }
    }

    void CheckBallBounds()
    {
        // A ball that falls below y -1 or slows under 0.5 units per second ends the delivery; the
        // FEEDBACK transition moves activeState out of AFTERPLAY, which stops further checks.
        if (ball.transform.position.y < -1.0f)
        {
            SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, PLAYSTATE.FEEDBACK);
        }

        if (ball.GetComponent<Rigidbody>().velocity.magnitude < 0.5f)
        {
            SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, PLAYSTATE.FEEDBACK);
            // Zeroing both velocities stops the ball drifting during feedback.
            ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
            ball.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        }
    }

    IEnumerator Restart()
    {
        yield return new WaitForSeconds(3.0f);
        ball.ThrowBall();
    }

    void MatchStateChange(params object[] args)
    {
        // activeState is assigned only after the switch, so inside a case it still holds the
        // previous state, which END uses to tell whether the ball was already counted.
        PLAYSTATE newState = (PLAYSTATE)args[0];
        switch (newState)
        {
            case PLAYSTATE.INTROEND:
                break;
            case PLAYSTATE.CUTSCENEEND:
                break;
            case PLAYSTATE.FEEDBACK:
                // Undoes the 1.8 time scale set in AFTERPLAY.
                Time.timeScale = 1.0f;
                PlayCorrespondingCheerSound(currentBallScore);
                currentMatchScore += currentBallScore;
                keepCountingScore = true;
                SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GameUIScoreChange, !lostWicket, currentBallScore, currentMatchScore, ballsRemaining, ballsPlayed, wickets);
                RecordBallData(currentBallScore, lostWicket);
                // After the final wicket lostWicket stays true; otherwise it is cleared so the
                // next ball starts as not out.
                if (lostWicket && wickets > 0)
                {
                    lostWicket = false;
                }

                currentBallScore = 0;

                StartCoroutine(MoveOutOfFeedback());

                break;
            case PLAYSTATE.READY:
                // CheckGameStatus runs on every READY, after FEEDBACK has already added the last
                // ball's score.
                if (recordData)
                {
                    ball.RessurectBall();
                }
                SingleTon<AudioController>.Instance.ReduceBackgroundVolume();
                ballBounced = false;
                
                if (!CheckGameStatus())
                {
                    if (!tutorialShown)
                    {
                        StartTutorial();
                    }

                    StartCoroutine(ReadySetGotoPlay());
                }
                break;
            case PLAYSTATE.PLAY:

                PlayStateStart();

                break;
            case PLAYSTATE.AFTERPLAY:
                
                SingleTon<AudioController>.Instance.IncreaseBackgroundVolume();
                // Speeds the ball's flight up until FEEDBACK restores normal speed; BallPlayed
                // counts the delivery here, once it has been hit.
                Time.timeScale = 1.8f;
                SingleTon<AudioController>.Instance.HitBat();
                ballBounced = false;
                BallPlayed();
                
                break;
            case PLAYSTATE.END:

                SingleTon<AudioController>.Instance.ReduceBackgroundVolume();
                lostWicket = true;
                // In recording mode a wicket goes straight to FEEDBACK; the return skips the final
                // assignment, so activeState keeps the FEEDBACK set by the nested call instead of
                // END.
                if (recordData)
                {
                    SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, PLAYSTATE.FEEDBACK);
                    return;
                }
                // True when the previous state was AFTERPLAY, meaning BallPlayed has already
                // counted this ball.
                StartCoroutine(LostWicket(activeState == PLAYSTATE.AFTERPLAY));

                break;
        }

        activeState = newState;
    }

    void OnWallHit()
    {
        StartCoroutine(Restart());
    }

    public void ReadyStateStart()
    {
        StartCoroutine(ReadySetGotoPlay());
    }

    public void PlayStateStart()
    {
        ball.ThrowBall();        
    }

    void BallBounced(params object[] args)
    {
        ballBounced = true;
    }

    /// <summary>
    /// Each collision event adds one run while counting is on; a true first argument marks a
    /// boundary, which replaces the total with 6 if no bounce event came first, or 4 if one did.
    /// For example, two plain collisions give 2, then a boundary after a bounce sets 4, not 6.
    /// </summary>
    void ScoreScored(params object[] args)
    {
        if (!keepCountingScore)
        {
            return;
        }

        currentBallScore++;

        if ((bool)args[0])
        {
            if (!ballBounced)
            {
                Scored6();
                keepCountingScore = false;
            }
            else
            {
                Scored4();
                keepCountingScore = false;
            }

            SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, PLAYSTATE.FEEDBACK);
            return;
        }
    }


    IEnumerator MoveOutOfFeedback()
    {
        yield return new WaitForSeconds(2.5f);
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, PLAYSTATE.READY);
    }

    IEnumerator ReadySetGotoPlay()
    {
        yield return new WaitForSeconds(1.0f);
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, PLAYSTATE.PLAY);
    }

    void Scored4()
    {
        currentBallScore = 4;
        total4s++;
    }

    void Scored6()
    {
        currentBallScore = 6;
        total6s++;
    }

    void BallPlayed()
    {
        // ballsPlayed always grows, while ballsRemaining shrinks only in challenge mode.
        ballsPlayed++;

        if (dC.GetActiveMatchType() == MATCH_TYPE.CHALLENGES)
        {
            ballsRemaining--;
        }
    }

    /// <summary>
    /// Undoes BallPlayed for a revived wicket.
    /// </summary>
    void BallRegained()
    {
        ballsPlayed--;
        ballsRemaining++;
    }

    /// <summary>
    /// Removes the wicket and zeroes the ball score, counts the ball if it was never hit, then
    /// waits two seconds before either resurrecting the ball or offering a revive.
    /// </summary>
    IEnumerator LostWicket(bool ballplayed)
    {
        wickets--;
        currentBallScore = 0;

        if (!ballplayed)
        {
            BallPlayed();
        }

        yield return new WaitForSeconds(2.0f);
        if (!ShowRevivalOptions())
        {
            SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, PLAYSTATE.FEEDBACK);
        }
    }

    /// <summary>
    /// Returns true only when the revive UI is shown, in which case no FEEDBACK follows until the
    /// ad outcome arrives; with wickets left the ball is resurrected and play continues.
    /// </summary>
    bool ShowRevivalOptions()
    {
        if (wickets > 0)
        {
            ball.RessurectBall();
            return false;
        }
        else
        {
            if (revivedOnce)
            {
                return false;
            }

            revivedOnce = true;
            SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GameUIShowRevive);
            return true;
        }
    }

    void ReviveSuccess(params object[] args)
    {
        // The flag makes repeated revive taps request one video ad.
        if (!waitingForAdResponse)
        {
            SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.ShowVideoAd);
            waitingForAdResponse = true;
        }
    }

    /// <summary>
    /// FEEDBACK is triggered while lostWicket is still true, so that ball is reported and recorded
    /// as out; lostWicket is cleared only after it.
    /// </summary>
    IEnumerator RewardAdSuccess()
    {
        waitingForAdResponse = false;
        wickets++;
        BallRegained();
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.RewardUISuccess, true);
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, PLAYSTATE.FEEDBACK);        
        lostWicket = false;       
        yield return null;
    }

    void RewardAdCompleted(params object[] args)
    {
        bool sucess = (bool)args[0];

        if (sucess)
        {            
            // On success, wicket and ball restoration is queued on UnityMainThreadDispatcher as a
            // coroutine rather than run directly in the handler.
            UnityMainThreadDispatcher.Instance().Enqueue(RewardAdSuccess());            
        }
        else
        {
            // On failure FEEDBACK leads back to READY, where zero wickets end the match as a loss.
            SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.RewardUISuccess, false);
            SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, PLAYSTATE.FEEDBACK);
        }
    }

    bool CheckGameStatus()
    {
        if (dC.GetActiveMatchType() == MATCH_TYPE.CHALLENGES)
        {
            return GetChallengeTypeMatchCheckStatus();
        }
        else
        {
            // Endless mode ends only when wickets run out; this path also records a session win
            // before GameLose.
            if (wickets < 1)
            {
                dC.AddWinsInSession();
                GameLose();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Reaching the target gives one star, plus one for each bonus threshold the balls played do
    /// not exceed. With target 20, bonus_2 8 and bonus_3 5, reaching 20 in 6 balls gives 2 stars.
    /// </summary>
    bool GetChallengeTypeMatchCheckStatus()
    {
        int stars = 0;

        if (currentMatchScore >= activeMatch.target_score)
        {
            //score bonus won
            stars++;

            if (ballsPlayed <= activeMatch.bonus_2)
            {
                //first ball number bonus won
                stars++;
            }

            if (ballsPlayed <= activeMatch.bonus_3)
            {
                //second ball number bonus won
                stars++;
            }

            GameWin(stars);
            return true;
        }
        else if (ballsRemaining <= 0)
        {
            GameLose();
            return true;
        }
        else if (wickets < 1)
        {
            GameLose();            
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only 1 to 4 and 6 play a cheer; any other value is silent.
    /// </summary>
    void PlayCorrespondingCheerSound(int value)
    {
        switch (value)
        {
            case 1:
            case 2:
            case 3:
                SingleTon<AudioController>.Instance.SmallScoreCheer();
                break;
            case 4:
                SingleTon<AudioController>.Instance.BoundaryCheer();
                break;
            case 6:
                SingleTon<AudioController>.Instance.SixCheer();
                break;
        }
    }

    public void OnPause(params object[] args)
    {
        Time.timeScale = 0.0f;
    }

    public void OnResume(params object[] args)
    {
        Time.timeScale = 1.0f;

        // A bool first argument is required, since the cast throws otherwise.
        if ((bool)args[0])
        {
        }
    }

    #region GameWin
    /// <summary>
    /// Also clears the bat prompt, marks the tutorial done and saves the result, whose returned
    /// score and stars go out with GameEnd.
    /// </summary>
    void GameWin(int stars)
    {
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.ReadyToHit, false);
        SaveTutorialShown();

        //Game Win        
        dC.AddWinsInSession();
        int newScore = dC.SetMatchSaveData(matchIndex, true, !lostWicket, bonusWon, stars);
        // GameEnd arguments: won, no wicket lost, bonus, match score, fours, sixes, new score,
        // stars.
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GameEnd, true, !lostWicket, bonusWon, currentMatchScore, total4s, total6s, newScore, stars);

        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.TrackPlayerProgression, GAProgressionStatus.Complete, "Challenge", (matchIndex + 1).ToString());
    }
    #endregion GameWin

    /// <summary>
    /// Both modes clear the bat prompt and save the tutorial flag; only the GameEnd payload and
    /// tracking differ.
    /// </summary>
    void GameLose()
    {
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.ReadyToHit, false);
        if (dC.GetActiveMatchType() == MATCH_TYPE.CHALLENGES)
        {
            ChallengeGameEnd();
        }
        else
        {
            EndlessGameEnd();
        }

        SaveTutorialShown();
    }

    #region GameEnd
    void ChallengeGameEnd()
    {
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GameEnd, false, false, false, currentMatchScore, total4s, total6s, 0, 0);
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.TrackPlayerProgression, GAProgressionStatus.Fail, "Challenge", (matchIndex + 1).ToString());
    }

    void EndlessGameEnd()
    {
        // Endless end reports the first flag true, unlike a challenge loss.
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GameEnd, true, false, false, currentMatchScore, total4s, total6s, 0, 0);        
    }
    #endregion GameEnd

    /// <summary>
    /// Runs on each READY while the tutorial is not done, but shows the screen only on the first
    /// two calls, 2.15 seconds later.
    /// </summary>
    void StartTutorial()
    {
        tutScreen++;

        if (tutorialScreen != null && tutScreen <= 2)
        {
            StartCoroutine(ShowTutorialScreen1());
            SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.ReadyToHit, false);
        }
    }

    IEnumerator ShowTutorialScreen1()
    {
        yield return new WaitForSeconds(2.15f);

        tutorialScreen.ShowTutorial1();
    }

    void ShowTutorialScreen2()
    {
        tutorialScreen.ShowTutorial2();        
    }

    void HitTriggered(params object[] args)
    {
        // Expects a float first argument; the last value stays in currentValue and is stored with
        // the next recorded ball.
        float timerValue = (float)args[0];
        currentValue = timerValue;
    }

    /// <summary>
    /// Called once per FEEDBACK; from the 31st record onward every call serialises the whole list
    /// to JSON.
    /// </summary>
    void RecordBallData(int score, bool wicket)
    {
        DataRecorderItem item = new DataRecorderItem
        {
            isOut = wicket,
            scoreScored = score,
            timerValue = currentValue
        };
        dataRecord.records.Add(item);

        if (dataRecord.records.Count > 30)
        {
            RecordComplete();
        }
    }

    void RecordComplete()
    {
        string data = JsonUtility.ToJson(dataRecord);
        Debug.Log(" Recording is complete");
    }
}
