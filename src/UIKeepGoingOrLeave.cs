/*
 * A button handler that calls either KeepGoing or Leave on the CanvasManager, chosen by the
 * KeepGoing flag.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIKeepGoingOrLeave : MonoBehaviour
{
    CanvasManager cm;
    
    public bool KeepGoing;



    void Start()
    {
        cm = GameObject.Find("Canvases").GetComponent<CanvasManager> ();
    }

    public void PressButton()
    {
        if(KeepGoing)
        {
            cm.KeepGoing();
        }
        else
        {
            cm.Leave();
        }
    }
}
