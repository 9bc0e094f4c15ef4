/*
 * Counts how many healthpacks to use, kept between 0 and data.things.healthpackNumber. Each change
 * writes data.healthpacksToUse and redraws the "n / max" text. Init subscribes to
 * SetHPSelectToZero so that DataManager can reset the count.
 */
using UnityEngine;
using TMPro;

public class UIHealthPackSelect : MonoBehaviour
{

    int maxHPs;
    int HPnum;
    public TextMeshProUGUI numberText;
    DataManager data;

    public void Init(DataManager dataManager)
    {
        data = dataManager;
        data.SetHPSelectToZero += SetToZero;
    }

    public void UpdateText()
    {
        numberText.text = HPnum + " / " + data.things.healthpackNumber;
    }

    public void Increase()
    {
        // Owning the IxtabsNecklace boss item locks the count, so neither button changes it.
        if (data.HasBossItem(BossItem.IxtabsNecklace))
        {
            return;
        }
        if (HPnum < data.things.healthpackNumber)
        {
            HPnum++;
            data.healthpacksToUse = HPnum;
            UpdateText();
        }
    }

    public void Decrease()
    {
        if (data.HasBossItem(BossItem.IxtabsNecklace))
        {
            return;
        }
        if (HPnum > 0)
        {
            HPnum--;
            data.healthpacksToUse = HPnum;
            UpdateText();
        }
    }
    public void SetToZero()
    {
        HPnum = 0;
        data.healthpacksToUse = 0;
        UpdateText();
    }
    void OnDestroy()
    {
        data.SetHPSelectToZero -= SetToZero;
    }
}
