/*
 * Shows the name and stats of a store entry, which is either a buyable or a boss item. It
 * remembers which kind it holds so GoToCodex can open the matching codex page through the
 * CanvasManager, which only UpdateText sets.
 */
using TMPro;
using UnityEngine;

public class UIStoreCodexPanel : MonoBehaviour
{
    private CanvasManager canvasManager;

    public TextMeshProUGUI buyableNameText;
    public TextMeshProUGUI statsText;
    /// <summary>
    /// Records which UpdateText overload ran last, so GoToCodex knows whether currentBuyable or
    /// currentBossItem holds the entry.
    /// </summary>
    private CodexTags elementType;
    private Buyable currentBuyable;
    private BossItem currentBossItem;

    public void UpdateText(Buyable buyableType, CanvasManager canvasManager)
    {
        elementType = CodexTags.Items;
        currentBuyable = buyableType;
        this.canvasManager = canvasManager;

        buyableNameText.text = MyStrings.BuyableTranslator(buyableType);
        // Healthpacks have no weapon stats, so they get a fixed codex text; every other buyable is
        // mapped to its weapon type and shows that weapon's stats.
        if (buyableType == Buyable.HealthPacks)
        {
            statsText.text = MyStrings.CodexEntries.CodexHealthpackShort;
        }
        else
        {
            var weaponStats = DataManager.GetWeaponStats(Weapon.BuyableToWeaponType(buyableType));

            statsText.text = weaponStats.StatsString();
        }
    }

    public void UpdateText(BossItem bossItem, CanvasManager canvasManager)
    {
        elementType = CodexTags.BossItems;
        currentBossItem = bossItem;
        this.canvasManager = canvasManager;

        buyableNameText.text = MyStrings.BossItemTranslator(bossItem);
        statsText.text = MyStrings.CodexEntries.BossItemCodexEntry(bossItem);
    }

    public void GoToCodex()
    {
        if (elementType == CodexTags.Items)
        {
            canvasManager.StoreCodexPanelToCodex(currentBuyable);
        }
        else if (elementType == CodexTags.BossItems)
        {
            canvasManager.StoreCodexPanelToCodex(currentBossItem);
        }
    }
}
