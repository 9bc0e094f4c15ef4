/*
 * Lets the player pick two boss items from the ones they own through a two-column dropdown, and
 * writes the choices into DataManager. Two lists run side by side: the BossItem values and their
 * translated names, with Nothing inserted at index 0 in both, so a dropdown index means the same
 * entry in each. The dropdown is created on first use, hidden when UpdateItems creates it, reused
 * after that, and built again after DestroyDropdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Linq;

public class UIBossItemSelect : MonoBehaviour {

    private DataManager data;
    private UIDoubleDropdown drop;
    private List<string> currentList;
    private List<BossItem> currentListInBossItem;
    private List<string> itemsThatCanBeSelectedTwice;
    private TextMeshProUGUI selectedText;
    private int item2;
    private int item1;

    private bool HasBeenOpened;

	// Use this for initialization
	public void Init(DataManager data) {
		this.data = data;
        this.selectedText = this.transform.Find("Label").gameObject.GetComponent<TextMeshProUGUI>();

        IEnumerable<BossItem> toDropdown = data.things.bossItemsThePlayerHas.Select(item => item.Key);
        currentListInBossItem = toDropdown.ToList();
        currentListInBossItem.Insert(0, BossItem.Nothing);

        IEnumerable<string> toStrings = currentListInBossItem.Select(MyStrings.BossItemTranslator);
        currentList = toStrings.ToList();

        // Only the Nothing entry may be chosen in both slots at once.
        itemsThatCanBeSelectedTwice = new BossItem[] { BossItem.Nothing }.Select(MyStrings.BossItemTranslator).ToList();
    }

    /// <summary>
    /// Rebuilds the lists from current ownership and then resets both slots to index 0, which is
    /// Nothing, so any earlier selection is dropped.
    /// </summary>
    public void UpdateItems() {
        IEnumerable<BossItem> toDropdown = data.things.bossItemsThePlayerHas.Select(item => item.Key);
        currentListInBossItem = toDropdown.ToList();
        currentListInBossItem.Insert(0, BossItem.Nothing);

        IEnumerable<string> toStrings = currentListInBossItem.Select(MyStrings.BossItemTranslator);
        currentList = toStrings.ToList();

        itemsThatCanBeSelectedTwice = new BossItem[] { BossItem.Nothing }.Select(MyStrings.BossItemTranslator).ToList();

        if (!HasBeenOpened) {
            drop = UIDoubleDropdown.CreateDropdown(this.transform.parent.parent, MyStrings.UIStrings.BossItems, currentList, ItemChanged,
            itemsThatCanBeSelectedTwice, 0, 0);
            drop.TurnOff();
            HasBeenOpened = true;
        } else {
            drop.UpdateList(currentList, itemsThatCanBeSelectedTwice, 0, 0);
        }
        ItemChanged(0, 0);
    }

    /// <summary>
    /// Indices must fall within currentListInBossItem; they come from the dropdown, which was given
    /// the matching string list.
    /// </summary>
    public void ItemChanged(int i1, int i2) {
        item1 = i1;
        item2 = i2;
        data.BossItemSlot1 = currentListInBossItem[item1];
        data.BossItemSlot2 = currentListInBossItem[item2];
        UpdateLabel();
    }

    public void UpdateLabel() {
        selectedText.text = currentList[item1] + "\n" + currentList[item2];
    }

    public void OpenPanel() {
        if (!HasBeenOpened) {
            drop = UIDoubleDropdown.CreateDropdown(this.transform.parent.parent, MyStrings.UIStrings.BossItems, currentList, ItemChanged,
            itemsThatCanBeSelectedTwice, 0, 0);
            HasBeenOpened = true;
        } else {
            drop.TurnOn();
        }
    }

    /// <summary>
    /// Clears the flag first, so the next OpenPanel or UpdateItems builds a new dropdown.
    /// </summary>
    public void DestroyDropdown() {
        HasBeenOpened = false;
        if (drop != null) {
            Destroy(drop.gameObject);
            Destroy(drop);
        }
    }
}
