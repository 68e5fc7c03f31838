using UnityEngine;
namespace com.cyvalio.utils
{
	/// <summary>
	/// Opens the platform's leaderboard when a menu raises ShowLeaderboard.
	/// </summary>
	public class LeaderboardManager : MonoBehaviour
	{
		void Start()
		{
			SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.ShowLeaderboard, ShowLeaderboard);
		}

		private void OnDestroy()
		{
			SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.ShowLeaderboard, ShowLeaderboard);
		}

		private void ShowLeaderboard(params object[] args)
		{
			Social.ShowLeaderboardUI();
		}
	}
}
