/*
 * Builds the scrolling store and inventory lists from the player's saved data, using a price table
 * and an unlock-level table. Init caches the child UI parts and must run before any other instance
 * method. SwitchToStore and SwitchToItems clear the shared content area and refill it with one of
 * two layouts. Bought records the purchase through DataManager, then rebuilds the store rows and
 * refreshes the coin text. Rows are prefabs loaded from Resources and placed by hand at fixed
 * vertical steps, and the content height is resized to fit them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using TMPro;
using UnityEngine.UI;
using System;

public class StoreManager : MonoBehaviour {

    /// <summary>
    /// Price in coins for each buyable; every row built in InstantiateBuyables looks up its price
    /// here, so a buyable missing from this table throws there.
    /// </summary>
    public static readonly Dictionary<Buyable, int> PriceTable = new Dictionary<Buyable, int>() {

        {Buyable.HealthPacks, 25 },
        {Buyable.Shotgun,     500 },
        {Buyable.Revolver,    200 },
        {Buyable.Bow,         150 },
        {Buyable.Sword,       300 },
        {Buyable.Spear,       200 },
        {Buyable.Slingshot,   0 },
        {Buyable.Machinegun,  300 }
    };

    /// <summary>
    /// Pairs of (unlock level, buyable), kept as a list rather than a dictionary because several
    /// buyables can share a level, as level 0 does here.
    /// </summary>
    public static readonly List<KeyValuePair<int, Buyable>> UnlockTable = new List<KeyValuePair<int, Buyable>>() {
        new KeyValuePair<int, Buyable>(0, Buyable.Revolver),
        new KeyValuePair<int, Buyable>(0, Buyable.Slingshot),
        new KeyValuePair<int, Buyable>(1, Buyable.HealthPacks),
        new KeyValuePair<int, Buyable>(2, Buyable.Machinegun),
        new KeyValuePair<int, Buyable>(3, Buyable.Spear),
        new KeyValuePair<int, Buyable>(4, Buyable.Shotgun),
        new KeyValuePair<int, Buyable>(5, Buyable.Bow),
        new KeyValuePair<int, Buyable>(6, Buyable.Sword)
    };

    private DataManager dataManager;
    public GameObject content;
    private RectTransform contentRect;

    private TextMeshProUGUI coinText;

    private Button storeButton;
    private Button itemsButton;

    private List<UIBuyable> buyableList = new List<UIBuyable>();

    /// <summary>
    /// Returns the level paired with the first matching entry, so if a buyable were listed twice
    /// the earlier entry would win.
    /// </summary>
    public static int LevelToUnlockBuyable(Buyable buyable) {
        IEnumerable<KeyValuePair<int, Buyable>> keys = StoreManager.UnlockTable.Where(x => x.Value == buyable);
        if (!keys.Any()) {
            throw new Exception("There is no such key for LevelToUnlockBuyable " + buyable.ToString());
        }
        return keys.First().Key;
    }

    /// <summary>
    /// Reads the coin count live from DataManager each time, so price checks always see the current
    /// balance.
    /// </summary>
    private int coins() {
        return dataManager.things.coins;
    }

    /// <summary>
    /// Finds the child objects by their exact names, so renaming CoinText, StoreButton or
    /// ItemsButton in the scene breaks this lookup.
    /// </summary>
    public void Init(DataManager dataManager) {
        this.dataManager = dataManager;
        this.coinText = this.transform.Find("CoinText").GetComponent<TextMeshProUGUI>();
        this.storeButton = this.transform.Find("StoreButton").GetComponent<Button>();
        this.itemsButton = this.transform.Find("ItemsButton").GetComponent<Button>();
        this.contentRect = this.content.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Lays out purchasable rows first, then locked rows, sharing one position counter so the
    /// locked rows continue below the others.
    /// </summary>
    private void InstantiateBuyables() {
        IEnumerable<Buyable> busInInventory = dataManager.things.weaponsThePlayerHas.Select(Weapon.WeaponTypeToBuyable);
        // Except also drops duplicates, so each available buyable the player does not already own
        // appears once.
        IEnumerable<Buyable> busInAvailable = dataManager.things.buyablesAvailable().Except(busInInventory);
        int position = 0;
        foreach (Buyable buyable in busInAvailable) {
            GameObject instance = Instantiate(Resources.Load("Prefabs/Buyable", typeof(GameObject)), content.transform) as GameObject;
            instance.transform.localScale = Vector3.one;
            UIBuyable uib = instance.GetComponent<UIBuyable>();
            uib.SetStoreManager(this, buyable, PriceTable[buyable]);
            buyableList.Add(uib);
            RectTransform rt = instance.GetComponent<RectTransform>();
            // Rows are 150 units apart with a 50-unit top margin: position 0 sits at y = -50 and
            // position 2 at y = -350.
            rt.anchoredPosition = new Vector2(0, -50 - 150 * position);
            position += 1;
        }
        // Runs before the locked rows are added, and only UIBuyable rows are in buyableList, so
        // only purchasable rows are greyed out.
        UpdateUnbuyables();

        // OrderBy is stable, so buyables sharing a level keep their table order; for level 0 that
        // is Revolver before Slingshot.
        IEnumerable<Buyable> busByUnlockLevel = StoreManager.UnlockTable
            .OrderBy(buy => buy.Key)
            .Select(buy => buy.Value);

        List<Buyable> busNotUnlocked = busByUnlockLevel.Except(dataManager.things.buyablesAvailable()).ToList();
        foreach (Buyable bu in busNotUnlocked) {
            GameObject instance = Instantiate(Resources.Load("Prefabs/NotUnlockedBuyable", typeof(GameObject)), content.transform) as GameObject;
            instance.transform.localScale = Vector3.one;
            UINotUnlockedBuyable uinub = instance.GetComponent<UINotUnlockedBuyable>();
            uinub.SetUp(bu);
            RectTransform rt = instance.GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(0, -50 - 150 * position);
            position += 1;
        }

        // Height covers every row plus the top margin; five rows give 150 * 5 + 50 = 800.
        contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, 150 * position + 50);
    }

    /// <summary>
    /// Finds rows by tag across the whole scene, not just under content, and clears buyableList so
    /// UpdateUnbuyables no longer reaches the old rows.
    /// </summary>
    private void DestroyBuyables() {
        buyableList.Clear();
        Debug.Log("Destroy");
        GameObject[] boughtAlready = GameObject.FindGameObjectsWithTag("Buyable");
        foreach (GameObject go in boughtAlready) {
            Destroy(go);
        }
    }

    /// <summary>
    /// Only ever disables buttons; it relies on rows being rebuilt from the prefab to enable them
    /// again after the balance changes.
    /// </summary>
    public void UpdateUnbuyables() {
        foreach (UIBuyable buyable in buyableList) {
            int cost = PriceTable[buyable.buyableType];
            if (coins() < cost) {
                buyable.SetUnbuyable();
            }
        }
    }

    /// <summary>
    /// The purchase is recorded before the rebuild, so the new rows already leave out the bought
    /// item and show the lower coin balance.
    /// </summary>
    public void Bought(Buyable buyable) {
        dataManager.Bought(buyable);
        DestroyBuyables();
        InstantiateBuyables();
        UpdateText();
        UpdateUnbuyables();
    }

    /// <summary>
    /// Disables the button for the tab now shown, so it cannot be pressed again while active.
    /// </summary>
    public void SwitchToStore() {
        storeButton.interactable = false;
        itemsButton.interactable = true;
        DestroyItems();
        InstantiateBuyables();
    }

    /// <summary>
    /// Lists health packs first, then the owned weapons in WeaponsSorted order, then boss items
    /// with their counts, each row 100 units below the last and starting at y = 0.
    /// </summary>
    private void InstantiateItems() {
        int position = 0;
        GameObject instance = Instantiate(Resources.Load("Prefabs/UIItem", typeof(GameObject)), content.transform) as GameObject;
        instance.transform.localScale = Vector3.one;
        UIItem uii = instance.GetComponent<UIItem>();
        uii.SetItemUp(Buyable.HealthPacks, dataManager.things.healthpackNumber);
        RectTransform rt = instance.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(0, -100 * position);
        position += 1;

        //weapons
        IEnumerable<Buyable> busInInventory = dataManager.things.WeaponsSorted().Select(Weapon.WeaponTypeToBuyable);
        foreach (Buyable buyable in busInInventory) {
            GameObject inst = Instantiate(Resources.Load("Prefabs/UIItem", typeof(GameObject)), content.transform) as GameObject;
            inst.transform.localScale = Vector3.one;
            UIItem uiitem = inst.GetComponent<UIItem>();
            uiitem.SetItemUp(buyable);
            RectTransform rect = inst.GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(0, -100 * position);
            position += 1;
        }

        //bossItems
        foreach (BossItem bossItem in dataManager.things.bossItemsThePlayerHas.Keys) {
            GameObject inst = Instantiate(Resources.Load("Prefabs/UIItem", typeof(GameObject)), content.transform) as GameObject;
            inst.transform.localScale = Vector3.one;
            UIItem uiitem = inst.GetComponent<UIItem>();
            uiitem.SetItemUp(bossItem, dataManager.things.bossItemsThePlayerHas[bossItem]);
            RectTransform rect = inst.GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(0, -100 * position);
            position += 1;
        }
        
        // There is no margin here; for example, health packs, two weapons and one boss item make
        // four rows, giving a height of 400.
        contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, 100 * position);
    }

    /// <summary>
    /// Uses the same tag search as DestroyBuyables but leaves buyableList as it is.
    /// </summary>
    private void DestroyItems() {
        GameObject[] boughtAlready = GameObject.FindGameObjectsWithTag("Buyable");
        foreach (GameObject go in boughtAlready) {
            Destroy(go);
        }
    }

    public void SwitchToItems() {
        storeButton.interactable = true;
        itemsButton.interactable = false;
        DestroyBuyables();
        InstantiateItems();
    }

    /// <summary>
    /// Shows the coins and the player level on two lines.
    /// </summary>
    public void UpdateText() {
        this.coinText.text = MyStrings.UIStrings.Coins + coins() + "\n" + MyStrings.UIStrings.Level + dataManager.things.Level;
    }
}
