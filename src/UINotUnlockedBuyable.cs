/*
 * A label for a store item that is still locked: it shows the level needed to unlock the item, and
 * a click opens that item's codex page.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class UINotUnlockedBuyable : MonoBehaviour
{
    CanvasManager canvasManager;
    
    public Buyable buyableType;
    

    public void SetUp(Buyable buyableType)
    {
        this.buyableType = buyableType;
        this.canvasManager = GameObject.Find("Canvases").GetComponent<CanvasManager>();
        int level = StoreManager.LevelToUnlockBuyable(buyableType);
        TextMeshProUGUI tmp = this.GetComponent<TextMeshProUGUI>();
        // Format argument 0 is the unlock level and argument 1 is the item's translated name.
        tmp.text = string.Format(Translator.Instance.GetString("ReachLevelToUnlock"), level, MyStrings.BuyableTranslator(buyableType));
    }

    public void LabelClicked()
    {
        canvasManager.LoadStoreCodexPanel(buyableType);
    }
}
