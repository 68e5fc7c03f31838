using GameAnalyticsSDK;
using UnityEngine;
namespace com.cyvalio.utils
{
	/// <summary>
	/// Hands the progression, design and resource events that the game raises on to GameAnalytics.
	/// </summary>
	public class AnalyticsManager : MonoBehaviour
	{
		void Start()
		{
			SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.TrackPlayerProgression, TrackPlayerProgression);
			SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.TrackDesignEvent, TrackDesignEvent);
			SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.TrackSourceEvent, TrackSourceEvent);
		}

		private void OnDestroy()
		{
			SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.TrackPlayerProgression, TrackPlayerProgression);
			SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.TrackDesignEvent, TrackDesignEvent);
			SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.TrackSourceEvent, TrackSourceEvent);
		}

		/// <summary>
		/// Status, "Challenge" or "Endless", then the challenge's number or the endless score when given.
		/// </summary>
		private void TrackPlayerProgression(params object[] args)
		{
			if (args.Length > 2)
			{
				GameAnalytics.NewProgressionEvent((GAProgressionStatus)args[0], (string)args[1], (string)args[2]);
			}
			else
			{
				GameAnalytics.NewProgressionEvent((GAProgressionStatus)args[0], (string)args[1]);
			}
		}

		private void TrackDesignEvent(params object[] args)
		{
			GameAnalytics.NewDesignEvent((string)args[0], (float)args[1]);
		}

		/// <summary>
		/// Currency, amount, item type and item id.
		/// </summary>
		private void TrackSourceEvent(params object[] args)
		{
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, (string)args[0], (float)args[1], (string)args[2], (string)args[3]);
		}
	}
}
