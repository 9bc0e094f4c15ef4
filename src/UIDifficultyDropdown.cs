/*
 * Shows and edits DataManager.difficultyLevel through a UICustomDropdown that lists every
 * DifficultyLevel by its translated name. Init must run first to set the data and find the label.
 * The dropdown is built on the first UpdateText or OpenPanel call, which HasBeenOpened records,
 * and is reused after that. DifficultyChanged is the dropdown's callback: it writes the chosen
 * index back as the enum and refreshes the label. DestroyDropdown clears the flag, so the next
 * call builds a new dropdown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using System.Linq;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;


public class UIDifficultyDropdown : MonoBehaviour
{

    DataManager data;
    UICustomDropdown drop;
    List<string> currentList;
    TextMeshProUGUI selectedText;
    bool HasBeenOpened;

    public void Init(DataManager dataManager)
    {
        data = dataManager;
        // List positions are cast straight back to DifficultyLevel, so index i stands for the enum
        // value i.
        currentList = Enum.GetValues(typeof(DifficultyLevel)).Cast<DifficultyLevel>().Select(MyStrings.DifficultiesTranslator).ToList();
        selectedText = this.transform.Find("Label").gameObject.GetComponent<TextMeshProUGUI>();
    }

    public void UpdateText()
    {
        currentList = Enum.GetValues(typeof(DifficultyLevel)).Cast<DifficultyLevel>().Select(MyStrings.DifficultiesTranslator).ToList();
        if(HasBeenOpened == false)
        {
            drop = UICustomDropdown.CreateDropdown(this.transform.parent.parent, () => MyStrings.UIStrings.Difficulty, currentList, DifficultyChanged, (int)data.difficultyLevel);
            drop.TurnOff();
            HasBeenOpened = true;
        }
        else
        {
            drop.UpdateList(currentList, (int)data.difficultyLevel);
        }


        // Re-applies drop.value so the data and the label match the dropdown even when nothing was
        // clicked.
        DifficultyChanged(drop.value);
    }
    public void DifficultyChanged(int i)
    {
        data.difficultyLevel = (DifficultyLevel)i;
        UpdateLabel();
    }


    void UpdateLabel()
    {
        selectedText.text = MyStrings.DifficultiesTranslator((DifficultyLevel)drop.value);
    }
    void UpdateLabel(int i)
    {
        selectedText.text = MyStrings.DifficultiesTranslator((DifficultyLevel)i);
    }

    public void OpenPanel()
    {
        if(HasBeenOpened == false)
        {
            // When the panel is opened first, the new dropdown is visible and preselects index 0
            // rather than the stored difficulty.
            drop = UICustomDropdown.CreateDropdown(this.transform.parent.parent, () => MyStrings.UIStrings.Difficulty, currentList, DifficultyChanged, 0);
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
