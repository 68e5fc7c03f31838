/*
 * Runs the kit-customisation screen for a batsman model with four parts: clothes, helmet, bat and
 * guards. Start caches each category's UIStoreItem buttons and applies the saved materials. The
 * public methods, called from UI buttons, switch between the category menu and one item view,
 * cycle through the four views, and buy or select items. Each successful purchase or selection
 * swaps the part's material, plays a sound, raises UIStoreValuesUpdate and disables the chosen
 * item's button. Clothes item 6 goes through an in-app purchase: it is requested with MakeInApp
 * and answered through the InAppStatus event.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class DressingRoom : MonoBehaviour
{
    [SerializeField]
    GameObject m_helmet;
    [SerializeField]
    GameObject m_batsman;
    [SerializeField]
    GameObject m_guards;
    [SerializeField]
    GameObject m_bat;

    [SerializeField]
    GameObject m_categoryMenu;
    [SerializeField]
    GameObject m_itemSelection;
    [SerializeField]
    GameObject m_ScrollView;

    [SerializeField]
    GameObject m_clotheslView;
    [SerializeField]
    GameObject m_batsView;
    [SerializeField]
    GameObject m_helmetsView;
    [SerializeField]
    GameObject m_guardsView;

    [SerializeField]
    TextMeshProUGUI m_currentSelectionTitle;
    [SerializeField]
    GameObject m_prevBtn;
    [SerializeField]
    GameObject m_nextBtn;

    /// <summary>
    /// Number of the item view shown, 1 to 4 as used by showItems; it is 0 until a view is first
    /// opened.
    /// </summary>
    int m_currentSelection;

    string m_clothesString = "JERSEY";
    string m_batsString = "BATS";
    string m_helemtString = "HELMETS";
    string m_guardsString = "GUARDS";

    [SerializeField]
    private UIStoreCategory clothesCategoryHolder;

    [SerializeField]
    private UIStoreCategory helmetsCategoryHolder;

    [SerializeField]
    private UIStoreCategory batsCategoryHolder;

    [SerializeField]
    private UIStoreCategory guardsCategoryHolder;

    /// <summary>
    /// Filled in Start in hierarchy order, so an array position is the item index used by
    /// SetItemActive and the purchase methods.
    /// </summary>
    private UIStoreItem[] clothesButtons;
    private UIStoreItem[] helmetsButtons;
    private UIStoreItem[] batsButtons;
    private UIStoreItem[] guardsButtons;

    DataController dC;

    [SerializeField]
    private TextMeshProUGUI priceLabel;

    /// <summary>
    /// True while an in-app purchase request is waiting for its InAppStatus answer.
    /// </summary>
    bool inProgress;

    // Use this for initialization
    void Start () 
    {
        dC = SingleTon<DataController>.Instance;

        clothesButtons = clothesCategoryHolder.transform.GetComponentsInChildren<UIStoreItem>();
        helmetsButtons = helmetsCategoryHolder.transform.GetComponentsInChildren<UIStoreItem>();
        batsButtons = batsCategoryHolder.transform.GetComponentsInChildren<UIStoreItem>();
        guardsButtons = guardsCategoryHolder.transform.GetComponentsInChildren<UIStoreItem>();

        // Dresses each model part in the material saved as its current selection.
        m_batsman.GetComponent<Renderer>().material = (dC.GetSelectedMaterial(STORE_CATEGORY.CLOTHES));
        m_helmet.GetComponent<Renderer>().material = (dC.GetSelectedMaterial(STORE_CATEGORY.HELMET));
        m_bat.GetComponent<Renderer>().material = (dC.GetSelectedMaterial(STORE_CATEGORY.BAT));
        m_guards.GetComponent<Renderer>().material = (dC.GetSelectedMaterial(STORE_CATEGORY.GUARDS));

        // Disables the button of each currently selected item, so the screen opens showing the
        // selection.
        SetItemActive(STORE_CATEGORY.CLOTHES, dC.GetSelectedClothes());
        SetItemActive(STORE_CATEGORY.HELMET, dC.GetSelectedHelmet());
        SetItemActive(STORE_CATEGORY.BAT, dC.GetSelectedBats());
        SetItemActive(STORE_CATEGORY.GUARDS, dC.GetSelectedGuards());

        // Registered here and removed in OnDestroy, so in-app results reach this screen for as
        // long as it exists.
        SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.InAppStatus, InAppClothResult);
    }

    void OnDestroy()
    {
        SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.InAppStatus, InAppClothResult);
    }

    void OnEnable()
    {
        // OnEnable runs before Start on first activation, so the DataController reference is
        // fetched here as well rather than relying on Start.
        dC = SingleTon<DataController>.Instance;
        if (priceLabel != null)
        {
            // Shows the in-app item's cost, then blanks the label once that item is owned.
            priceLabel.text = dC.GetPurchaseItemCost();
            if (dC.IsItemPurchased() == true)
            {
                priceLabel.text = string.Empty;
            }
        }
        else
        {
            DebugUtils.LogError("The purchase label is null");
        }
    }
	
    /// <summary>
    /// Sets the selected item as none intractable
    /// </summary>
    /// <param name="cat">Cat.</param>
    /// <param name="index">Index.</param>
    void SetItemActive(STORE_CATEGORY cat, int index)
    {
        // Every button in the category is made interactable except the one at index, so the
        // current item cannot be chosen again; an index outside the array leaves all of them
        // interactable.
        int i = 0;
        switch (cat)
        {
            case STORE_CATEGORY.CLOTHES:
                for (i = 0; i < clothesButtons.Length; i++)
                {
                    clothesButtons[i].transform.GetComponent<Button>().interactable = true;
                    if (i == index)
                    {
                        clothesButtons[i].transform.GetComponent<Button>().interactable = false;
                    }
                }
                break;

            case STORE_CATEGORY.HELMET:
                for (i = 0; i < helmetsButtons.Length; i++)
                {
                    helmetsButtons[i].transform.GetComponent<Button>().interactable = true;
                    if (i == index)
                    {
                        helmetsButtons[i].transform.GetComponent<Button>().interactable = false;
                    }
                }
                break;

            case STORE_CATEGORY.BAT:
                for (i = 0; i < batsButtons.Length; i++)
                {
                    batsButtons[i].transform.GetComponent<Button>().interactable = true;
                    if (i == index)
                    {
                        batsButtons[i].transform.GetComponent<Button>().interactable = false;
                    }
                }
                break;

            case STORE_CATEGORY.GUARDS:
                for (i = 0; i < guardsButtons.Length; i++)
                {
                    guardsButtons[i].transform.GetComponent<Button>().interactable = true;
                    if (i == index)
                    {
                        guardsButtons[i].transform.GetComponent<Button>().interactable = false;
                    }
                }
                break;
        }
    }

	/// <summary>
	/// Called with a category id from 1 to 4; hides the category menu and opens that category's
	/// item view.
	/// </summary>
	public void loadItems(int id)
    {
        m_categoryMenu.SetActive(false);
        m_itemSelection.SetActive(true);

        showItems(id);
    }

    void showItems(int id)
    {
        m_currentSelection = id;
        // Ids map as 1 clothes, 2 helmets, 3 bats and 4 guards. Any other id is still stored in
        // m_currentSelection but changes no view or title.
        switch (id)
        {
            case 1:
                {
                    m_clotheslView.SetActive(true);
                    m_batsView.SetActive(false);
                    m_helmetsView.SetActive(false);
                    m_guardsView.SetActive(false);

                    m_currentSelectionTitle.text = m_clothesString;
                }
                break;
            case 2:
                {
                    m_clotheslView.SetActive(false);
                    m_batsView.SetActive(false);
                    m_helmetsView.SetActive(true);
                    m_guardsView.SetActive(false);

                    m_currentSelectionTitle.text = m_helemtString;
                }
                break;
            case 3:
                {
                    m_clotheslView.SetActive(false);
                    m_batsView.SetActive(true);
                    m_helmetsView.SetActive(false);
                    m_guardsView.SetActive(false);

                    m_currentSelectionTitle.text = m_batsString;
                }
                break;
            case 4:
                {
                    m_clotheslView.SetActive(false);
                    m_batsView.SetActive(false);
                    m_helmetsView.SetActive(false);
                    m_guardsView.SetActive(true);

                    m_currentSelectionTitle.text = m_guardsString;
                }
                break;
        }

    }
    public void switchItems(int id)
    {
        // Id 1 steps back and id 2 steps forward, wrapping around the four views: back from 1
        // gives 0 and becomes 4, and forward from 4 gives 5 and becomes 1. Any other id redisplays
        // the current view.
        switch(id)
        {
            case 1:
                m_currentSelection--;
                if(m_currentSelection <= 0)
                {
                    m_currentSelection = 4;
                }
                break;
            case 2:
                m_currentSelection++;
                if (m_currentSelection >= 5)
                {
                    m_currentSelection = 1;
                }
                break;
        }
        showItems(m_currentSelection);
    }

    /// <summary>
    /// Returns from an item view to the category menu.
    /// </summary>
    public void hideItems()
    {
        m_categoryMenu.SetActive(true);
        m_itemSelection.SetActive(false);
    }

    public void purchaseHelemet(int id)
    {
        // On a true result from PurchaseOrSelectStoreItem, the helmet takes the item's material,
        // other store UI is told to refresh through UIStoreValuesUpdate, and the item's button is
        // disabled; a false result only plays the fail sound.
        if (dC.PurchaseOrSelectStoreItem(STORE_CATEGORY.HELMET, id))
        {
            m_helmet.GetComponent<Renderer>().material = dC.GetMaterial(STORE_CATEGORY.HELMET, id);
            SingleTon<AudioController>.Instance.PlayStoreSuccess(false);
			SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.UIStoreValuesUpdate);
            SetItemActive(STORE_CATEGORY.HELMET, id);
        }
        else
        {
            SingleTon<AudioController>.Instance.PlayStoreFail();
        }
    }

    public void purchaseBat(int id)
    {
        // Same flow as purchaseHelemet, applied to the bat model.
        if (dC.PurchaseOrSelectStoreItem(STORE_CATEGORY.BAT, id))
        {
            m_bat.GetComponent<Renderer>().material = dC.GetMaterial(STORE_CATEGORY.BAT, id);
            SingleTon<AudioController>.Instance.PlayStoreSuccess(false);
			SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.UIStoreValuesUpdate);
            SetItemActive(STORE_CATEGORY.BAT, id);
        }
        else
        {
            SingleTon<AudioController>.Instance.PlayStoreFail();
        }
    }

    public void purchaseGuard(int id)
    {
        // Same flow, applied to the guards model.
        if (dC.PurchaseOrSelectStoreItem(STORE_CATEGORY.GUARDS, id))
        {
            m_guards.GetComponent<Renderer>().material = dC.GetMaterial(STORE_CATEGORY.GUARDS, id);
            SingleTon<AudioController>.Instance.PlayStoreSuccess(false);
			SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.UIStoreValuesUpdate);
            SetItemActive(STORE_CATEGORY.GUARDS, id);
        }
        else
        {
            SingleTon<AudioController>.Instance.PlayStoreFail();
        }
    }

    public void purchaseCloth(int id)
    {
        // Same flow, applied to the batsman model for clothes.
        if (dC.PurchaseOrSelectStoreItem(STORE_CATEGORY.CLOTHES, id))
        {
            m_batsman.GetComponent<Renderer>().material = dC.GetMaterial(STORE_CATEGORY.CLOTHES, id);
            SingleTon<AudioController>.Instance.PlayStoreSuccess(false);
			SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.UIStoreValuesUpdate);
            SetItemActive(STORE_CATEGORY.CLOTHES, id);
        }
        else
        {
            SingleTon<AudioController>.Instance.PlayStoreFail();
        }
    }

    public void PurchaseInappCloth()
    {
        // When the in-app item is already owned, it is selected straight away with no purchase
        // request.
        if (dC.IsItemPurchased() == true)
        {
            UseInappCloth(false);
        }
        else 		
		{
			// inProgress blocks further MakeInApp requests until InAppClothResult clears it, so
			// repeated taps while waiting send only one request.
			if (inProgress == false) 
			{
				SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.MakeInApp);
				inProgress = true;
			}
		}
    }

	public void InAppClothResult(params object[] args)
    {
		// Clears the pending flag for both outcomes, so a failed purchase lets the player try
		// again.
		inProgress = false;
		// args[0] must be a boxed bool; a missing or differently typed argument throws here.
		var status = (bool)args[0];
        if (status == true)
        {
            UseInappCloth(true);
        }
    }

    void UseInappCloth(bool sound)
    {	
        // Clothes item 6 is fixed as the in-app item. The result of this call is not checked, and
        // SaveGame runs after the material and buttons are updated.
        dC.PurchaseOrSelectStoreItem(STORE_CATEGORY.CLOTHES, 6);
        m_batsman.GetComponent<Renderer>().material = dC.GetMaterial(STORE_CATEGORY.CLOTHES, 6);
        // The sound argument is true after a completed purchase and false when an owned item is
        // only reselected.
        SingleTon<AudioController>.Instance.PlayStoreSuccess(sound);
		SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.UIStoreValuesUpdate);
        SetItemActive(STORE_CATEGORY.CLOTHES, 6);
        dC.SaveGame();
    }

}
