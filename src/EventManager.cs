/*
 * Routes game events by enum key to multicast delegates held in a dictionary: listeners register a
 * GameEventDelegate per eGameEvents value, and TriggerEvent calls every listener currently
 * combined under that key with one shared argument array. Arguments travel untyped, so the sender
 * and each listener must agree on their order and types. The registry belongs to this singleton
 * instance and is emptied when it is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using GameAnalyticsSDK;

/// <summary>
/// Global event manager class : use event manager to get reference to other game objects or send events to them. 
/// Please register the events in the event manager using the below lines.
/// EventManager.Instance.RegisterEvent (EventManager.eGameEvents.GameInitialized, new EventManager.GameEventDelegate (Function_Name));
/// See other scripts for more details 
/// </summary>
public class EventManager : SingleTon<EventManager>
{
    /// <summary>
    /// Values are pinned explicitly in loose numeric groups, so inserting a member never shifts
    /// existing ones; None is 0, and the groups are not strictly ordered (LevelLoaded at 3001 sits
    /// among the 1000s).
    /// </summary>
    public enum eGameEvents
    {
        None,

        //GAME EVENTS
        GameInitialized = 1000,
        GameStarted = 1001,

        //GAME LEVEL
        LevelCompleted = 1004,
        GameCompleted = 1005,
        GameRestart = 1006,
        PreGameIntro = 1007,
        PreGameIntroEnded = 1008,
        PostGameIntro = 1009,
        PostGameIntroEnded = 1010,
        LevelLoaded = 3001,
        LevelUnLoaded = 3002,
        LoadingComplete = 3003,

        //GAME APPLICATIONS -2000
        GameLostFocus = 2001,
        GameGainedFocus = 2002,
        GameApplicationPause = 2010,
        GameApplicationUnPause = 2011,
        GameApplicationQuitting = 2003,

        GameUnPaused = 2012,
        GamePaused = 2013,

        EnemyKilledOrRecycle = 2014,
        BossWeaponDamaged = 2015,
        PlayerDamage = 2016,
        PlayerDied = 2017,
        HostageRescued = 2018,
        CollectCoin = 2019,
        AddPoints = 2020,
        Idle = 2021,
        Run = 2022,
        ObstacleHit = 2023,
        InputTap = 2024,
        InputSwipeUp = 2025,
        InputSwipeDown = 2026,
        InputSwipeRight = 2027,
        InputSwipeLeft = 2028,
        InputTapHold = 2029,
        InputTapHoldRelease = 2030,
        InputTapHoldStart = 2031,
        PlayerCollided = 2032,
        GameStatePlay = 2033,
        GameStateFeedback = 2034,
        GameStateAfterplay = 2035,
        GameScorePitchBounce = 2036,
        GameScoreGroundBounce = 2037,
        GameScoreScoreColliderCollision = 2038,
        GameScoreGoneBehind = 2039,
        GameScoreBold = 2040,
        GameUIScoreChange = 2041,
        GameUIShowRevive = 2042,
        GameUIReviveSuccess = 2043,
        RewardUISuccess = 2044,

        MatchStateChange = 2045,
        GameStart = 2046,
        GamePause = 2047,
        GameResume = 2048,
        GameEnd = 2049,

        TrackInApp = 2050,
        TrackSourceEvent = 2051,
        TrackSinkeEvent = 2052,
        TrackPlayerProgression = 2053,
        TrackDesignEvent = 2054,

        MenuAnimationStart = 2055,
        MenuAnimationEnd = 2056,
        MenuChallengeOpen = 2057,
        MenuChallengesLoaded = 2058,

        UIStoreValuesUpdate = 2059,

        //SOCIAL - 4000
        ShowAchievements = 4000,
        UnlockAchievement = 4001,
        ShowLeaderboard = 4002,
        SubmitToLeaderboard = 4003,

        //Advertisements - 4004
        ShowInterstitialAd = 4004,
        ShowVideoAd = 4005,
        OnVideoAdClosed = 4006,
        GiveReward = 4007,
        onRewardAdLoaded = 4008,

        MakeInApp = 4009,
        InAppStatus = 4010,

        SimulationBatHit = 4011,
        ShotHit = 4012,
        HitTouch = 4013,
        ReadyToHit = 4014,
        ChallengesLoaded = 4015
    };

    /// <summary>
    /// Handlers cast arguments by position, for example MatchStateChange reads args[0] as a
    /// PLAYSTATE, so a sender passing a different type or order makes the unboxing cast throw
    /// inside the handler.
    /// </summary>
    public delegate void GameEventDelegate(params object[] args);

    /// <summary>
    /// Holds the event name only for the log message when a key has no listeners left.
    /// </summary>
    private string strEventKey;

    /// <summary>
    /// One combined delegate per key; a key stays in the dictionary after its last listener is
    /// removed, with a null value.
    /// </summary>
    Dictionary<eGameEvents, GameEventDelegate> m_dicEventRegistry = new Dictionary<eGameEvents, GameEventDelegate>();
    GameEventDelegate d;

    public EventManager()
    {
    }

    private void Awake()
    {
    }

    public void OnInstanceCreated()
    {
    }

    /// <summary>
    /// Removing before combining keeps a listener from being held twice: registering the same
    /// method on the same target again leaves one copy, moved to the end of the call order.
    /// Delegates built from the same method group compare equal, so a fresh method-group conversion
    /// still matches.
    /// </summary>
    public void RegisterEvent(eGameEvents a_eEvent, GameEventDelegate a_delListener)
    {
        if (!m_dicEventRegistry.ContainsKey(a_eEvent))
        {
            m_dicEventRegistry.Add(a_eEvent, a_delListener);
        }
        else
        {
            m_dicEventRegistry[a_eEvent] = (GameEventDelegate)System.Delegate.Remove(m_dicEventRegistry[a_eEvent], a_delListener);
            m_dicEventRegistry[a_eEvent] = (GameEventDelegate)System.Delegate.Combine(m_dicEventRegistry[a_eEvent], a_delListener);
        }
    }

    /// <summary>
    /// Unknown keys are ignored; removing the last listener leaves null under the key, which
    /// TriggerEvent then reports in the log.
    /// </summary>
    public void DeRegisterEvent(eGameEvents a_eEvent, GameEventDelegate a_delListener)
    {
        if (!m_dicEventRegistry.ContainsKey(a_eEvent))
        {
            return;
        }
        m_dicEventRegistry[a_eEvent] = (GameEventDelegate)System.Delegate.Remove(m_dicEventRegistry[a_eEvent], a_delListener);
    }

    /// <summary>
    /// A key never registered is skipped silently; otherwise listeners run in combination order,
    /// and an exception thrown by one stops the rest from running.
    /// </summary>
    public void TriggerEvent(eGameEvents a_eEvent, params object[] args)
    {        
        strEventKey = a_eEvent.ToString();
        if (m_dicEventRegistry.TryGetValue(a_eEvent, out d))
        {
            if (d != null)
            {
                d(args);
            }
            else
            {
                DebugUtils.Log("=================================Could not trigger event: " + strEventKey);
            }
        }
        // The field is only a scratch holder for TryGetValue and is cleared after each trigger.
        d = null;
    }

    /// <summary>
    /// Any listeners still registered are dropped along with the registry.
    /// </summary>
    void OnDestroy()
    {
        base.OnDestroy();
        m_dicEventRegistry.Clear();
    }
}
