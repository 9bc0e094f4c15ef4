/*
 * A gun that damages only the single nearest enemy on the player's forward ray, with the assisted
 * shot doing the same raycast. It fires on a held touch rather than a release: every frame a touch
 * reports Stationary at its starting position calls Attack. The constructor sets weaponType before
 * GunSetStuff, and only after that reads stats.magazineSize.
 */
using UnityEngine;
using System.Linq;

public class Machinegun : Gun 
{
    public Machinegun()
    {
        weaponType = WeaponType.Machinegun;
        GunSetStuff();
        AmmoLeft = 80;
        BulletsLeftInMagazine = stats.magazineSize;
    }

    protected override void PewPew()
    {
        var hits = Physics.RaycastAll(playerTransform.position, playerTransform.forward, stats.range);
        // Grouping by transform counts an enemy with several colliders once, and ordering by
        // distance lets Take(1) pick the closest.
        var sortedList = hits.Where(p => p.transform.tag == "Enemy").GroupBy(p => p.transform, p => p).OrderBy(g => Distance(g.Key));
        foreach (var group in sortedList.Take(1)) // take amount of enemies hit
        {
            IEnemyHit hit = group.Key.gameObject.GetComponent<IEnemyHit>();
            hit.RecieveHit(stats.damage);
        }
    }

    private float Distance(GameObject enemy) => Vector3.Distance(enemy.transform.position, playerTransform.position);

    private float Distance(Transform enemy) => Vector3.Distance(enemy.position, playerTransform.position);

    protected override void AssistedPewPew()
    {
        PewPew();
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
                case TouchPhase.Stationary:
                    endPos = touch.position;
                    if (endPos == startingPos)
                    {
                        controller.player.Attack();
                    }
                    break;
            }
        }
    }
}
