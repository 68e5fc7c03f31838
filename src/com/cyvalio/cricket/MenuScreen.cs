/*
 * Handles menu buttons by number. CHALLENGES asks for an interstitial ad, PLAY stores match index
 * 2 and loads the game scene, and the other values do nothing.
 */
namespace com.cyvalio.cricket
{
    using UnityEngine;
    using UnityEngine.SceneManagement;


    public class MenuScreen : MonoBehaviour
    {

        /// <summary>
        /// Values start at 1, so a button sending 0 or a number above 5 matches no case.
        /// </summary>
        public enum ButtonID : int
        {
            CHALLENGES = 1,
            SETTINGS = 2,
            SHOP = 3,
            UPGRADES = 4,
            PLAY = 5
        }

        public void onButtonPressed(int a_buttonId)
        {
            switch ((ButtonID)a_buttonId)
            {
                case ButtonID.CHALLENGES:
                    // The event is raised with null as its argument array.
                    SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.ShowInterstitialAd, null);
                    break;
                case ButtonID.PLAY:
                    PlayerPrefs.SetInt(Const.ACTIVE_MATCH_INDEX, 2);
                    PlayerPrefs.Save();
                    SceneManager.LoadScene(Const.GAMESCENE);
                    break;
            }
        }
    }
}
