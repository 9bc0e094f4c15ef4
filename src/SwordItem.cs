/*
 * Swings a sword by rotating its parent pivot around the player, and damages enemies the sword
 * touches. Swing shows the sword and starts a sweep, or reverses a sweep already under way. Update
 * turns the pivot 2° per frame until it leaves the arc, then hides the sword again.
 */
using UnityEngine;

public class SwordItem : MonoBehaviour
{
    private Transform parent; // player
    private int damage;
    private bool isSwinging = false;
    private float radius = 1.5f;
    private int speed = 2;
    private int angle = 70;
    private bool movingLeft = true;

    public void Init(int damage, Controller controller)
    {
        // The pivot is the immediate parent. The sword sits 1.5 units ahead of it on local z, so
        // turning the pivot moves the sword in a circle.
        parent = gameObject.transform.parent;
        this.damage = damage;
        transform.localPosition = new Vector3(0, 0, radius);
        gameObject.SetActive(false);
    }

    public void Swing()
    {
        // A swing during a sweep only flips direction, so the current sweep turns back instead of
        // restarting.
        if (isSwinging)
        {
            movingLeft = !movingLeft;
        }
        else
        {
            gameObject.SetActive(true);
            isSwinging = true;
            movingLeft = true;
            parent.localEulerAngles = new Vector3(0, angle, 0);

        }
    }

    private void Update()
    {
        if (isSwinging)
        {
            if (movingLeft)
            {
                int ang = (int)(parent.localEulerAngles.y - speed);
                parent.localEulerAngles = new Vector3(0, ang, 0);
                // Euler angles read back in 0–360. Starting at 70 and moving left, the yaw passes
                // 0, wraps to 358 and stops once below 290, a 140° arc.
                if (parent.localEulerAngles.y < 360 - angle && parent.localEulerAngles.y > angle)
                {
                    isSwinging = false;
                    gameObject.SetActive(false);
                }
            }
            else // movingRight
            {
                int ang = (int)(parent.localEulerAngles.y + speed);
                parent.localEulerAngles = new Vector3(0, ang, 0);
                if (parent.localEulerAngles.y > angle && parent.localEulerAngles.y < 360 - angle)
                {
                    isSwinging = false;
                    gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Only fires while the sword is active, since it is hidden between swings.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Enemy")
        {
            IEnemyHit hit = col.gameObject.GetComponent<IEnemyHit>();
            hit.RecieveHit(damage);
        }
    }
}
