/*
 * Melee weapon base: Attack runs the subclass swing and always returns true, and ammo displays as
 * infinite.
 */
using UnityEngine;
using UnityEngine.UI;
using static Classes;

public abstract class Melee : Weapon
{
    protected Melee() { }

    public override bool Attack()
    {
        SwingMeleeWeapon();

        return true;
    }

    protected abstract void SwingMeleeWeapon();

    public override string AmmoText() => "∞";
}
