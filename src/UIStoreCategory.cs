/*
 * Keeps one store category's item tiles in step with DataController. Child UIStoreItem components
 * are matched to item indices by their order in the hierarchy, and they are refreshed on enable
 * and whenever UIStoreValuesUpdate fires while enabled.
 */
using UnityEngine;

public class UIStoreCategory : MonoBehaviour
{
    [SerializeField]
    STORE_CATEGORY category;
    UIStoreItem[] categoryItems;
    DataController dC;

    private void Awake()
    {
        categoryItems = transform.GetComponentsInChildren<UIStoreItem>();
        dC = SingleTon<DataController>.Instance;
    }

    private void OnEnable()
    {
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.UIStoreValuesUpdate, UpdateItems);
        UpdateItems();
    }

    private void OnDisable()
    {
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.UIStoreValuesUpdate, UpdateItems);
    }

    private void UpdateItems(params object[] args)
    {
        bool isItemPurchased=false;
        for (int i = 0; i < categoryItems.Length; i++)
        {
            // The flag is reset after each item, so it reflects only item i.
            if (dC.IsItemPurchased(category, i))
                isItemPurchased = true;
            categoryItems[i].SetData(dC.GetStoreItemCost(category, i), isItemPurchased);
            isItemPurchased = false;
        }
    }
}
