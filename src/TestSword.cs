/*
 * Swings a sword around its parent's vertical axis on Space, with the sword placed 1.5 units along
 * the parent's local forward axis. Each frame the parent's yaw moves one degree through the front
 * arc between 270 and 90 degrees, and pressing Space mid-swing reverses the direction.
 */
using UnityEngine;

public class TestSword : MonoBehaviour
{
    private Transform parent;
    private bool isSwinging;
    private float radius = 1.5f;
    private int speed = 1;
    private int angle = 90;
    private bool movingLeft = true;
    
    void Start()
    {
        parent = gameObject.transform.parent;
        transform.localPosition = new Vector3(0f, 0f, radius);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            if(isSwinging)
            {
                movingLeft = !movingLeft;
            }
            else
            {
                isSwinging = true;
                movingLeft = true;
                parent.eulerAngles = new Vector3(0, angle, 0);
            }
            
        }



        if(isSwinging)
        {
            if(movingLeft)
            {
                // Yaw reads back in the 0 to 360 range, so from 90 it counts down past 0, wraps to
                // 359, and the swing stops on reaching 269.
                int y = (int)(parent.eulerAngles.y - speed);
                parent.eulerAngles = new Vector3(0, y, 0);
                if(parent.eulerAngles.y < 360-angle )
                {
                    if(parent.eulerAngles.y > angle)
                    {
                        isSwinging = false;
                    }
                }
            }
            else
            {
                // Subtracting 360 gives a negative angle that wraps back, so 300 becomes -59 and
                // reads back as about 301; this sweep stops once it passes 90.
                int y = (int)(parent.eulerAngles.y - 360+ speed);
                parent.eulerAngles = new Vector3(0, y, 0);
                if(parent.eulerAngles.y > angle)
                {
                    if (parent.eulerAngles.y < 360 - angle)
                    {
                        isSwinging = false;
                    }
                }
            }
        }
    }
}
