/*
 * Builds the challenge grid at start. It creates one strip prefab per five matches under this
 * object and fills each strip with challenge items that receive consecutive match indices from 0.
 */
using UnityEngine;

public class MenuChallengesContainer : MonoBehaviour
{
    [SerializeField]
    GameObject horizontalStrip;
    [SerializeField]
    GameObject challengeItem;

    // Start is called before the first frame update
    void Start()
    {
        int totalMatches = SingleTon<DataController>.Instance.GetTotalMatches();
        // 12 matches give ceil(2.4) = 3 strips; 0 matches give none.
        int stripCount = (int)Mathf.Ceil(totalMatches / 5f);
        int index = 0;
        for (int i =0; i < stripCount;i++)
        {
            GameObject strip = GameObject.Instantiate(horizontalStrip, this.transform);
            strip.transform.localScale = Vector3.one;
            for (int j = 0; j < 5;j++)
            {
                // Once every index is placed, the return ends both loops, so the last strip may
                // hold fewer than five items.
                if (index < totalMatches)
                {
                    GameObject challenge = GameObject.Instantiate(challengeItem, strip.transform);
                    challenge.transform.localScale = Vector3.one;
                    challenge.GetComponent<ChallengeMenuItem>().SetIndex(index);
                    index++;
                }
                else
                    return;
            }
        }
    }
}
