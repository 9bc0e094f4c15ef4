/*
 * Common base for all weapons, holding scene references, touch positions and per-type stats. It
 * also has static helpers that map weapon types to instances and to shop items. Subclass
 * constructors set weaponType and then run setup, which loads stats for that type, so weaponType
 * must be assigned before that call.
 */
using UnityEngine;

public abstract class Weapon
{
    protected PlayerSoundManager psm;
    protected Controller controller;
    protected MonoBehaviour mb;

    public WeaponType weaponType;
    protected Vector2 startingPos;
    protected Vector2 endPos;
    protected Vector2 currentSwipe;
    protected Vector2 normSwipe;
    protected Transform playerTransform;

    public Classes.WeaponStats stats { get; protected set; }

    /// <summary>
    /// Needs objects named GameManager and Player in the scene. mb holds the same controller, typed
    /// as a MonoBehaviour.
    /// </summary>
    protected void SetStuff()
    {
        controller = GameObject.Find("GameManager").GetComponent<Controller>();
        psm = GameObject.Find("Player").GetComponent<PlayerSoundManager>();
        mb = controller;
        playerTransform = controller.player.transform;
        stats = DataManager.GetWeaponStats(weaponType);

    }

    /// <summary>
    /// Any subclass that does not override Attack throws when it is used.
    /// </summary>
    public virtual bool Attack()
    {
        throw new System.NotImplementedException("You are calling Attack on Weapon, and you shouldn't. Make sure you're using an actual weapon and not the base class");
    }

    public virtual void Reload(float waitTime = 0)
    {

    }  
    
    /// <summary>
    /// Factory for each supported type. Any other type throws, so a new weapon needs a case here.
    /// </summary>
    public static Weapon WeaponSelect(WeaponType weaponType)
    {
        switch (weaponType)
        {
            case WeaponType.Revolver:
                return new Revolver();
            case WeaponType.Shotgun:
                return new Shotgun();
            case WeaponType.Bow:
                return new Bow();
            case WeaponType.Sword:
                return new Sword();
            case WeaponType.Spear:
                return new Spear();
            case WeaponType.Slingshot:
                return new Slingshot();
            case WeaponType.Machinegun:
                return new Machinegun();
            default: throw new System.Exception("WeaponType not implemented in WeaponSelect/Weapon");

        }
    }

    public static Buyable WeaponTypeToBuyable(WeaponType gunType)
    {
        Buyable result = Buyable.HealthPacks;
        // Matches by enum member name, ignoring case, so the two enums must share names. A type
        // with no matching member throws.
        if(System.Enum.TryParse(gunType.ToString(), true, out result))
        {
            return result;
        }
            
        throw new System.Exception("You're Using WeaponTypeToBuyable on " + gunType.ToString() + " and that is not correct");
    }

    public static WeaponType BuyableToWeaponType(Buyable buyable)
    {
        WeaponType result = WeaponType.Revolver;
        if (System.Enum.TryParse(buyable.ToString(), true, out result))
        {
            return result;
        }
        throw new System.Exception("You're Using BuyableToWeaponType on " + buyable.ToString() + " and that is not correct");
    }

    public abstract void ManageInput(Touch[] touches);

    public abstract string AmmoText();
}
