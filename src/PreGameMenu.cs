using UnityEngine;
using TMPro;

public class PreGameMenu : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI target1;
    [SerializeField]
    TextMeshProUGUI target2;
    [SerializeField]
    TextMeshProUGUI target3;

    [SerializeField]
    TextMeshProUGUI message;

    /// <summary>
    /// wk is accepted but not shown. The message passes br, the balls, into challengeDetailMessage.
    /// </summary>
    public void UpdateMessage(int ts, int br, int wk, int r4s, int r6s)
    {
        message.text = string.Format(Const.challengeDetailMessage, br);
        target1.text = "Chase target of " + ts + " runs";
        target2.text = "Hit " + r4s + " boundries and " + r6s + " sixes";
    }
}
