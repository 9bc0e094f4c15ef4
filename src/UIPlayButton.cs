/*
 * Starts a game in the set PlayMode when the player owns any weapon or the mode is Tutorial;
 * otherwise the press does nothing.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class UIPlayButton : MonoBehaviour
{

    CanvasManager cm;
    DataManager data;
    

    public PlayMode storyMode;
    void Start()
    {
        cm = GameObject.Find("Canvases").GetComponent<CanvasManager> ();
        data = cm.dataManager;
    }

    public void Play()
    {
        if(data.things.weaponsThePlayerHas.Any() || storyMode == PlayMode.Tutorial)
        {
            cm.Play(storyMode, null);
        }
    }


}
