/*
 * Sends the CanvasManager to the canvas chosen in the inspector when this button fires.
 */
using UnityEngine;

public class UIChangeCanvasButton : MonoBehaviour {

    private CanvasManager cm;

    public CanvasEnum destination;

    void Start() {
        cm = GameObject.Find("Canvases").GetComponent<CanvasManager>();
    }
    public void ChangeCanvas() {
        cm.ChangeCanvas(destination);
    }

}
