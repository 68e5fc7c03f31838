/*
 * Drives one numbered entry in the challenge list. Awake caches the child elements by name and
 * hides all three bells. SetIndex, called afterwards with the entry's position, fills in the
 * number and then either greys the entry out with a bell requirement or shows one bell per earned
 * star. Clicking an unlocked entry raises MenuChallengeOpen carrying that position, and the entry
 * listens for ChallengesLoaded from Awake until it is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class ChallengeMenuItem : MonoBehaviour
{
    private Button button;
    private TextMeshProUGUI indicatorText;
    private int index;

    private Transform bailParent;
    private Transform bail1;
    private Transform bail2;
    private Transform bail3;
    private bool animateUnlock = false;
    private bool animating = false;
    private RectTransform rectTransform;
    private Color lockedTextColor = new Color(0.8f, 0.8f, 0.8f, 1.0f);
    private Color unlockedTextColor = new Color(1.0f, 0.95686274509804f, 0.83921568627451f, 1.0f);
    float currentRotation = -90.0f;

    public void SetIndex(int i)
    {
        index = i;
        // Shows the position counting from one, so index 0 displays 1.
        indicatorText.text = string.Empty + (index + 1);
        
        ChallengeItemSaveData data = SingleTon<DataController>.Instance.GetCompletedMatch(i);
        // With no saved record the entry keeps the defaults from Awake: no bells and a clickable
        // button.
        if(data==null)
        {
            DebugUtils.LogError("No match data found for index : " + index);
            return;
        }

        if (!SingleTon<DataController>.Instance.ChallengeUnlocked(index))
        {
            //locked challenges
            transform.GetComponentInChildren<TextMeshProUGUI>().color = lockedTextColor;
            // Disabling the Button component stops clicks on a locked entry, so it never raises
            // MenuChallengeOpen.
            button.enabled = false;
            transform.GetComponent<Image>().color = new Color(0.30980392156863f, 0.30980392156863f, 0.30980392156863f, 1.0f);
            transform.Find("Bg2").GetComponent<Image>().color = new Color(0.41176470588235f, 0.41176470588235f, 0.41176470588235f, 1.0f);
            transform.Find("Bg3").GetComponent<Image>().color = new Color(0.50196078431373f, 0.50196078431373f, 0.50196078431373f, 1.0f);
            bailParent.gameObject.SetActive(false);
            Transform trans = transform.Find("BellRequired");
            trans.gameObject.SetActive(true);
            TextMeshProUGUI bells = trans.GetComponentInChildren<TextMeshProUGUI>();
            // Shows how many items the locked challenge needs, taken from its match data.
            bells.text = string.Empty + SingleTon<DataController>.Instance.GetMatchData(index).need_item;

        }
        else
        {
            animateUnlock = SingleTon<DataController>.Instance.GetCurrentUnlockedRow(index);
            // One bell per star: stars 2 shows Bells1 and Bells2 and hides Bells3.
            bail1.gameObject.SetActive((data.stars > 0));
            bail2.gameObject.SetActive((data.stars > 1));
            bail3.gameObject.SetActive((data.stars > 2));
        }
    }

    void Awake()
    {
        button = transform.GetComponent<Button>();
        button.onClick.AddListener(()=> 
        {
            OnButtonClick();
        });

        Transform itemTransform = transform.Find("ChallengeNoTxt");
        indicatorText = itemTransform.GetComponent<TextMeshProUGUI>();
        // Transform.Find looks up children by exact name, so renaming Bells, its three children or
        // ChallengeNoTxt in the prefab makes these references null.
        bailParent = transform.Find("Bells");
        bail1 = bailParent.Find("Bells1");
        bail2 = bailParent.Find("Bells2");
        bail3 = bailParent.Find("Bells3");
        bail1.gameObject.SetActive(false);
        bail2.gameObject.SetActive(false);
        bail3.gameObject.SetActive(false);
        rectTransform = GetComponent<RectTransform>();
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.ChallengesLoaded, AnimateItem);
    }

    void OnDestroy()
    {
        // Removes the handler added in Awake so the event manager stops calling into a destroyed
        // item.
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.ChallengesLoaded, AnimateItem);
    }

    void AnimateItem(params object[] args)
    {
        
    }

    IEnumerator UnlockAnimate()
    {
        // When run as a coroutine, this sets animating only after a 0.3 second delay.
        yield return new WaitForSeconds(0.3f);
        animating = true;
    }

    void OnButtonClick()
    {
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MenuChallengeOpen, index);
    }
}
