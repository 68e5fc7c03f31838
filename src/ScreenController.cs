/*
 * Runs the main menu: one Animator switches between screens and popups, and currentMenuScreen
 * records where the player is so Escape can back out one step. Start subscribes to challenge-open,
 * store-update and reward events, hides both popups and shows coins. It then picks the challenges
 * or main menu screen from a DataController flag. Buttons route through OnButtonClick by number,
 * which sets the screen before raising animator triggers or bools. Starting a challenge saves its
 * index to PlayerPrefs and DataController and then loads the game scene; endless mode loads the
 * same scene without an index.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenController : MonoBehaviour
{

    /// <summary>
    /// Taken from this GameObject in Start; every screen change goes through it.
    /// </summary>
    Animator animator;
    /// <summary>
    /// Read by Update on Escape and by MenuMainExit; each navigation method sets it together with
    /// its trigger.
    /// </summary>
    MENUSCREENS currentMenuScreen;
    [SerializeField]
    GameObject challengeInfoPopup;
    [SerializeField]
    TextMeshProUGUI bailsText;
    [SerializeField]
    TextMeshProUGUI storeCoinsText;
    [SerializeField]
    TextMeshProUGUI mainmenuCoinsText;
    [SerializeField]
    GameObject loadingScreen;
    [SerializeField]
    GameObject endlessInfoPopup;
    [SerializeField]
    GameObject lights;
    /// <summary>
    /// Set when a challenge popup opens and used by StartGame to choose the match.
    /// </summary>
    int currentSelectedChallenge;
    int currentPage;

    // Start is called before the first frame update
    void Start()
    {
        animator = transform.GetComponent<Animator>();
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.MenuChallengeOpen, ShowChallengeDetails);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.UIStoreValuesUpdate, UpdateCoins);
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.GiveReward, AdCompleted);

        // Falls back to finding the popup by name when the inspector field is empty; either way
        // the popup starts hidden.
        if (challengeInfoPopup == null)
        {
            challengeInfoPopup = GameObject.Find("ChallengePP");
        }
        challengeInfoPopup.SetActive(false);

        if (endlessInfoPopup == null)
            endlessInfoPopup = GameObject.Find("endless_mode_popup");
        endlessInfoPopup.SetActive(false);
        if (mainmenuCoinsText != null)
        {
            mainmenuCoinsText.text = SingleTon<DataController>.Instance.GetCoinsString();
        }
        else
        {
            DebugUtils.LogError("coins indicator not found in main menu. Assign object in inspector");
        }
        SingleTon<AudioController>.Instance.PlayMenuMusic();
        // The flag sends the player straight to challenges; MoveToChallenges(false) clears it so
        // it applies to this load only.
        bool moveToChallenges = SingleTon<DataController>.Instance.ShouldMoveToChallenges();
        if (moveToChallenges)
        {
            currentMenuScreen = MENUSCREENS.CHALLENGES;
            SingleTon<DataController>.Instance.SetActiveMatchType(MATCH_TYPE.CHALLENGES);
            animator.SetTrigger("ShowChallenges");
            SingleTon<DataController>.Instance.MoveToChallenges(false);
        }
        else
        {
            currentMenuScreen = MENUSCREENS.MAINMENU;
            animator.SetTrigger("ShowMainMenu");
        }
        // Refreshes the bails and store coin texts through the dispatcher; the lights stay off
        // until the dressing room opens.
        UpdateCoins(new object[] { });
        lights.SetActive(false);
    }

    /// <summary>
    /// Removes the three handlers added in Start.
    /// </summary>
    void OnDestroy()
    {
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.MenuChallengeOpen, ShowChallengeDetails);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.UIStoreValuesUpdate, UpdateCoins);
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.GiveReward, AdCompleted);
    }

    /// <summary>
    /// args[0] is the 0-based challenge index; it is kept so that StartGame can load that match.
    /// </summary>
    private void ShowChallengeDetails(params object[] args)
    {
        currentSelectedChallenge = (int)args[0];
        if (challengeInfoPopup == null)
        {
            challengeInfoPopup = GameObject.Find("ChallengePP");
        }
        animator.SetTrigger("ChallengeOpen");
        currentMenuScreen = MENUSCREENS.CHALLENGEPOPUP;
        challengeInfoPopup.GetComponent<PopupChallengeDetails>().ShowDetail(currentSelectedChallenge);
    }

    public void CloseChallengeDetails()
    {
        animator.SetTrigger("ChallengeClose");
        currentMenuScreen = MENUSCREENS.CHALLENGES;
    }

    public void StartGame()
    {
        //loading panel set active.
        if (loadingScreen != null)
        {
            loadingScreen.SetActive(true);
        }

        // Analytics receives the 1-based challenge number.
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.TrackPlayerProgression, new object[] { GameAnalyticsSDK.GAProgressionStatus.Start, "Challenge", (currentSelectedChallenge + 1).ToString() });
        SingleTon<AudioController>.Instance.StopAllSounds();
        // The index is written to PlayerPrefs and saved before the scene load, and is also set in
        // DataController.
        PlayerPrefs.SetInt(Const.ACTIVE_MATCH_INDEX, currentSelectedChallenge);
        PlayerPrefs.Save();
        SingleTon<DataController>.Instance.SetActiveMatchIndex(currentSelectedChallenge);
        SceneManager.LoadScene(Const.GAMESCENE);
    }


    public void ShowEndlessPopup()
    {
        if (endlessInfoPopup == null)
            endlessInfoPopup = GameObject.Find("endless_mode_popup");
        animator.SetTrigger("EndlessEnter");
    }


    /// <summary>
    /// Unlike StartGame, this stores no match index, and the progression event carries no number.
    /// </summary>
    public void StartEndlessMode()
    {
        if (loadingScreen != null)
        {
            loadingScreen.SetActive(true);
        }
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.TrackPlayerProgression, new object[] { GameAnalyticsSDK.GAProgressionStatus.Start, "Endless"});
        SingleTon<AudioController>.Instance.StopAllSounds();
        SceneManager.LoadScene(Const.GAMESCENE);
    }

    /// <summary>
    /// Hides the challenge popup directly, so the popup must have been assigned or found in Start.
    /// </summary>
    public void StartMenu()
    {
        currentMenuScreen = MENUSCREENS.MAINMENU;
        challengeInfoPopup.SetActive(false);
        animator.SetTrigger("StartMainMenuFromGame");
    }

    /// <summary>
    /// Event args are ignored. The refresh is queued on UnityMainThreadDispatcher so the text
    /// changes run on the main thread even when the event is raised from another thread.
    /// </summary>
    private void UpdateCoins(params object[] args)
    {
        UnityMainThreadDispatcher.Instance().Enqueue(UpdateUICoins());
    }

    /// <summary>
    /// Runs every text update before its single yield. The bails text shows collected bails over
    /// three per match, for example "7/30" with 10 matches.
    /// </summary>
    IEnumerator UpdateUICoins()
    {
        if (bailsText != null)
        {
            bailsText.text = SingleTon<DataController>.Instance.GetBailsString() + "/" + SingleTon<DataController>.Instance.GetTotalMatches() *  3 ;//totalMatches * 3 (max stars)
        }
        else
        {
            DebugUtils.LogError("bails indicator not found in challenge menu. Assign object in inspector");
        }

        if (storeCoinsText != null)
        {
            storeCoinsText.text = SingleTon<DataController>.Instance.GetCoinsString();
            // The main-menu coin text is updated only inside this branch.
            if (mainmenuCoinsText != null)
                mainmenuCoinsText.text = SingleTon<DataController>.Instance.GetCoinsString();
        }
        else
        {
            DebugUtils.LogError("coins indicator not found in store menu. Assign object in inspector");
        }
        yield return null;
    }

    /// <summary>
    /// Uses the screen that OnButtonClick chose before ExitMainMenu to raise the matching Load bool
    /// and refresh coins; other screens set nothing.
    /// </summary>
    private void MenuMainExit()
    {
        switch (currentMenuScreen)
        {
            case MENUSCREENS.CHALLENGES:
                animator.SetBool("LoadChallenges", true);
                UpdateCoins(new object[] { });
                break;
            case MENUSCREENS.DRESSINGROOM:
                animator.SetBool("LoadDressingRoom", true);
                UpdateCoins(new object[] { });
                break;
        }
    }

    /// <summary>
    /// Clears the bool so the challenges load is not requested again.
    /// </summary>
    private void MenuChallengesEnter()
    {
        animator.SetBool("LoadChallenges", false);
    }

    /// <summary>
    /// Clears the bool set by the back buttons once the main menu is entered.
    /// </summary>
    private void EnterMainMenu()
    {
        animator.SetBool("LoadMainMenu", false);
    }

    private void ExitMainMenu()
    {
        animator.SetTrigger("MainMenuExitStart");
    }

    private void ChallengeMenuExit()
    {
        animator.SetTrigger("MainMenuExitStart");
    }

    /// <summary>
    /// Button ids: 0 challenges, 1 dressing room, 2 endless popup, 3 and 4 open and close settings,
    /// and 5 to 7 go back from challenges, the dressing room and the endless popup. Other ids do
    /// nothing, and Update's Escape handler reuses 4 to 7.
    /// </summary>
    public void OnButtonClick(int id)
    {
        switch (id)
        {
            // Challenges and endless set the active match type here, before any match starts.
            case 0:
                SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.TrackDesignEvent, new object[] { "ChallengeScreenSelected", 1f });
                SingleTon<DataController>.Instance.SetActiveMatchType(MATCH_TYPE.CHALLENGES);
                currentMenuScreen = MENUSCREENS.CHALLENGES;
                ExitMainMenu();
                break;            
            case 1:
                // The lights go on with the dressing room and go off one second after leaving it,
                // through DisableLight.
                lights.SetActive(true);
                SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.TrackDesignEvent, new object[] { "DressingRoomSelected", 1f });
                currentMenuScreen = MENUSCREENS.DRESSINGROOM;
                ExitMainMenu();
                break;
            case 2:
                 SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.TrackDesignEvent, new object[] { "EndlessModeSelected", 1f });
                SingleTon<DataController>.Instance.SetActiveMatchType(MATCH_TYPE.ENDLESS);
                currentMenuScreen = MENUSCREENS.ENDLESSPOPUP;
                ShowEndlessPopup();
                break;
            case 3:
                currentMenuScreen = MENUSCREENS.SETTINGS;
                animator.SetTrigger("SettingsOpen");
                break;
            case 4:
                currentMenuScreen = MENUSCREENS.MAINMENU;
                animator.SetTrigger("SettingsClose");
                break;
            case 5:
                // LoadMainMenu is set and LoadChallenges cleared before the exit trigger, so the
                // exit leads back to the main menu.
                animator.SetBool("LoadMainMenu", true);
                animator.SetBool("LoadChallenges", false);
                currentMenuScreen = MENUSCREENS.MAINMENU;
                animator.SetTrigger("ChallengeExitStart");
                break;
            case 6:
                StartCoroutine(DisableLight());
                animator.SetBool("LoadMainMenu", true);
                animator.SetBool("LoadDressingRoom", false);
                currentMenuScreen = MENUSCREENS.MAINMENU;
                animator.SetTrigger("DressingRoomExitStart");
                break;
            case 7:
                currentMenuScreen = MENUSCREENS.MAINMENU;
                animator.SetTrigger("EndlessExit");
                break;
        }
    }

    IEnumerator DisableLight()
    {
        yield return new WaitForSeconds(1);
        lights.SetActive(false);
    }

    public void EndorseAd()
    {
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.ShowVideoAd, new object[0]);
    }

    /// <summary>
    /// args[0] says whether the video was watched; only then are 5 coins added and tracked. The
    /// UIStoreValuesUpdate event it raises comes back to UpdateCoins here and refreshes the texts.
    /// </summary>
    private void AdCompleted(params object[] args)
    {
        bool isVideoWatched = (bool)args[0];
        if (isVideoWatched)
        {
            SingleTon<DataController>.Instance.AddCoins(5);
            SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.TrackSourceEvent, new object[] { "coins", 5f, "Ad watched", string.Empty });
            SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.UIStoreValuesUpdate, new object[0]);
        }

    }


    /// <summary>
    /// Credits open from settings, so closing them returns currentMenuScreen to SETTINGS.
    /// </summary>
    public void ShowCredits()
    {
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.TrackDesignEvent, new object[] { "CreditsScreenShow", 1f });
        animator.SetTrigger("CreditsOpen");
        currentMenuScreen = MENUSCREENS.CREDITS;
    }

    public void CloseCredits()
    {
        animator.SetTrigger("CreditsClose");
        currentMenuScreen = MENUSCREENS.SETTINGS;
    }

    public void ShowLeaderBoard()
    {
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.TrackDesignEvent, new object[] { "LeaderboardShowFromMenu", 1f });
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.ShowLeaderboard, new object[0]);
    }

    // Update is called once per frame
    void Update()
    {
        // Escape backs out one level from the screen in currentMenuScreen; on the main menu it
        // asks DataController for the quit popup, and other screens ignore it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (currentMenuScreen)
            {
                case MENUSCREENS.CHALLENGEPOPUP:
                    CloseChallengeDetails();
                    break;
                case MENUSCREENS.CHALLENGES:
                    OnButtonClick(5);
                    break;
                case MENUSCREENS.CREDITS:
                    CloseCredits();
                    break;
                case MENUSCREENS.SETTINGS:
                    OnButtonClick(4);
                    break;
                case MENUSCREENS.ENDLESSPOPUP:
                    OnButtonClick(7);
                    break;
                case MENUSCREENS.DRESSINGROOM:
                    OnButtonClick(6);
                    break;
                case MENUSCREENS.MAINMENU:
                    SingleTon<DataController>.Instance.ShowQuitPopup();
                    break;

            }
        }
    }

    /// <summary>
    /// Broadcasts ChallengesLoaded with no arguments.
    /// </summary>
    public void ChallengesLoaded()
    {
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.ChallengesLoaded, new object[0]);
    }
}
