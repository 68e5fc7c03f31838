/*
 * Shows two tutorial overlays at most once each, pausing the game while one is up. Each Show
 * method raises ReadyToHit with true, activates its screen and then raises GamePause. The close
 * methods hide the screen and raise GameResume.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialScreen : MonoBehaviour
{
    [SerializeField]
    GameObject tutorialScreen1;

    [SerializeField]
    GameObject tutorialScreen2;

    private bool tutorial1Shown = false;
    private bool tutorial2Shown = false;

    // Use this for initialization
    void Start()
    {
        // Both screens start hidden only when both are assigned.
        if (tutorialScreen1 != null && tutorialScreen2 != null)
        {
            tutorialScreen1.SetActive(false);
            tutorialScreen2.SetActive(false);
        }
    }

    public void ShowTutorial1()
    {
        // Repeated calls step through the sequence. The first call shows screen 1 and the second
        // shows screen 2; later calls do nothing once tutorial2Shown is set.
        if (tutorial1Shown)
        {
            ShowTutorial2();
            return;
        }
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.ReadyToHit, new object[] { true });
        tutorialScreen1.SetActive(true);
        tutorialScreen2.SetActive(false);
        tutorial1Shown = true;
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GamePause);
    }
    public void CloseTutorialScreen1()
    {

        tutorialScreen1.SetActive(false);
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GameResume, new object[] { true });
    }
    public void ShowTutorial2()
    {
        if (tutorial2Shown)
        {
            return;
        }
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.ReadyToHit, new object[] { true });
        tutorialScreen1.SetActive(false);
        tutorialScreen2.SetActive(true);
        tutorial2Shown = true;
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GamePause);
    }

    public void CloseTutorial()
    {
        tutorialScreen1.SetActive(false);
        // Screen 2 stays active but turns fully transparent and stops taking clicks, until
        // CloseTip2 deactivates it three seconds later.
        tutorialScreen2.GetComponent<UnityEngine.UI.Button>().enabled = false;
        tutorialScreen2.GetComponent<UnityEngine.UI.Image>().color=new Color(0,0,0,0);
        SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GameResume, new object[] { true });
        StartCoroutine(CloseTip2());
    }
    IEnumerator CloseTip2()
    {

        yield return new WaitForSeconds(3);
        tutorialScreen2.SetActive(false);
    }
}
