/*
 * A gun that fires a fan of pellet rays, each giving a share of the weapon damage to the nearest
 * enemy it meets. Plain and assisted shots behave alike. Firing needs a tap that ends where it
 * began.
 */
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Shotgun : Gun
{
    private int pelletCount = 20;
    private int dmgPerPellet;

    public Shotgun()
    {
        weaponType = WeaponType.Shotgun;
        GunSetStuff();
        AmmoLeft = 21;
        BulletsLeftInMagazine = stats.magazineSize;
        // This is integer division. Damage 50 gives 2 per pellet, so 20 pellets total 40, and any
        // damage under 20 gives 0 per pellet.
        dmgPerPellet = stats.damage / pelletCount;
    }

    protected override void PewPew()
    {
        ShotgunShot();
    }

    protected override void AssistedPewPew()
    {
        ShotgunShot();
    }

    private void ShotgunShot()
    {
        for (int i = 0; i < pelletCount; i++)
        {
            // The yaw for pellet i is -20 + 2i, so the 20 pellets span -20° to +18° in 2° steps
            // around the player's forward.
            var rotation = Quaternion.Euler(0, -20 + 2 * i, 0);
            var direction = rotation * controller.player.transform.forward;
            var hits = Physics.RaycastAll(playerTransform.position, direction, stats.range);

            var sortedList = hits.Where(p => p.transform.tag == "Enemy").GroupBy(p => p.transform, p => p).OrderBy(g => Distance(g.Key));
            // Each pellet stops at its nearest enemy, but one enemy can take several pellets from
            // the same shot.
            foreach (var group in sortedList.Take(1)) // take amount of enemies hit
            {
                IEnemyHit hit = group.Key.gameObject.GetComponent<IEnemyHit>();
                hit.RecieveHit(dmgPerPellet);
            }
        }
    }

    private float Distance(GameObject enemy) => Vector3.Distance(enemy.transform.position, playerTransform.position);

    private float Distance(Transform enemy) => Vector3.Distance(enemy.position, playerTransform.position);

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
}
