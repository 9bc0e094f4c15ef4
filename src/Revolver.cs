/*
 * A gun whose shot reaches the two nearest enemies on the player's forward ray. Its aim-assist
 * shot picks targets from the enemy list by angle instead of raycasting. It fires on a tap, so the
 * touch must end at exactly the position it began.
 */
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Revolver : Gun
{
    /// <summary>
    /// Half-width in degrees of the aim-assist cone. An enemy 59.7° off forward truncates to 59 and
    /// qualifies, while one at 60° or more does not.
    /// </summary>
    private readonly int defaultAngle = 60;
    
    public Revolver()
    {
        weaponType = WeaponType.Revolver;
        GunSetStuff();
        AmmoLeft = 42;
        BulletsLeftInMagazine = stats.magazineSize;
    }

    protected override void PewPew()
    {
        var hits = Physics.RaycastAll(playerTransform.position, playerTransform.forward, stats.range);
        var sortedList = hits.Where(p => p.transform.tag == "Enemy").GroupBy(p => p.transform, p => p).OrderBy(g => Distance(g.Key));
        // Take(2) after distance ordering hits at most the two closest distinct enemies, and fewer
        // when fewer lie on the ray.
        foreach (var group in sortedList.Take(2)) // take amount of enemies hit
        {
            IEnemyHit hit = group.Key.gameObject.GetComponent<IEnemyHit>();
            hit.RecieveHit(stats.damage);
        }
    }

    protected override void AssistedPewPew()
    {
        // Assisted shots do nothing unless enemies are spawning and the list is non-empty.
        if (controller.enemyController.CurrentlySpawning && controller.enemyController.enemyList.Count > 0)
        {
            // Filters to the cone first, then sorts by distance so the two nearest in front are
            // hit even if they are off the exact forward line.
            var sortedList = controller.enemyController.enemyList.Where(enemy => Angle(enemy) < defaultAngle).OrderBy(enemy => Distance(enemy));

            var hits = sortedList.Take(2);
            
            foreach (var enemie in hits)
            {
                IEnemyHit hit = enemie.GetComponent<IEnemyHit>();
                hit.RecieveHit(stats.damage);
            }
        }
    }

    private int Angle(GameObject enemy) => Mathf.Abs((int)Vector3.Angle(playerTransform.forward, enemy.transform.position - playerTransform.position));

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
