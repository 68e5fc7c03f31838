/*
 * Shows one store tile's price, or hides the price text and coin icon once the item is bought.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIStoreItem : MonoBehaviour
{
    TextMeshProUGUI displayText;
    Image coinImage;

    private void Awake()
    {
        displayText = transform.Find("Text").GetComponent<TextMeshProUGUI>();
        coinImage = transform.Find("CoinIcon").GetComponent<Image>();
    }

    public void SetData(string value, bool purchased)
    {
        // Repeats the Awake lookups in case SetData is called before this object's Awake has run.
        if (displayText == null)
            displayText = transform.Find("Text").GetComponent<TextMeshProUGUI>();
        if(coinImage==null)
            coinImage = transform.Find("CoinIcon").GetComponent<Image>();
        // A purchased tile never shows its price again, since nothing here reactivates the hidden
        // objects.
        if (purchased)
        {
            displayText.gameObject.SetActive(false);
            coinImage.gameObject.SetActive(false);
        }
        else if (displayText != null)
            displayText.text = value;
    }
}
