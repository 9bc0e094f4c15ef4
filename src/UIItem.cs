/*
 * A clickable entry that shows either a Buyable or a BossItem with its translated name and a
 * count. The SetItemUp overload that was called records which kind it is in elementType.
 * LabelClicked uses that kind to open the matching codex page through the CanvasManager found on
 * "Canvases".
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class UIItem : MonoBehaviour
{

    public TextMeshProUGUI labelText;
    public TextMeshProUGUI countText;
    CanvasManager canvasManager;

    CodexTags elementType;
    public Buyable buyableType;
    /// <summary>
    /// Only the field that matches elementType is used on click; the other keeps whatever value it
    /// had.
    /// </summary>
    public BossItem bossItem;

    public void SetItemUp(Buyable buyableType, int count)
    {
        elementType  = CodexTags.Items;
        this.buyableType = buyableType;
        canvasManager = GameObject.Find("Canvases").GetComponent<CanvasManager>();
        labelText.text = MyStrings.BuyableTranslator(buyableType);
        countText.text = count.ToString();

    }
    public void SetItemUp(Buyable buyableType)
    {
        elementType = CodexTags.Items;
        this.buyableType = buyableType;
        canvasManager = GameObject.Find("Canvases").GetComponent<CanvasManager>();
        labelText.text = MyStrings.BuyableTranslator(buyableType);
        countText.text = string.Empty;

        // With no count shown, the label is centred by moving its pivot to the middle and zeroing
        // its anchored position.
        RectTransform rect = labelText.gameObject.GetComponent<RectTransform>();
        rect.pivot = new Vector2(0.5f, 0.5f);
        rect.anchoredPosition = new Vector2(0, 0);

    }
    public void SetItemUp(BossItem bossItem, int count)
    {
        elementType = CodexTags.BossItems;
        this.bossItem = bossItem;
        canvasManager = GameObject.Find("Canvases").GetComponent<CanvasManager>();
        labelText.text = MyStrings.BossItemTranslator(bossItem);
        countText.text = count.ToString();
    }

    public void LabelClicked()
    {
        if(elementType == CodexTags.Items)
        {
            canvasManager.LoadStoreCodexPanel(buyableType);
        }
        else if(elementType == CodexTags.BossItems)
        {
            canvasManager.LoadStoreCodexPanel(bossItem);
        }
    }
}
