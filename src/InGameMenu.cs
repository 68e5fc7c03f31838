/*
 * Drives the in-match HUD and its Animator from events raised by the match logic. Awake caches the
 * Animator and subscribes seven handlers, and OnDestroy removes the same seven. A GameStart event
 * loads the match and copies challenge targets. After a one-second delay it broadcasts READY
 * through the event manager, which comes back into MatchStateChange like any other state. Score
 * events update the HUD and play hit animations, revival events step the wicket panels, and a
 * GameEnd event picks the endless or challenge summary after a short coroutine delay, storing the
 * stars that later choose the bell animation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InGameMenu : MonoBehaviour
{
    [SerializeField]
    InGameActiveHUD activeGameHUD;
    [SerializeField]
    TextMeshProUGUI ballsBoard;
    [SerializeField]
    GameOverMenu gameOverHUD;
    [SerializeField]
    GameObject gameStartHUD;

    [SerializeField]
    Button reviveCancel;
    [SerializeField]
    Button reviveShowAd;

    [SerializeField]
    TextMeshProUGUI endlessScoreText;
    [SerializeField]
    GameObject endlessEndScreen;

    /// <summary>
    /// Set from the challenge in GameStartEvent; endless mode keeps these defaults.
    /// </summary>
    private int target_score = 0;
    /// <summary>
    /// Overwritten by each score event; until then it holds 0, which is what Awake's first
    /// UpdateMessage shows.
    /// </summary>
    private int balls_inhand;
    private int wickets;
    private int need4s = 0;
    private int need6s = 0;
    /// <summary>
    /// Read on FEEDBACK to pick a hit animation, and reset to 0 after both FEEDBACK and END.
    /// </summary>
    private int currentBallScore = 0;

    private Animator menuAnimator;
    /// <summary>
    /// Cleared by StartGame, set from the GameEnd event, and read after the delay in
    /// ShowGameOverSummary.
    /// </summary>
    private bool gameWon = false;
    /// <summary>
    /// Filled by GameStartEvent; SetMatchScore fetches it itself if a score event arrives first.
    /// </summary>
    private Match activeMatch;

    private int totalPseudoScore;
    /// <summary>
    /// Set from the GameEnd arguments and read by OnAnimationComplete.
    /// </summary>
    private int starsGained = 0;

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Removes exactly the seven handlers added in Awake, so the singleton event manager keeps no
    /// delegates pointing at this destroyed object.
    /// </summary>
    void OnDestroy()
    {
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.MatchStateChange, MatchStateChange);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.GameUIScoreChange, SetMatchScore);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.GameStart, GameStartEvent);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.GameEnd, GameEndEvent);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.GameUIShowRevive, ShowRevivalMenu);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.HitTouch, StopMeter);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.RewardUISuccess, ReviveUISuccess);
    }

    /// <summary>
    /// Subscribing in Awake, before any Start in the scene runs, lets this menu hear events raised
    /// from other objects' Start. The pre-game message shows the zero defaults until GameStart or
    /// INTROSTART refreshes it.
    /// </summary>
    void Awake()
    {
        menuAnimator = GetComponent<Animator>();

        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.MatchStateChange, MatchStateChange);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.GameUIScoreChange, SetMatchScore);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.GameStart, GameStartEvent);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.GameEnd, GameEndEvent);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.GameUIShowRevive, ShowRevivalMenu);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.HitTouch, StopMeter);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.RewardUISuccess, ReviveUISuccess);

        gameStartHUD.GetComponent<PreGameMenu>().UpdateMessage(target_score, balls_inhand, wickets, need4s, need6s);
        menuAnimator.SetTrigger(GameAnimations.TRIGGER_INTRO);
    }

    /// <summary>
    /// Broadcasts READY to every MatchStateChange listener, including this object, whose READY case
    /// calls activeGameHUD.Ready(); gameWon is cleared for the new attempt.
    /// </summary>
    public void StartGame()
    {
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, new object[] { PLAYSTATE.READY });
        menuAnimator.SetTrigger(GameAnimations.TRIGGER_IntroOut);
        gameWon = false;
    }

    /// <summary>
    /// args[0] must be a PLAYSTATE; states not listed here are ignored.
    /// </summary>
    private void MatchStateChange(params object[] args)
    {
        switch ((PLAYSTATE)args[0])
        {
            case PLAYSTATE.INTROSTART:
                // Refreshes the pre-game text with the targets copied in GameStartEvent.
                gameStartHUD.GetComponent<PreGameMenu>().UpdateMessage(target_score, balls_inhand, wickets, need4s, need6s);
                break;
            case PLAYSTATE.PLAY:
                //pitch meter animation , control.
                activeGameHUD.StartMeter();
                break;
            case PLAYSTATE.FEEDBACK:
                // Only runs of 1, 2, 3, 4 and 6 have a trigger; any other positive value, such as
                // 5, adds nothing to the ball list and plays no animation.
                if (currentBallScore > 0)
                {
                    switch(currentBallScore)
                    {
                        case 1:
                            menuAnimator.SetTrigger(GameAnimations.TRIGGER_Hit1);
                            activeGameHUD.AddScoreToBall(string.Empty+currentBallScore);
                            break;
                        case 2:
                            menuAnimator.SetTrigger(GameAnimations.TRIGGER_Hit2);
                            activeGameHUD.AddScoreToBall(string.Empty + currentBallScore);
                            break;
                        case 3:
                            menuAnimator.SetTrigger(GameAnimations.TRIGGER_Hit3);
                            activeGameHUD.AddScoreToBall(string.Empty + currentBallScore);
                            break;
                        case 4:
                            menuAnimator.SetTrigger(GameAnimations.TRIGGER_Hit4);
                            activeGameHUD.AddScoreToBall(string.Empty + currentBallScore);
                            break;
                        case 6:
                            menuAnimator.SetTrigger(GameAnimations.TRIGGER_Hit6);
                            activeGameHUD.AddScoreToBall(string.Empty + currentBallScore);
                            break;
                    }
                }
                // Reset so that the next FEEDBACK does not replay this ball's score.
                currentBallScore = 0;                
                break;
            case PLAYSTATE.END:
                // END marks the ball as a wicket on the HUD and clears the pending score, as
                // FEEDBACK does.
                activeGameHUD.AddScoreToBall("W"); //wickets lost
                menuAnimator.SetTrigger(GameAnimations.TRIGGER_Out);
                currentBallScore = 0;
                break;
            case PLAYSTATE.READY:
                activeGameHUD.Ready();
                break;
        }
    }

    /// <summary>
    /// Expects six arguments: [0] whether runs came off this ball, [1] the runs, [2] the running
    /// total, [3] balls left, [4] the pseudo score and [5] wickets; balls and wickets are also kept
    /// in the fields.
    /// </summary>
    private void SetMatchScore(params object[] args)
    {
        bool runscored = (bool)args[0];
        int score = (int)args[1];
        int total_score = (int)args[2];
        balls_inhand = (int)args[3];
        int pseudo_score = (int)args[4];
        wickets = (int)args[5];

        // A score event may arrive before GameStartEvent has set activeMatch, so in that case the
        // active match is fetched from DataController instead.
        if(activeMatch == null)
        {
            DebugUtils.LogWarning("Fall back code started, object init order is not same as editor. Unity object management sucks");
            activeMatch = SingleTon<DataController>.Instance.GetActiveMatch();
        }

        // The first value is the runs still needed: a target of 30 with a total of 12 shows 18.
        // Nothing clamps it, so a total of 35 passes -5.
        activeGameHUD.UpdateScore(activeMatch.target_score - total_score, balls_inhand, pseudo_score, wickets,activeMatch.starting_score,total_score);        

        // Runs of 5, or any value outside 1 to 4 and 6, are still added to the ball list but play
        // no hit animation.
        if(runscored)
        {
            activeGameHUD.AddScoreToBall(string.Empty+score);
            switch (score)
            {
                case 1:
                    menuAnimator.SetTrigger(GameAnimations.TRIGGER_Hit1);                    
                    break;
                case 2:
                    menuAnimator.SetTrigger(GameAnimations.TRIGGER_Hit2);                    
                    break;
                case 3:
                    menuAnimator.SetTrigger(GameAnimations.TRIGGER_Hit3);                    
                    break;
                case 4:
                    menuAnimator.SetTrigger(GameAnimations.TRIGGER_Hit4);                    
                    break;
                case 6:
                    menuAnimator.SetTrigger(GameAnimations.TRIGGER_Hit6);                    
                    break;
            }
        }
    }

    /// <summary>
    /// Re-enables both revive buttons, which ShowAdAndContinue may have turned off on an earlier
    /// revive, before the panel slides in.
    /// </summary>
    private void ShowRevivalMenu(params object[] args)
    {
        reviveShowAd.enabled = true;
        reviveCancel.enabled = true;
        menuAnimator.SetTrigger(GameAnimations.TRIGGER_WicketIn);
    }

    /// <summary>
    /// Closes the revive panel and broadcasts FEEDBACK, so the match moves on without a revive.
    /// </summary>
    public void ReviveCancel()
    {
        menuAnimator.SetTrigger(GameAnimations.TRIGGER_LastWicketOut);
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MatchStateChange, new object[] { PLAYSTATE.FEEDBACK });
    }        

    /// <summary>
    /// args[0] says whether wickets remain. A no-ball marker is added in either case, and only the
    /// exit animation differs.
    /// </summary>
    public void ReviveUISuccess(params object[] args)
    {
        bool moreWikcetsLeft = (bool)args[0];
        activeGameHUD.AddNoballToWicket();

        if(moreWikcetsLeft)
        {
        menuAnimator.SetTrigger(GameAnimations.TRIGGER_WicketOut);
        }        
        else
        {
            menuAnimator.SetTrigger(GameAnimations.TRIGGER_LastWicketOut);
        }
    }  

    /// <summary>
    /// Disables the ad button so it cannot be pressed again, then raises GameUIReviveSuccess with
    /// no arguments.
    /// </summary>
    public void ShowAdAndContinue()
    {
        //msg for ad
        reviveShowAd.enabled = false;
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GameUIReviveSuccess, new object[0]);
    }

    /// <summary>
    /// args[0] is the match index; the match record is stored in activeMatch for later score
    /// events.
    /// </summary>
    private void GameStartEvent(params object[] args)
    {
        int matchIndex = (int)args[0];
        activeMatch = SingleTon<DataController>.Instance.GetMatchData(matchIndex);
        if (SingleTon<DataController>.Instance.GetActiveMatchType() == MATCH_TYPE.CHALLENGES)
        {
            target_score = activeMatch.target_score;
            need4s = activeMatch.need_4;
            need6s = activeMatch.need_6;
        }
        // READY is sent only after MoveToReady's one-second wait.
        StartCoroutine(MoveToReady());
    }

    /// <summary>
    /// Reads the arguments [0] won, [1] wickets done, [2] ball-control result, [3] total score, [6]
    /// passed through to the game-over HUD and [7] stars gained.
    /// </summary>
    private void GameEndEvent(params object[] args)
    {
        gameWon = (bool)args[0];
        bool wicketsDone = (bool)args[1];
        bool controllBalls = (bool)args[2];
        starsGained = (int)args[7];
        int totalscore = (int)args[3];
        // Endless matches record the score with DataController and report an analytics completion
        // with the score as text; every other match type takes the challenge branch.
        if (SingleTon<DataController>.Instance.GetActiveMatchType() == MATCH_TYPE.ENDLESS)
        {
            menuAnimator.SetTrigger(GameAnimations.TRIGGER_PanelOut);
            StartCoroutine(ShowEndlessGameOverSummary(totalscore));
            SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.TrackPlayerProgression, new object[] { GameAnalyticsSDK.GAProgressionStatus.Complete,"Endless", string.Empty+totalscore.ToString() });
        }
        else
        {
            menuAnimator.SetTrigger(GameAnimations.TRIGGER_PanelOut);
            StartCoroutine(ShowGameOverSummary());
            // The game-over HUD is optional; without it only the panel animations play.
            if(gameOverHUD != null)
            gameOverHUD.SetGameOver(gameWon, wicketsDone, controllBalls, wickets, (int)args[6],starsGained,totalscore);
        }
    }

    /// <summary>
    /// The one-second wait lets PanelOut start first. gameWon, set before the coroutine started,
    /// then picks the win or loss panel.
    /// </summary>
    IEnumerator ShowGameOverSummary()
    {
        yield return new WaitForSeconds(1f);
        if (gameWon)
        {
            menuAnimator.SetTrigger(GameAnimations.TRIGGER_WinIn);
        }
        else
        {
            menuAnimator.SetTrigger(GameAnimations.TRIGGER_LoseIn);
        }
    }

    /// <summary>
    /// SetEndlessScore's return value is compared with this run's score. When it is not greater,
    /// the new-score animation plays; otherwise the normal one plays. For example, a result of 120
    /// against a score of 150 shows the new-score panel.
    /// </summary>
    IEnumerator ShowEndlessGameOverSummary(int score)
    {
        yield return new WaitForSeconds(0.5f);        
        int result = SingleTon<DataController>.Instance.SetEndlessScore(score);
        endlessScoreText.text = string.Empty + score;
        if (result <= score)
        {
            menuAnimator.SetTrigger(GameAnimations.TRIGGER_EndlessNewScore);
        }
        else
        {
            menuAnimator.SetTrigger(GameAnimations.TRIGGER_EndlessNormalScore);
        }
    }

    /// <summary>
    /// Picks the bell trigger from starsGained: 1 to 3 map to one, two or three bells, and 0 or any
    /// other value fires nothing.
    /// </summary>
    public void OnAnimationComplete()
    {
        switch (starsGained)
        {
            case 1:
                menuAnimator.SetTrigger("OneBell");
                break;
            case 2:
                menuAnimator.SetTrigger("TwoBells");
                break;
            case 3:
                menuAnimator.SetTrigger("ThreeBells");
                break;
        }
    }

    IEnumerator MoveToReady()
    {
        yield return new WaitForSeconds(1f);
        StartGame();
    }

    /// <summary>
    /// Handler for HitTouch; it stops the HUD meter that the PLAY state started.
    /// </summary>
    private void StopMeter(params object[] args)
    {
        activeGameHUD.StopMeter();
    }

    /// <summary>
    /// Needs a SaveScreenshot component on the same GameObject.
    /// </summary>
    public void ShareScreenshot()
    {
        GetComponent<SaveScreenshot>().shareScreenshot();
    }
}
