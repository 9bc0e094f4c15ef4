/*
 * A single option row in a custom dropdown. Init binds it to an IDropdown and an integer value,
 * caches its label and button, and routes each click back as dropdown.OnChange(value); SetSelected
 * and SetUnselected only recolor the label and track isSelected.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;


class UICustomDropdownElement : MonoBehaviour
{

    Button button;
    IDropdown dropdown;
    int value;
    TextMeshProUGUI labelText;
    public bool isSelected;
    public bool canBeSelectedTwice;

    public void Init(IDropdown dropdown, int value, string label, bool canBeSelectedTwice = false)
    {
        this.dropdown = dropdown;
        this.value = value;
        this.canBeSelectedTwice = canBeSelectedTwice;
        // Expects the first child to hold the TextMeshProUGUI label. Init must run before
        // SetSelected or SetUnselected, which use labelText.
        labelText = transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>();
        labelText.text = label;
        button = this.GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    public void OnClick()
    {
        dropdown.OnChange(value);
    }

    public void SetSelected()
    {
        // When repeat selection is allowed, picking an already selected row turns it the darker
        // green; otherwise a selected row is always plain green.
        if (canBeSelectedTwice)
        {
            if (isSelected)
            {
                labelText.color = MyStrings.goodGreenDark;
            }
            else
            {
                labelText.color = MyStrings.goodGreen;
            }
        }
        else
        {
            labelText.color = MyStrings.goodGreen;
        }

        isSelected = true;
    }

    public void SetUnselected()
    {
        labelText.color = Color.white;
        isSelected = false;
    }
}
