/*
 * Drives one store row: it shows the item's name and price, sends a purchase to StoreManager and
 * opens the codex page for the item when its label is clicked. It expects the buy button's text at
 * child 0 and the info text at child 1.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class UIBuyable : MonoBehaviour {

    private StoreManager storeManager;
    private CanvasManager canvasManager;
    public Buyable buyableType;

    /// <summary>
    /// The cost is used only for the label here; StoreManager reads PriceTable again for its own
    /// checks.
    /// </summary>
    public void SetStoreManager(StoreManager storeManager, Buyable buyableType, int cost) {
        this.storeManager = storeManager;
        this.buyableType = buyableType;
        var buyText = this.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        buyText.text = MyStrings.UIStrings.Buy;
        var infoText = this.transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        infoText.text = MyStrings.BuyableTranslator(buyableType) + "\n" + MyStrings.UIStrings.Price + cost;
        canvasManager = GameObject.Find("Canvases").GetComponent<CanvasManager>();
    }

    public void Buy() {
        storeManager.Bought(buyableType);
    }

    /// <summary>
    /// Disables the Button on child 0, the same child that holds the "Buy" text.
    /// </summary>
    public void SetUnbuyable() {
        this.transform.GetChild(0).GetComponent<Button>().interactable = false;
    }

    public void LabelClicked() {
        canvasManager.LoadStoreCodexPanel(buyableType);
    }
}
