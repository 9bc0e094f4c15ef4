/*
 * Builds a single-choice scrolling list from a prefab and keeps one highlighted entry in step with
 * the stored index. CreateDropdown loads the panel, wires its button to hide it and runs Init,
 * which fills the content area with one element per option. A tap reports an index to OnChange,
 * which moves the highlight, hides the panel and passes the index to the caller's callback.
 * UpdateList rebuilds the entries in place for a new option list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using TextSpeech;


public class UICustomDropdown : UnityEngine.MonoBehaviour, IDropdown
{
    private Action<int> onChange;
    private Transform content;
    private RectTransform contentRect;
    private List<UICustomDropdownElement> elementList;
    private TextMeshProUGUI labelText;
    /// <summary>
    /// Held as a delegate rather than a fixed string so UpdateLabel can pick up new text, such as
    /// after a language switch.
    /// </summary>
    private Func<string> labelString;


    public static UICustomDropdown CreateDropdown(Transform parent, Func<string> label, List<string> options, Action<int> onChange, int defaultValue = 0)
    {
        GameObject tempObj = Instantiate(Resources.Load("Prefabs/UICustomDropdown", typeof(GameObject)), parent) as GameObject;
        UICustomDropdown temp = tempObj.AddComponent<UICustomDropdown>();
        Button button = tempObj.GetComponentInChildren<Button>();
        // The prefab's button only hides the panel, so the object and its entries stay alive for
        // reuse.
        button.onClick.AddListener(temp.TurnOff);
        temp.Init(label, options, onChange, defaultValue);
        return temp;
    }

    public int value { get; private set; }    

    public void UpdateLabel()
    {
        labelText.text = labelString();
    }

    private void Init(Func<string> label, List<string> options, Action<int> onChange, int defaultValue)
    {
        this.onChange = onChange;
        value = defaultValue;
        labelText = transform.Find("Panel/Label").gameObject.GetComponent<TextMeshProUGUI>();
        labelString = label;
        UpdateLabel();
        content = transform.Find("Panel/ScrollView/Viewport/Content");
        contentRect = content.gameObject.GetComponent<RectTransform>();
        elementList = new List<UICustomDropdownElement>();
        int k = 0;
        foreach (string option in options)
        {
            GameObject tempObj = Instantiate(Resources.Load("Prefabs/UICustomDropdownElement", typeof(GameObject)), content) as GameObject;
            UICustomDropdownElement temp = tempObj.GetComponent<UICustomDropdownElement>();
            temp.Init(this, (k++), option, false);
            // k has already been incremented, so this matches the element just built at index
            // defaultValue; with defaultValue 2 it fires on the third option.
            if (k == defaultValue + 1)
            {
                temp.SetSelected();
            }
            elementList.Add(temp);
            RectTransform rectTransform = tempObj.GetComponent<RectTransform>();
            // Entries stack downward 100 units apart, starting one slot below the top: index 0
            // sits at -100 and index 2 at -300.
            rectTransform.anchoredPosition = new Vector2(0f, -100 * k);
        }
            
        // One slot more than the entry count, so three options give a height of 400 and the last
        // entry at -300 fits.
        contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, 100 * (k+1));

    }

    public void UpdateList(List<string> options, int defaultValue = 0)
    {
        UpdateLabel();
        value = defaultValue;
        elementList = new List<UICustomDropdownElement>();

        int childCount = content.childCount;
        if (childCount > 0)
        {
            for (int i = 0; i < childCount; i++)
            {
                Destroy(content.GetChild(i).gameObject);
            }
        }
        int k = 0;
        
        foreach (string option in options)
        {
            
            GameObject tempObj = Instantiate(Resources.Load("Prefabs/UICustomDropdownElement", typeof(GameObject)), content) as GameObject;
            UICustomDropdownElement temp = tempObj.GetComponent<UICustomDropdownElement>();
            temp.Init(this, (k++), option, false);
            if (k == defaultValue + 1)
            {
                temp.SetSelected();
            }
            elementList.Add(temp);
            RectTransform rectTransform = tempObj.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(0f, -100 * k);
        }

        contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, 100 * (k + 1));
    }

    public void TurnOn()
    {
        gameObject.SetActive(true);
    }

    public void TurnOff()
    {
        gameObject.SetActive(false);
    }

    public void OnChange(int value)
    {
        // The old index must still point into elementList, since its highlight is cleared before
        // value is replaced.
        elementList[this.value].SetUnselected();
        this.value = value;
        elementList[this.value].SetSelected();
        TurnOff();
        onChange(value);
    }

    public void ResetAllColors()
    {
        foreach(UICustomDropdownElement element in elementList)
        {
            element.SetUnselected();
        }
    }

    
}
