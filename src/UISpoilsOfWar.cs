/*
 * Fills a scrolling list with one text row per entry, used both for the legendary items gained and
 * for the weapon and items lost. Init caches the viewport content and the label, and it must run
 * before either update method. Each update clears the old rows and instantiates a row prefab per
 * entry. It then stacks the rows 60 units apart and resizes the content so the scroll view covers
 * them all.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class UISpoilsOfWar : MonoBehaviour
{
    private Transform content;
    private RectTransform contentRect;
    private TextMeshProUGUI label;

    public void Init()
    {
        content = transform.Find("Viewport/Content");
        contentRect = content.GetComponent<RectTransform>();

        label = transform.Find("Label").GetComponent<TextMeshProUGUI>();
        // Both color and faceColor are set here at start; the update methods later replace only
        // color with the green or red of the list being shown.
        label.color = new Color32(150, 255, 150, 255);
        label.faceColor = new Color32(150, 255, 150, 255);
    }

    public void UpdateSoWText(List<BossItem> bossItems)
    {
        label.color = MyStrings.goodGreen;
        label.text = MyStrings.UIStrings.LegendaryItemsFound;
        // Destroy removes objects only at the end of the frame, so the child count and GetChild
        // indexes stay valid through this loop, and the new rows sit alongside the old ones until
        // then.
        int childCount = content.childCount;
        if (childCount > 0)
        {
            for (int i = 0; i < childCount; i++)
            {
                Destroy(content.GetChild(i).gameObject);
            }
        }

        int createCount = 0;
        foreach (BossItem i in bossItems)
        {
            GameObject spoilsElement =
                Instantiate(Resources.Load("Prefabs/UISoWElement", typeof(GameObject)), content.transform) as
                    GameObject;
            UISpoilsOfWarElement sowElement = spoilsElement.GetComponent<UISpoilsOfWarElement>();
            sowElement.Init(i);
            RectTransform rectTransform = spoilsElement.GetComponent<RectTransform>();
            // Rows start 20 units below the top and sit 60 apart, so the third row (createCount 2)
            // lands at y -140.
            rectTransform.anchoredPosition = new Vector2(0, -20 - 60 * createCount);
            createCount++;
        }

        // The height is the 20 unit top margin plus 60 per row, so three items give 200 and an
        // empty list gives 20.
        contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, 20 + 60 * createCount);
    }

    public void UpdateLostItemsText(WeaponType weaponType, BossItem i1, BossItem i2)
    {
        label.color = MyStrings.goodRed;
        label.text = MyStrings.UIStrings.ItemsLost;
        int childCount = content.childCount;
        if (childCount > 0)
        {
            for (int i = 0; i < childCount; i++)
            {
                Destroy(content.GetChild(i).gameObject);
            }
        }

        int createCount = 0;

        // The lost weapon always takes the first row; the two items follow only when they are not
        // BossItem.Nothing, so this list holds one to three rows.
        GameObject weapon =
            Instantiate(Resources.Load("Prefabs/UISoWElement", typeof(GameObject)), content.transform) as
                GameObject;
        UISpoilsOfWarElement w = weapon.GetComponent<UISpoilsOfWarElement>();
        w.Init(weaponType);
        RectTransform weaponRt = weapon.GetComponent<RectTransform>();
        weaponRt.anchoredPosition = new Vector2(0, -20 - 60 * createCount);
        createCount++;

        if (i1 != BossItem.Nothing)
        {
            GameObject firstItem =
                Instantiate(Resources.Load("Prefabs/UISoWElement", typeof(GameObject)), content.transform) as
                    GameObject;
            UISpoilsOfWarElement f = firstItem.GetComponent<UISpoilsOfWarElement>();
            f.Init(i1);
            RectTransform firstItemRt = firstItem.GetComponent<RectTransform>();
            firstItemRt.anchoredPosition = new Vector2(0, -20 - 60 * createCount);
            createCount++;
        }

        if (i2 != BossItem.Nothing)
        {
            GameObject secondItem =
                Instantiate(Resources.Load("Prefabs/UISoWElement", typeof(GameObject)), content.transform) as
                    GameObject;
            UISpoilsOfWarElement f = secondItem.GetComponent<UISpoilsOfWarElement>();
            f.Init(i2);
            RectTransform secondItemRt = secondItem.GetComponent<RectTransform>();
            secondItemRt.anchoredPosition = new Vector2(0, -20 - 60 * createCount);
            createCount++;
        }


        contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, 20 + 60 * createCount);
    }
}
