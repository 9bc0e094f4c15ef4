/*
 * A melee weapon that strikes every enemy on the player's forward ray within range, with no cap on
 * how many. It fires on a tap that ends where it began.
 */
using UnityEngine;
using System.Linq;

public class Spear : Melee
{
    public Spear()
    {
        weaponType = WeaponType.Spear;
        SetStuff();
    }

    public override void ManageInput(Touch[] touches)
    {
        foreach (Touch touch in touches)
        {
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    startingPos = touch.position;
                    break;
                case TouchPhase.Ended:
                    endPos = touch.position;
                    if (endPos == startingPos)
                    {
                        controller.player.Attack();
                    }
                    break;
            }
        }
    }

    protected override void SwingMeleeWeapon()
    {
        var hits = Physics.RaycastAll(playerTransform.position, playerTransform.forward, stats.range);
        // Grouping by transform makes an enemy with several colliders take damage once. Unlike the
        // guns, there is no distance ordering or limit.
        var sortedList = hits.Where(p => p.transform.tag == "Enemy").GroupBy(p => p.transform, p => p).Select(g => g);
        foreach (var group in sortedList)
        {
            IEnemyHit hit = group.Key.gameObject.GetComponent<IEnemyHit>();
            hit.RecieveHit(stats.damage);
        }
    }
}
