/*
 * Fills the codex detail panel with a name and a body text for a buyable, an enemy, a boss or a
 * boss item. Weapons, enemies and bosses get a stats block followed by a description, separated by
 * three line breaks.
 */
using UnityEngine;
using TMPro;

public class UICodexPanel : MonoBehaviour {

    public TextMeshProUGUI buyableNameText;
    public TextMeshProUGUI statsText;

    public void UpdateText(Buyable buyableType) {
        this.buyableNameText.text = MyStrings.BuyableTranslator(buyableType);
        // Health packs have no weapon type, so they skip the stats lookup and show only their
        // fixed entry.
        if (buyableType == Buyable.HealthPacks) {
            this.statsText.text = MyStrings.CodexEntries.HealthPacks;
        } else {
            WeaponType weapon = Weapon.BuyableToWeaponType(buyableType);
            var stats = DataManager.GetWeaponStats(weapon);
            this.statsText.text = stats.StatsString() + "\n\n\n" + MyStrings.CodexEntries.BuyableCodexEntry(buyableType);
        }
    }

    public void UpdateText(EnemyType enemyType) {
        this.buyableNameText.text = MyStrings.EnemyTranslator(enemyType);
        this.statsText.text = DataManager.GetEnemyStats(enemyType).StatsText() + "\n\n\n" + MyStrings.CodexEntries.EnemyCodexEntry(enemyType);
    }

    public void UpdateText(BossType bossType) {
        this.buyableNameText.text = MyStrings.BossTranslator(bossType);
        this.statsText.text = DataManager.GetBossStats(bossType).StatsText() + "\n\n\n" + MyStrings.CodexEntries.BossCodexEntry(bossType);
    }

    /// <summary>
    /// Boss items show only their description, without a stats block.
    /// </summary>
    public void UpdateText(BossItem bossItem) {
        this.buyableNameText.text = MyStrings.BossItemTranslator(bossItem);
        this.statsText.text = MyStrings.CodexEntries.BossItemCodexEntry(bossItem);
    }
}
