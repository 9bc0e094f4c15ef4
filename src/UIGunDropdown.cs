/*
 * Lets the player choose DataManager.weaponTypeToUse from data.things.WeaponsSorted(), shown by
 * translated name in a UICustomDropdown. Init sets the data and the label. UpdateWeapons or
 * OpenPanel builds the dropdown once, which HasBeenOpened records, and later calls reuse it;
 * DestroyDropdown resets it. WeaponChanged maps the chosen index back into the sorted list.
 */
using System.Collections.Generic;
using UnityEngine;

using System.Linq;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;




public class UIGunDropdown : MonoBehaviour
{
    DataManager data;
    UICustomDropdown drop;
    List<string> currentList;
    TextMeshProUGUI selectedText;
    bool HasBeenOpened;

    public void Init(DataManager dataManager)
    {
        data = dataManager;
        selectedText = this.transform.Find("Label").gameObject.GetComponent<TextMeshProUGUI>();

        currentList = data.things.WeaponsSorted().Select(MyStrings.WeaponTranslator).ToList();
    }
    public void UpdateWeapons()
    {
        currentList = data.things.WeaponsSorted().Select(MyStrings.WeaponTranslator).ToList();
        if (HasBeenOpened == false)
        {
            drop = UICustomDropdown.CreateDropdown(this.transform.parent.parent, () => MyStrings.UIStrings.Weapon, currentList, WeaponChanged, 0);
            drop.TurnOff();
            HasBeenOpened = true;
        }
        else
        {
            // A refresh always resets the selection to index 0, the first sorted weapon.
            drop.UpdateList(currentList, 0);
        }
        WeaponChanged(drop.value);
    }
    public void WeaponChanged(int i)
    {
        // With no owned weapons, the stored weapon is left as it was and the label shows the
        // NoWeapons text. Index i matches WeaponsSorted order because currentList was built from
        // that list.
        if (data.things.weaponsThePlayerHas.Any())
        {
            data.weaponTypeToUse = data.things.WeaponsSorted()[i];
        }
        UpdateLabel();
    }

    public void UpdateLabel()
    {
        if (data.things.weaponsThePlayerHas.Any())
        {
            selectedText.text = currentList[drop.value];
        }
        else
        {
            selectedText.text = MyStrings.UIStrings.NoWeapons;
        }
    }


    public void OpenPanel()
    {
        if (HasBeenOpened == false)
        {
            drop = UICustomDropdown.CreateDropdown(this.transform.parent.parent, () => MyStrings.UIStrings.Weapon, currentList, WeaponChanged, 0);
            HasBeenOpened = true;
        }
        else
        {
            drop.TurnOn();
        }
    }
    public void DestroyDropdown()
    {
        HasBeenOpened = false;
        if (drop != null)
        {
            Destroy(drop.gameObject);
            Destroy(drop);
        }
    }
}
