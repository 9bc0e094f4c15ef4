/*
 * Shared magazine and reserve logic for ranged weapons. Attack fires through the subclass's plain
 * or aim-assisted shot, chosen by difficulty, and uses up one round. An empty magazine triggers
 * Reload, whose coroutine blocks shooting, moves rounds from the reserve into the magazine and
 * updates the game canvas when done.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public abstract class Gun : Weapon
{
    protected bool aimAssist;
    protected bool canShoot = true;
    public int AmmoLeft { get; protected set; }
    public int BulletsLeftInMagazine { get; protected set; }

    protected void GunSetStuff()
    {
        SetStuff();
        if (controller.difficulty == DifficultyLevel.Easy || controller.difficulty == DifficultyLevel.Medium )
        {
            aimAssist = true;
        }
        else
        {
            aimAssist = false;
        }
    }

    public override bool Attack()
    {
        if (canShoot && BulletsLeftInMagazine > 0)
        {
            if (aimAssist)
            {
                AssistedPewPew();
            }
            else
            {
                PewPew();
            }

            BulletsLeftInMagazine -= 1;
            // Firing the last round schedules a reload after one second, while attacking with an
            // empty magazine reloads at once.
            if (BulletsLeftInMagazine <= 0)
            {
                Reload(1f);
            }
            return true;
        }
        else if (BulletsLeftInMagazine <= 0)
        {
            Reload();
            return false;
        }
        return false;
    }

    protected abstract void PewPew();

    protected abstract void AssistedPewPew();

    public override void Reload(float waitTime = 0)
    {
        mb.StartCoroutine(Reloading(waitTime));
    }

    /// <summary>
    /// canShoot drops only after waitTime, and the coroutine then waits reloadTime minus waitTime,
    /// so shooting resumes reloadTime after Reload was called. For example, with a magazine of 10,
    /// a reserve of 40 and 3 loaded, 7 are moved, giving 10 loaded and 33 in reserve.
    /// </summary>
    IEnumerator Reloading(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        canShoot = false;
        if (stats.magazineSize < AmmoLeft)
        {
            int tempI = stats.magazineSize - BulletsLeftInMagazine;
            BulletsLeftInMagazine = stats.magazineSize;
            AmmoLeft -= tempI;
            psm.PlayReloadSound(weaponType);
        }
        else if (AmmoLeft <= stats.magazineSize && AmmoLeft > 0)
        {
            int tempI = Mathf.Min(stats.magazineSize - BulletsLeftInMagazine, AmmoLeft);
            BulletsLeftInMagazine += tempI;
            AmmoLeft -= tempI;
            psm.PlayReloadSound(weaponType);
        }
        else if(AmmoLeft == 0)
        {
            psm.PlaySound(PlayerSounds.CantReload);
        }
        yield return new WaitForSeconds(stats.reloadTime - waitTime);
        canShoot = true;
        controller.UpdateGameCanvas();
        
    }

    /// <summary>
    /// Adds one ammo pack, capped at maxAmmo: with 35 left, a pack of 10 and a cap of 40, the
    /// result is 40.
    /// </summary>
    public void IncreaseAmmo()
    {
        if (AmmoLeft + stats.AmmoPackIncrease <= stats.maxAmmo)
        {
            AmmoLeft += stats.AmmoPackIncrease;
        }
        else
        {
            AmmoLeft = stats.maxAmmo;
        }

        controller.UpdateGameCanvas();
    }

    public void SetAmmo(int i)
    {
        if (i <= stats.maxAmmo)
        {
            AmmoLeft = i;
        }
        else
        {
            AmmoLeft = stats.maxAmmo;
        }

        // Without a controller, the value is still stored but the canvas update is skipped.
        if (controller == null)
        {
            return;
        }

        controller.UpdateGameCanvas();
    }

    /// <summary>
    /// Shows the magazine count, then the reserve, such as "7/33".
    /// </summary>
    protected string BasicGunAmmoText => BulletsLeftInMagazine + "/" + AmmoLeft;
    protected string BowAmmoText => AmmoLeft.ToString();

    public override string AmmoText()
    {
        return BasicGunAmmoText;
    }
}
