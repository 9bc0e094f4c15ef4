/*
 * Holds one codex list entry of one of four kinds. The Init overload that is called sets the
 * label, stores the value, and tags the entry with that kind. LabelClicked uses the tag to send
 * the stored value to the matching CodexManager overload.
 */
using UnityEngine;
using TMPro;

public class UICodexElement : MonoBehaviour {

    public TextMeshProUGUI label;
    private CodexManager codexManager;
    private CodexTags elementType;
    private Buyable buyableType;
    private EnemyType enemyType;
    private BossType bossType;
    private BossItem bossItem;

    /// <summary>
    /// Each Init sets only its own value field; the others keep their defaults, and LabelClicked
    /// reads only the field that belongs to the tag.
    /// </summary>
    public void Init(CodexManager codexManager, Buyable buyableType) {
        this.codexManager = codexManager;
        this.buyableType = buyableType;
        this.elementType = CodexTags.Items;
        this.label.text = MyStrings.BuyableTranslator(buyableType);
    }

    public void Init(CodexManager codexManager, EnemyType enemyType) {
        this.codexManager = codexManager;
        this.enemyType = enemyType;
        this.elementType = CodexTags.Enemies;
        this.label.text = MyStrings.EnemyTranslator(enemyType);
    }

    public void Init(CodexManager codexManager, BossType bossType) {
        this.codexManager = codexManager;
        this.bossType = bossType;
        this.elementType = CodexTags.Bosses;
        this.label.text = MyStrings.BossTranslator(bossType);
    }

    public void Init(CodexManager codexManager, BossItem bossItem) {
        this.codexManager = codexManager;
        this.bossItem = bossItem;
        this.elementType = CodexTags.BossItems;
        this.label.text = MyStrings.BossItemTranslator(bossItem);
    }

    public void LabelClicked() {
        switch (elementType) {
            case CodexTags.Items:
                codexManager.LoadCodexPanel(buyableType);
                break;
            case CodexTags.Enemies:
                codexManager.LoadCodexPanel(enemyType);
                break;
            case CodexTags.Bosses:
                codexManager.LoadCodexPanel(bossType);
                break;
            case CodexTags.BossItems:
                codexManager.LoadCodexPanel(bossItem);
                break;
            // Reached for any tag outside these four kinds.
            default:
                throw new System.Exception("Codex element type not dealt with in LabelClicked/UICodexElement");
        }
    }
}
