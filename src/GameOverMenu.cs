/*
 * Fills in and handles the end-of-match screen. SetGameOver routes to the win or lose path, and
 * the button methods leave the match by restarting, returning to the menu or challenge list, or
 * starting the next match. Each of these paths except NextMatch first adds to the session's match
 * count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class GameOverMenu : MonoBehaviour 
{
	[SerializeField]
	GameObject gameWinScreen;
	[SerializeField]
	GameObject gameLoseScreen;
    [SerializeField]
    GameObject[] bells;

    [SerializeField]
    TextMeshProUGUI gameWinMessage;
    [SerializeField]
    TextMeshProUGUI gameLoseMessage;
    [SerializeField]
    TextMeshProUGUI gameWinCoins;

    string winMessage = "INDIA WON BY {0} WICKETS";
    string loseMessage = "INDIA LOST THE MATCH";
    string endlessNewScore = "YOU HAVE A NEW HIGHSCORE of\n{0}";
    string endlessEndScore = "You scored\n{0}\nHighscore\n{1}";

    public void SetGameOver(bool win, bool wicketBonus, bool scoreBonus, int w, int reward, int stars, int score)
	{
		if (win)
		{
            GameWin(wicketBonus, scoreBonus, w, reward, stars,  score);
		}
		else 
		{
            GameLose(w);	
		}
	}

    void GameWin(bool wicketBonus, bool scoreBonus, int w, int reward, int stars, int score)
    {
        SingleTon<AudioController>.Instance.PlayMenuMusic();

        // The win message and coin reward are written only when the active match type equals the
        // enum's default value; for other types these texts stay as set in the scene.
        if (SingleTon<DataController>.Instance.GetActiveMatchType() == default(MATCH_TYPE))
        {
            // For w = 4 the message reads INDIA WON BY 4 WICKETS.
            gameWinMessage.text = string.Format(winMessage, w);
            gameWinCoins.text = string.Empty + reward;
        }
    }

    void GameLose(int w)
    {
        gameLoseMessage.text = loseMessage;
    }


    public void GameRestart()
    {
        SingleTon<DataController>.Instance.AddMatchesThisSession();
        // The GameRestart event is raised in the same call, right after the scene load is
        // requested.
        SceneManager.LoadScene(Const.GAMESCENE);
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GameRestart);
    }

	public void GotoMenu()
	{
        SingleTon<DataController>.Instance.AddMatchesThisSession();
        // GotoMenu and GotoChallenges differ only in the flag passed to MoveToChallenges; sounds
        // are stopped before the menu scene loads.
        SingleTon<DataController>.Instance.MoveToChallenges(false);
        SingleTon<AudioController>.Instance.StopAllSounds();
        SceneManager.LoadScene(Const.MENUSCENE);
    }

    public void GotoChallenges()
    {
        SingleTon<DataController>.Instance.AddMatchesThisSession();
        SingleTon<DataController>.Instance.MoveToChallenges(true);
        SingleTon<AudioController>.Instance.StopAllSounds();
        SceneManager.LoadScene(Const.MENUSCENE);
    }

    /// <summary>
    /// Loads the next match if win
    /// </summary>
    public void NextMatch()
    {
        // Advances the stored match index by one and saves it immediately, before the game scene
        // loads again, so the new match reads the new value and starts its counts from zero.
        int index = PlayerPrefs.GetInt(Const.ACTIVE_MATCH_INDEX, 0);
        index = index + 1;
        PlayerPrefs.SetInt(Const.ACTIVE_MATCH_INDEX, index);
        PlayerPrefs.Save();
        // The DataController is given the same index that was just stored.
        SingleTon<DataController>.Instance.SetActiveMatchIndex(index);
        SceneManager.LoadScene(Const.GAMESCENE);
    }

    public void ShowLeaderBoard()
    {
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.ShowLeaderboard);
    }
}
