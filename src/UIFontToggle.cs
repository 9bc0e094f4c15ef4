/*
 * Keeps a Toggle in step with settings.useDyslexicFont and raises the static FontChangedEvent on
 * Start and on every change.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class UIFontToggle : MonoBehaviour
{
    DataManager data;
    Toggle toggle;



    public static event Action<bool> FontChangedEvent;


    void Start()
    {
        data = GameObject.Find("DataManager").GetComponent<DataManager>();
        toggle = GetComponent<Toggle>();
        toggle.isOn = data.settings.useDyslexicFont;
        FontChangedEvent(data.settings.useDyslexicFont);
    }

    public void Toggle()
    {
        data.settings.useDyslexicFont = toggle.isOn;
        FontChangedEvent(toggle.isOn);
    }

    /// <summary>
    /// Raises the event without touching the settings or the toggle.
    /// </summary>
    public static void ChangeFontFromBlind(bool change)
    {
        FontChangedEvent(change);
    }
    
}
