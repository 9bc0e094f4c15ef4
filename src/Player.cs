/*
 * Runs the player character during a match. Start sets up sound, weapon, health and healthpacks,
 * taking them from the previous match result when the run is continued or from saved inventory
 * otherwise, and leaves the player standing still. Triggers are matched by the other collider's
 * name: they collect packs, finish the level at the lift and switch rooms at doors. The public
 * Move, Attack and SwipeRight methods are called from elsewhere. Changes to ammo, packs or coins
 * are followed by controller.UpdateGameCanvas so the HUD stays current, and every sound goes
 * through the PlayerSoundManager on the same object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : Actor {
    public int HealthpackNumber { get; private set; }
    /// <summary>
    /// Static so that it survives a scene reload. Only outside code writes it, and Start reads it
    /// on a continued run.
    /// </summary>
    public static int KeptGoingHealth { private get; set; }
    public Weapon weapon;
    private PlayerSoundManager soundManager;

    /// <summary>
    /// soundManager.Init must run before any sound call, because the manager creates its
    /// AudioSources there. That includes StopMoving, whose zero speed the step loop reads at once.
    /// </summary>
    protected override void Start() {
        base.Start();
        PlayerHasPickedUpLoot = false;
        soundManager = GetComponent<PlayerSoundManager>();
        soundManager.Init(data.weaponTypeToUse, controller);
        weapon = Weapon.WeaponSelect(data.weaponTypeToUse);
        // On a continued run, healthpacks, health and ammo come from controller.matchResult. On a
        // new run, the chosen number of healthpacks is taken out of the saved inventory.
        if (controller.keptGoing) {
            HealthpackNumber = controller.matchResult.healthpacksLeft;
            Stats.Health = controller.matchResult.HealthLeft;
            if (weapon is Gun gun) {
                gun.SetAmmo(controller.matchResult.AmmoLeft);
            }
        } else {
            HealthpackNumber = data.healthpacksToUse;
            if (controller.playMode != PlayMode.Tutorial) {
                // Tutorial runs give packs without charging the inventory.
                data.things.IncreaseHealthPack(-HealthpackNumber); // Take healthPack from the player
            }
        }
        Stats = new Classes.ActorStats(DataManager.PlayerStats);
        // InitialWalkSpeed and InitialHealth are recorded from the freshly built stats. Move() and
        // MaxWalkSpeed are computed from InitialWalkSpeed.
        InitialWalkSpeed = WalkSpeed;
        InitialHealth = Health;
        if (controller.keptGoing) {
            SetInitialHealth(KeptGoingHealth);
        }
        // Zero speed keeps the player still until Move is called, and IsWalking returns false
        // until then.
        StopMoving();
        controller.UpdateGameCanvas();
    }

    /// <summary>
    /// Static and reset to false in Start, so it reports a pickup within the current scene only.
    /// </summary>
    public static bool PlayerHasPickedUpLoot { get; private set; }

    void OnTriggerEnter(Collider col) {
        switch (col.name) {
            // A pack from a rare enemy gives two healthpacks instead of one. For coins the rare
            // flag is passed on to GainCoins.
            case "Pack":
                Pack pack = col.GetComponent<Pack>();
                PlayerHasPickedUpLoot = true;
                switch (pack.type) {
                    case LootDrops.ammopack:
                        if (weapon is Gun gun) {
                            gun.IncreaseAmmo();
                        }
                        controller.UpdateGameCanvas();
                        soundManager.PlayPackSound(LootDrops.ammopack);
                        break;
                    case LootDrops.healthpack:
                        HealthpackNumber++;
                        if (pack.RareEnemy) {
                            HealthpackNumber++;
                        }
                        soundManager.PlayPackSound(LootDrops.healthpack);
                        controller.UpdateGameCanvas();
                        break;
                    case LootDrops.coin:
                        controller.GainCoins(pack.RareEnemy);
                        soundManager.PlayPackSound(LootDrops.coin);
                        controller.UpdateGameCanvas();
                        break;
                }
                // The pack is destroyed once it has been handled, so it cannot be collected twice.
                Destroy(col.gameObject);
                break;
            case "Lift"://Go to next level
                controller.FinishLevel();
                soundManager.PlaySound(PlayerSounds.finishLevel);
                // The lift is destroyed so that FinishLevel cannot run a second time.
                Destroy(col.gameObject);
                break;
            case "Door":
                DoorScript doorScript = col.GetComponent<DoorScript>();
                // The flag on the door plays the crossing sound only once per door.
                if (!doorScript.hasPlayedOpenSound) {
                    soundManager.PlaySound(PlayerSounds.crossDoor);
                    doorScript.hasPlayedOpenSound = true;
                }
                break;
        }
    }

    private void OnTriggerExit(Collider col) {
        switch (col.name) {
            case "Door":
                // If the player is still inside the current room after leaving the door trigger,
                // they stepped back, and nothing changes. Otherwise the room behind the door
                // becomes the current room and the door is closed.
                if (controller.CheckIfPositionIsInRoom(controller.currentRoom, transform.position)) {
                    break;
                }
                DoorScript doorScript = col.GetComponent<DoorScript>();
                controller.EnterRoom(doorScript.roomAfterDoor);
                doorScript.Close();
                doorScript.SoundLockAfterPlayerCrosses();
                break;
        }
    }

    /// <summary>
    /// Speed is reset on every call. Being slowed subtracts 1: for example, Move(6) while slowed
    /// walks at 5.
    /// </summary>
    public void Move(float speed) {
        WalkSpeed = speed;
        if (isSlowed) {
            WalkSpeed--;
        }
        MoveForward();
    }

    public void Move() {
        WalkSpeed = InitialWalkSpeed;
        if (isSlowed) {
            WalkSpeed--;
        }

        MoveForward();
    }

    public void StopMoving() {
        WalkSpeed = 0;
    }

    void MoveForward() {
        // SimpleMove takes a speed per second along the facing direction and applies gravity
        // itself.
        character.SimpleMove(transform.forward * WalkSpeed);
    }

    public float MaxWalkSpeed => InitialWalkSpeed + 7;

    public bool IsWalking() {
        return WalkSpeed > 0;
    }

    protected override void PlayDamagedSound() {
        StartCoroutine(DamagedSoundEnumerator());
    }
    /// <summary>
    /// Delays the hurt sound by half a second.
    /// </summary>
    private IEnumerator DamagedSoundEnumerator() {
        yield return new WaitForSeconds(0.5f);
        soundManager.PlaySound(PlayerSounds.damaged);
    }

    protected override void OnDeath() {
        soundManager.PlaySound(PlayerSounds.death);
        controller.PlayerDeath();
        Debug.Log("Game Over!");
    }

    protected override void OnRecieveDamage() {
        if (SystemInfo.deviceType == DeviceType.Handheld && data.settings.Vibration) {
            Handheld.Vibrate();
        }
    }


    public event Action HealthChangedEvent;
    protected override void OnHealthChanged() {
        HealthChangedEvent?.Invoke();
        // HealthPercentage of 20 or less gives the fast heartbeat, 21 to 40 the slow one, and
        // above 40 stops it. For example, 35 gives the slow loop.
        if (HealthPercentage <= 20) {
            soundManager.PlayHeartBeatSound(true);
        } else if (HealthPercentage <= 40) {
            soundManager.PlayHeartBeatSound(false);
        } else {
            soundManager.StopHeartbeatSound();
        }
    }

    void UseHealthPack() {
        // Does nothing when no healthpacks are left. Otherwise one pack heals 20.
        if (HealthpackNumber > 0) {
            HealthpackNumber--;
            Heal(20);
            soundManager.PlaySound(PlayerSounds.UseHealthpack);
            controller.UpdateGameCanvas();
        }
    }

    public int ixtabsCounter { get; set; }

    /// <summary>
    /// With IxtabsNecklace owned, a swipe counts toward the necklace effect instead of using a
    /// healthpack. Each swipe plays the clip for its count, and the third swipe triggers
    /// IxtabsDeath.
    /// </summary>
    public void SwipeRight() {
        if (data.HasBossItem(BossItem.IxtabsNecklace)) {
            ixtabsCounter++;
            soundManager.PlayIxtabs3Counter(ixtabsCounter);
            if (ixtabsCounter == 3) {
                controller.IxtabsDeath();
                return;
            }
        } else {
            UseHealthPack();
        }
    }

    public void Attack() {
        // weapon.stats.AttackSpeed acts as the minimum number of seconds between attacks.
        // lastAttackTime moves forward even when weapon.Attack() returns false, so a failed attack
        // still starts the cooldown. The sound plays only on success.
        if (Time.time >= weapon.stats.AttackSpeed + lastAttackTime) {
            if (weapon.Attack()) {
                soundManager.PlayAttackSound(weapon.weaponType);
            }
            lastAttackTime = Time.time;
        }
        controller.UpdateGameCanvas();
    }

    /// <summary>
    /// When is true, the player's walkspeed is reduced by one.
    /// </summary>
    public bool isSlowed { get; private set; } 

    /// <summary>
    /// When hit by some enemies, it slows down the player for a while.
    /// </summary>
    /// <param name="duration"></param>
    public void SetSlowed(float duration) {
        // Hits that arrive while already slowed neither stack nor extend the slow. Only the first
        // hit's duration counts.
        if (!isSlowed) {
            isSlowed = true;
            StartCoroutine(RemoveSlow(duration));
        }
    }

    IEnumerator RemoveSlow(float duration) {
        yield return new WaitForSeconds(duration);
        isSlowed = false;
    }
}
