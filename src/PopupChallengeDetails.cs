/*
 * Fills the challenge details popup for one match index. It uses DataController's match data and
 * saved progress to show the target, rules message, 1-based number, reward text and star bails.
 */
using UnityEngine;
using TMPro;

public class PopupChallengeDetails : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI indexText;
    [SerializeField]
    TextMeshProUGUI targetText;
    [SerializeField]
    TextMeshProUGUI messageText;
    [SerializeField]
    TextMeshProUGUI rewardCoins;

    [SerializeField]
    GameObject[] bails; //length 3.

    /// <summary>
    /// value is the 0-based match index; the shown number adds 1, so index 0 appears as 1.
    /// </summary>
    public void ShowDetail(int value)
    {
        Match match_data  = SingleTon<DataController>.Instance.GetMatchData(value);
        ChallengeItemSaveData progressData = SingleTon<DataController>.Instance.GetCompletedMatch(value);
        string tempMsg = string.Empty;
        // More than one wicket uses the extended message with balls and wickets; otherwise only
        // the ball count is formatted.
        if (match_data.total_wickets > 1)
            tempMsg = string.Format(Const.challengeDetailMessageExtended, match_data.total_balls,match_data.total_wickets);
        else
            tempMsg = string.Format(Const.challengeDetailMessage, match_data.total_balls);
        targetText.text = string.Empty + (match_data.target_score);
        messageText.text = tempMsg;
        indexText.text = string.Empty + (value + 1);
        rewardCoins.text = SingleTon<DataController>.Instance.GetRewardValueForMatch(value);
        // One bail lit per star, the rest turned off.
        for(int i =0; i < bails.Length;i++)
        {
            // With 2 stars, bails 0 and 1 are active and bail 2 is hidden.
            bails[i].SetActive(i < progressData.stars);
        }
    }

}
