/*
 * A gun that must be charged by holding a touch before it fires a projectile. Touch-down starts a
 * charging coroutine that plays a sound and marks the shot charged after stats.AttackSpeed
 * seconds. Lifting the finger stops the coroutine, then fires only if the shot is charged and the
 * touch did not move; otherwise it cuts the sound. Each shot spawns an Arrow prefab that is handed
 * the damage and direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Slingshot : Gun
{
    private Coroutine chargingCoroutine;
    public bool chargedUp;
    public Slingshot()
    {
        weaponType = WeaponType.Slingshot;
        GunSetStuff();
        AmmoLeft = 40;
        BulletsLeftInMagazine = stats.magazineSize;
    }

    protected override void PewPew()
    {
        ShootStone();
    }

    protected override void AssistedPewPew()
    {
        // when the weapon is supposed to shoot automatically for you
        ShootStone();
    }

    private void ShootStone()
    {
        Transform playerTransform = controller.player.transform;
        Quaternion projectileRotation = Quaternion.LookRotation(playerTransform.forward, Vector3.up);
        GameObject projectile = Object.Instantiate(Resources.Load("Prefabs/Arrow", typeof(GameObject)), playerTransform.position, projectileRotation) as GameObject;
        projectile.GetComponent<ArrowScript>().Init(stats.damage, playerTransform.forward, controller, ProjectileType.Arrow, false);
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
                    // The coroutine runs on the controller because this class is not a
                    // MonoBehaviour and cannot start one itself; without canShoot nothing charges.
                    if (canShoot)
                        chargingCoroutine = controller.StartCoroutine(Charging());
                    break;
                case TouchPhase.Ended:
                    endPos = touch.position;
                    if (chargingCoroutine != null) controller.StopCoroutine(chargingCoroutine);
                    // Releasing early leaves chargedUp false, so the charge sound is stopped
                    // instead of firing.
                    if (endPos == startingPos && chargedUp)
                    {
                        controller.player.Attack();
                    }
                    else
                    {
                        psm.StopSound(PlayerSounds.weapon);
                    }
                    chargedUp = false;
                    break;
            }
        }
    }

    private IEnumerator Charging()
    {
        psm.SlingshotChargingSound();
        yield return new WaitForSeconds(stats.AttackSpeed);
        chargedUp = true;
    }

    public override string AmmoText() => BowAmmoText;
}
