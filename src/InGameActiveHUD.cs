/*
 * Updates the in-match scoreboard, the last-six-balls row and a shot meter. UpdateScore rewrites
 * the score, target and overs texts from the counts it is given. AddScoreToBall and
 * AddNoballToWicket manage six ball slots. StartMeter starts a slider that FixedUpdate drains,
 * colouring its background by band, until StopMeter is called or the bottom is reached.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
/// <summary>
/// Script is for updating the Active Game score board UI
/// </summary>
public class InGameActiveHUD : MonoBehaviour
{
    /// <summary>
    /// remaining score text
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI remainingScoreText;

    /// <summary>
    /// remaining balls text
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI ballsRemainingText;

    [SerializeField]
    private TextMeshProUGUI mainScore;

    [SerializeField]
    private TextMeshProUGUI overs;

    [SerializeField]
    private TextMeshProUGUI playerScore;

    [SerializeField]
    private TextMeshProUGUI[] ballScores = new TextMeshProUGUI[6];

    [SerializeField]
    private Slider ballIndicator;

    [SerializeField]
    private GameObject[] toRemoveInEndlessMode;

    /// <summary>
    /// Next ball slot to fill, from 0 to 6; 6 means the row is full.
    /// </summary>
    private int ballCounter = 0; 

    [SerializeField]
    private Image backgroundSlider;

    [SerializeField]
    private Text valueIndicator;

    private bool toShoot;

    private bool start;

    float incrementalValue = 0.015f;

    float maxRedLimit = 0.325f;
    float maxYellowLimit = 0.295f;
    float maxGreenLimit = 0.16f;
    float lowYellowLimit = 0.04f;

    float previousShootValue = 0.4f;

    void Start()
    {
        // In endless mode the listed objects are hidden for the whole match.
        if (SingleTon<DataController>.Instance.GetActiveMatchType() == MATCH_TYPE.ENDLESS)
        {
            for (int i = 0; i < toRemoveInEndlessMode.Length; i++)
            {
                toRemoveInEndlessMode[i].SetActive(false);
            }
        }
    }

    public void Ready()
    {
        toShoot = true;
    }

    /// <summary>
    /// Update the current UI score values
    /// </summary>
    public void UpdateScore(int needed_score, int balls, int playedBalls,int wickets, int pseudoScore, int currentScore)
    {
        // Negative counts are shown as 0.
        if (needed_score < 0)
        {
            needed_score = 0;
        }

        if (balls < 0)
        {
            balls = 0;
        }

        remainingScoreText.text = string.Empty+needed_score;
        ballsRemainingText.text = string.Empty+balls;

        // Counts balls against a fixed 50 overs of 300 balls: balls 287 gives played 13 and the
        // text 2.1 (50).
        int played = 300 - balls;

        overs.text = string.Empty + (Mathf.FloorToInt(played / 6)) + "." + (played % 6) + " (50)";

        // With wickets 3 the text reads total - 7; with 0 only the total is shown. The total adds
        // pseudoScore to currentScore, so 150 and 24 show 174.
        if(wickets > 0)
        {
            mainScore.text = string.Empty + (pseudoScore + currentScore) + " - " + (10 - wickets);
        }
        else
        {
            mainScore.text = string.Empty + (pseudoScore + currentScore);
        }
        playerScore.text =  "YOU " + currentScore + "* (" + playedBalls + ")";
    }

    public void AddScoreToBall(string value)
    {
        // Slots fill left to right; the seventh call clears all six to a space and starts again at
        // slot 0.
        if (ballCounter < 6)
        {
            ballScores[ballCounter].text = value;
            ballCounter++;
        }
        else
        {
            ballCounter = 0;
            for (int i = 0; i < ballScores.Length; i++)
            {
                ballScores[i].text = " ";
            }
            ballScores[ballCounter].text = value;
            ballCounter++;
           
        }
    }

    public void AddNoballToWicket()
    {
        // Steps back one slot and blanks it, so the next AddScoreToBall rewrites that slot.
        ballCounter--;
        if (ballCounter < 6)
        {
            ballScores[ballCounter].text = string.Empty;
        }
        else
        {
            ballCounter = 0;
            for (int i = 0; i < ballScores.Length; i++)
            {
                ballScores[i].text = " ";
            }
            ballScores[ballCounter].text = string.Empty;
        }
    }

    void FixedUpdate()
    {
        if (start)
        {
            // Drops by 0.015 each fixed step from 1.0 and stops once below 0.015; the value falls
            // below the red threshold of 0.325 after about 45 steps.
            ballIndicator.value -= incrementalValue;
            if (ballIndicator.value < incrementalValue)
            {
                start = false; 
            }
            float value = ballIndicator.value;
            // Bands are red above 0.325, yellow from 0.295 to 0.325, green from 0.16 to 0.295,
            // yellow from 0.04 to 0.16 and red below 0.04. A value exactly equal to a limit
            // matches no branch and keeps the previous colour.
            if (value > maxRedLimit)
            {
                backgroundSlider.color = Color.red;
            }
            else if (value > maxYellowLimit && value < maxRedLimit)
            {
                backgroundSlider.color = Color.yellow;
            }
            else if (value > maxGreenLimit && value < maxYellowLimit)
            {
                backgroundSlider.color = Color.green;
            }
            else if (value > lowYellowLimit && value < maxGreenLimit)
            {
                backgroundSlider.color = Color.yellow;
            }
            else if (value < lowYellowLimit)
            {
                backgroundSlider.color = Color.red;
            }
        }
    }

    public void StartMeter()
    {
        // Refills the meter to 1.0 before draining starts.
        ballIndicator.value = 1.0f;
        start = true;
    }

    public void StopMeter()
    {
        start = false;
    }
}
