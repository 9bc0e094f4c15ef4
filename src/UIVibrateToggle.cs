/*
 * Toggles the vibration setting: the state is loaded from the saved settings at start, and each
 * toggle flips it, saves it and recolors the label.
 */
using UnityEngine;
using TMPro;

public class UIVibrateToggle : MonoBehaviour
{
    public bool isOn { get; private set; }
    private DataManager data;
    TextMeshProUGUI text;
    public Color falseColor, trueColor;
    
    void Start()
    {
        data = GameObject.Find("DataManager").GetComponent<DataManager>();
        isOn = data.settings.Vibration;
        text = GetComponent<TextMeshProUGUI>();
        ChangeColor();
    }

    public void Toggle()
    {
        isOn = !isOn;
        data.settings.Vibration = isOn;
        data.SaveStuff();
        ChangeColor();
        // Handheld.Vibrate is called only on handheld devices, and turning the setting off never
        // vibrates.
        if (isOn && SystemInfo.deviceType == DeviceType.Handheld)
        {
           Handheld.Vibrate();
        }
        
    }

    void ChangeColor()
    {
        text.color = isOn ? trueColor : falseColor;
    }
}
