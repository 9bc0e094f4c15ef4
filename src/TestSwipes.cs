/*
 * Tints an image by the direction of a Fire1 drag: the press position is stored, and on release
 * the drag vector and its normalized form are shown and classified.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestSwipes : MonoBehaviour
{
    private Vector2 startingPos;
    private Vector2 endPos;
    private Vector2 currentSwipe;
    private Vector2 normSwipe;
    public Text lolhaha;
    public Image img;

    private void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            startingPos = Input.mousePosition;
        }
        if (Input.GetButtonUp("Fire1"))
        {
            endPos = Input.mousePosition;
            currentSwipe = endPos - startingPos;
            normSwipe = currentSwipe;
            normSwipe.Normalize();
            lolhaha.text = "Swipe\n" + currentSwipe + "\n" + normSwipe;

            // The first match wins. A normalized component above 0.9 keeps the swipe within about
            // 26 degrees of the axis. The length test uses integer division, so a 1080-pixel-high
            // screen needs over 180 pixels upward.
            if (normSwipe.y > 0.9f && currentSwipe.y > Screen.height / 6)
            {
                img.color = Color.red;
            }
            else if (normSwipe.y < -0.9f && currentSwipe.y < -Screen.height / 6)
            {
                img.color = Color.green;
            }
            else if (normSwipe.x < -0.9f && currentSwipe.x < -Screen.width / 4)
            {
                img.color = Color.blue;
            }
            else if (normSwipe.x > 0.9f && currentSwipe.x > Screen.width / 4)
            {
                img.color = Color.yellow;
            }
            else
                img.color = Color.white;
        }
    }
}
