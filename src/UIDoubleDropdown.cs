/*
 * Builds a scrolling list from the same panel prefab in which the user holds two picks at once,
 * tracked as value1 and value2, where value2 is the newer one. Init and UpdateList create one
 * element per option, marking those whose text appears in canBeSelectedTwice, then call
 * OnChange(0) twice to settle the starting pair. Each tap goes to OnChange, which updates the
 * pair, refreshes highlights and reports both indices to the callback. The panel stays open until
 * its button is pressed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using System.Linq;
using TextSpeech;
using static MyStrings;



public class UIDoubleDropdown : UnityEngine.MonoBehaviour, IDropdown
{

    private Action<int, int> onChange;
    private Transform content;
    private RectTransform contentRect;
    private List<UICustomDropdownElement> elementList;

    public static UIDoubleDropdown CreateDropdown(Transform parent, string label, List<string> options, Action<int, int> onChange, List<string> canBeSelectedTwice, int default1 = 0, int default2 = 0)
    {
        GameObject tempObj = Instantiate(Resources.Load("Prefabs/UICustomDropdown", typeof(GameObject)), parent) as GameObject;
        UIDoubleDropdown temp = tempObj.AddComponent<UIDoubleDropdown>();
        Button button = tempObj.GetComponentInChildren<Button>();
        button.onClick.AddListener(temp.TurnOff);
        temp.Init(label, options, onChange, default1, default2, canBeSelectedTwice);
        return temp;
    }

    public int value1 { get; private set; }
    public int value2 { get; private set; }

    private void Init(string label, List<string> options, Action<int, int> onChange, int default1, int default2, List<string> canBeSelectedTwice)
    {
        this.onChange = onChange;
        value1 = default1;
        value2 = default2;
        TextMeshProUGUI labelText = transform.Find("Panel/Label").gameObject.GetComponent<TextMeshProUGUI>();
        labelText.text = label;
        content = transform.Find("Panel/ScrollView/Viewport/Content");
        contentRect = content.gameObject.GetComponent<RectTransform>();
        elementList = new List<UICustomDropdownElement>();
        int k = 0;
        foreach (string option in options)
        {
            GameObject tempObj = Instantiate(Resources.Load("Prefabs/UICustomDropdownElement", typeof(GameObject)), content) as GameObject;
            // Matching is by option text, so an entry can be picked twice only if its exact string
            // is in canBeSelectedTwice.
            bool tempBool = canBeSelectedTwice.Contains(option);
            UICustomDropdownElement temp = tempObj.GetComponent<UICustomDropdownElement>();
            temp.Init(this, (k++), option, tempBool);
            elementList.Add(temp);
            RectTransform rectTransform = tempObj.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(0f, -100 * k);
        }
            
        contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, 100 * (k+1));
        // With defaults of 0, both calls land in the equal-picks branch, leaving the pair at (0,
        // 0) with entry 0 highlighted and running the callback twice with (0, 0).
        OnChange(0);
        OnChange(0);
    }

    public void UpdateList(List<string> options, List<string> canBeSelectedtwice, int default1 = 0, int default2 = 0)
    {
        value1 = default1;
        value2 = default2;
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
            bool tempBool = canBeSelectedtwice.Contains(option);
            UICustomDropdownElement temp = tempObj.GetComponent<UICustomDropdownElement>();
            temp.Init(this, (k++), option, tempBool);
            elementList.Add(temp);
            RectTransform rectTransform = tempObj.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(0f, -100 * k);
        }

        contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, 100 * (k + 1));
        OnChange(0);
        OnChange(0);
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
        // Both picks share one entry, so clearing value2 also clears value1's highlight, and it is
        // reselected at once. From (2, 2), tapping 5 gives (2, 5).
        if (value1 == value2)
        {
            elementList[value2].SetUnselected();
            value2 = value;
            elementList[value1].SetSelected();
            elementList[value2].SetSelected();
        }
        else if (value1 == value)
        {
            // Tapping the older pick moves the newer pick onto it if that entry may be picked
            // twice. For example, (1, 4) tapping 1 gives (1, 1); otherwise the pair is unchanged.
            if (elementList[value].canBeSelectedTwice)
            {
                elementList[value2].SetUnselected();
                value2 = value;
                elementList[value].SetSelected();
                elementList[value].SetSelected();
            }

        } else if (value2 == value)
        {
            
            // Mirror case for tapping the newer pick: (1, 4) tapping 4 gives (4, 4) when entry 4
            // may be picked twice.
            if (elementList[value].canBeSelectedTwice)
            {
                elementList[value1].SetUnselected();
                value1 = value;
                elementList[value].SetSelected();
                elementList[value].SetSelected();
            }
        }
        else
        {
            // A fresh entry drops the older pick and shifts the newer one into value1: (1, 4)
            // tapping 6 clears 1 and gives (4, 6).
            elementList[value1].SetUnselected();
            value1 = value2; 
            value2 = value;
            elementList[value2].SetSelected();
        }
        // Runs on every tap, even when the pair did not change.
        onChange(value1, value2);
    }

}
