using UnityEngine;
using UnityEngine.Purchasing;
namespace com.cyvalio.utils
{
	/// <summary>
	/// Asks the billing service for the real-cash jersey when the store raises MakeInApp. A paid answer
	/// makes the jersey owned; either answer is passed back as InAppStatus.
	/// </summary>
	public class InAppManager : MonoBehaviour
	{
		void Start()
		{
			SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.MakeInApp, MakeInApp);
		}

		private void OnDestroy()
		{
			SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.MakeInApp, MakeInApp);
		}

		private void MakeInApp(params object[] args)
		{
			Billing.Purchase(SingleTon<DataController>.Instance.GetPurchaseItemCost(), paid =>
			{
				if (paid)
				{
					SingleTon<DataController>.Instance.SetItemPurchased();
				}
				SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.InAppStatus, paid);
			});
		}
	}
}
