/*
 * Binds a slider to the music volume: it loads DataManager.MusicVolume at start, and it writes and
 * saves the value on every change.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIVolumeMusic : MonoBehaviour
{
    private Slider slider;
    
    private DataManager data;
    private void Start()
    {
        data = GameObject.Find("DataManager").GetComponent<DataManager>();
        slider = GetComponent<Slider>();
        slider.value = DataManager.MusicVolume;
    }

    public void SliderChanged()
    {
        DataManager.MusicVolume = slider.value;
        data.SaveStuff();
    }
}
