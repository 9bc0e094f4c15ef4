/*
 * Binds a slider to the general volume in DataManager.Volume, loading it at start and saving it
 * through DataManager on each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVolumeSlider : MonoBehaviour
{
    private Slider slider;

    private DataManager data;

    private void Start()
    {
        data = GameObject.Find("DataManager").GetComponent<DataManager>();
        slider = GetComponent<Slider>();
        slider.value = DataManager.Volume;
    }

    public void SliderChanged()
    {
        DataManager.Volume = slider.value;
        data.SaveStuff();
    }
    
}
