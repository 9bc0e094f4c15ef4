/*
 * A melee weapon whose damage comes from a spawned sword object that hits by collision. The
 * constructor runs SetStuff first because the controller and stats come from there. It then
 * parents the sword prefab to the player and passes the damage to its SwordItem, which handles
 * every swing.
 */
using UnityEngine;

public class Sword : Melee
{
    private SwordItem sword;

    public Sword()
    {
        weaponType = WeaponType.Sword;
        SetStuff();
        GameObject swordHolder = (GameObject)Resources.Load("Prefabs/Sword", typeof(GameObject));
        GameObject swordInstance = Object.Instantiate(swordHolder, controller.player.transform.position, Quaternion.identity);
        swordInstance.transform.SetParent(controller.player.transform);
        // The prefab must hold SwordItem on the first child of its first child.
        sword = swordInstance.transform.GetChild(0).GetChild(0).GetComponent<SwordItem>();
        sword.Init(stats.damage, controller);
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
        sword.Swing();

    }
}
