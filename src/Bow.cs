/*
 * A gun whose shot needs a held touch: touching starts a charge that lasts the weapon's
 * AttackSpeed. Releasing at the same screen point after the charge completes calls the player's
 * Attack. ShootArrow spawns one arrow at the player's position, facing the player's forward
 * direction. Ammo and magazine handling come from Gun.
 */
using System.Collections;
using UnityEngine;

public class Bow : Gun
{
    public bool chargedUp = false;
    private Coroutine chargingCoroutine;
    
    public Bow()
    {
        weaponType = WeaponType.Bow;
        GunSetStuff();
        // Starts with 40 arrows in reserve plus a full magazine.
        AmmoLeft = 40;
        BulletsLeftInMagazine = stats.magazineSize;
    }

    protected override void PewPew()
    {
        ShootArrow();
    }

    /// <summary>
    /// Aim assist changes nothing for the bow: both shot paths fire straight along the player's
    /// forward direction.
    /// </summary>
    protected override void AssistedPewPew()
    {
        ShootArrow();
    }

    void ShootArrow()
    {
        Transform player = controller.player.transform;

        Quaternion rot = Quaternion.LookRotation(player.forward, Vector3.up);

        GameObject arrow = Object.Instantiate(Resources.Load("Prefabs/Arrow", typeof(GameObject)), player.position, rot) as GameObject;
        arrow.GetComponent<ArrowScript>().Init(stats.damage, player.forward, controller,ProjectileType.Arrow, false);
    }
    
        
    public override void ManageInput(Touch[] touches)
    {
        foreach (Touch touch in touches)
        {
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    startingPos = touch.position;
                    chargedUp = false;
                    if (canShoot)
                    {
                        chargingCoroutine = controller.StartCoroutine(Charging());
                    }
                    
                    
                    break;
                
                case TouchPhase.Ended:
                    endPos = touch.position;
                    if (chargingCoroutine != null) controller.StopCoroutine(chargingCoroutine);
                    // Any finger movement, or a release before the charge completes, cancels the
                    // shot and stops the charging sound.
                    if (endPos == startingPos && chargedUp)
                    {
                        controller.player.Attack();
                    }
                    else
                    {
                        psm.StopSound(PlayerSounds.weapon);
                    }
                    
                    break;
            }
        }
        
    }

    IEnumerator Charging()
    {
        psm.BowChargingSound();
        yield return new WaitForSeconds(stats.AttackSpeed);
        chargedUp = true;
    }

   public override string AmmoText()
    {
        // Shows only the reserve count, unlike the magazine/reserve text that other guns use.
        return BowAmmoText;
    }
}
