/*
 * Owns one AudioSource per PlayerSounds value, created in Init, and plays clips chosen from
 * DataManager's clip arrays. Each category has its own source, so a new sound in a category cuts
 * off the previous one there while other categories keep playing. General sounds go through
 * PlaySound. Weapons, packs and the heartbeat have their own entry points, and PlaySound throws
 * when asked for those three. Two endless coroutines run alongside: one plays steps at a rate tied
 * to the player's walk speed, and one loops the heartbeat.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

/// <summary>
/// This class is to manage all the sounds the player will do. It has the same amount number and index of sources as the PlayerSound enum.
/// To play sounds, there are the PlaySound and PlaySpecificSound functions.
/// To play specific sounds like the gun, there are specific functions in this class for that.
/// </summary>
public class PlayerSoundManager : MonoBehaviour {
    Random rngesus;
    public DataManager dataManager;

    /// <summary>
    /// Indexed by (int)PlayerSounds, which assumes the enum members are numbered from 0 without
    /// gaps. The entries stay empty until Init fills them.
    /// </summary>
    public AudioSource[] sources = new AudioSource[numberOfSources];
    public static int numberOfSources = Enum.GetNames(typeof(PlayerSounds)).Length;

    Player player;
    /// <summary>
    /// isPlaying and isFast record which heartbeat loop, if any, is running, so repeated calls with
    /// the same speed do nothing.
    /// </summary>
    bool isPlaying;
    bool isFast;
    Coroutine HBCoroutine;
    /// <summary>
    /// The random generator and DataManager come from the controller. Every Play method uses them,
    /// so Init has to run first.
    /// </summary>
    public void Init(WeaponType gun, Controller controller) {
        rngesus = controller.rngesus;
        dataManager = controller.dataManager;
        //Instantiate Sources trough code & add them to the array
        player = gameObject.GetComponent<Player>();
        for (int i = 0; i < numberOfSources; i++) {
            sources[i] = gameObject.AddComponent<AudioSource>();
        }
        
        // The step loop starts here and runs for the component's lifetime.
        StartCoroutine(StepSound());

    }


    /// <summary>
    /// Plays a randomly chosen clip from the clips on the source of <paramref name="playerSounds"/>.
    /// </summary>
    /// <param name="playerSounds"></param>
    /// <param name="clips"></param>
    /// <param name="volume"></param>
    /// <returns>Clip length</returns>
    public float PlaySpecificSound(PlayerSounds playerSounds, AudioClip[] clips, float volume = 1f) {

        var source = sources[(int)playerSounds];

        // Next(n) returns a value from 0 to n-1. An empty array gives 0, which then fails as an
        // index.
        int index = rngesus.Next(clips.Length);
        // Stopping first restarts the category's source, so the newest clip replaces any that is
        // still playing.
        source.Stop();
        source.clip = clips[index];
        source.volume = volume;
        source.Play();
        return clips[index].length;
    }

    /// <summary>
    /// Plays the clip on the source of <paramref name="playerSounds"/>.
    /// </summary>
    /// <param name="playerSounds"></param>
    /// <param name="clip"></param>
    /// <param name="volume"></param>
    /// <returns>Clip length</returns>
    public float PlaySpecificSound(PlayerSounds playerSounds, AudioClip clip, float volume = 1f) {

        var source = sources[(int)playerSounds];
        source.Stop();
        source.clip = clip;
        source.volume = volume;
        source.Play();
        return clip.length;
    }

    /// <summary>
    /// This plays a sound, chooses a soundclip based on <paramref name="soundToPlay"/>. So it won't work on PlayerSounds, which have specific functions.
    /// </summary>
    /// <param name="soundToPlay"></param>
    /// <returns>length of the clip</returns>
    public float PlaySound(PlayerSounds soundToPlay) {
        AudioClip[] clipsToPlay = null;
        switch (soundToPlay) {
            case PlayerSounds.weapon:
                // Weapon, pack and heartbeat sounds need extra input, a clip set or a loop, that
                // this switch does not choose. Asking PlaySound for them throws.
                throw new Exception($"You're not supposed to be calling PlaySound on {soundToPlay.ToString()}, there's another function for that");
            case PlayerSounds.steps:
                clipsToPlay = dataManager.PlayerStepSound;
                break;
            case PlayerSounds.damaged:
                clipsToPlay = dataManager.PlayerDamagedSound;
                break;
            case PlayerSounds.death:
                clipsToPlay = dataManager.PlayerDeathSound;
                break;
            case PlayerSounds.CantReload:
                clipsToPlay = dataManager.PlayerCantReloadSound;
                break;
            case PlayerSounds.crossDoor:
                clipsToPlay = dataManager.PlayerCrossDoorSound;
                break;
            case PlayerSounds.finishLevel:
                clipsToPlay = dataManager.PlayerFinishLevelSound;
                break;
            case PlayerSounds.packCollected:
                throw new Exception($"You're not supposed to be calling PlaySound on {soundToPlay.ToString()}, use PlayPackSound instead");
            case PlayerSounds.Heartbeat:
                throw new Exception($"You're not supposed to be calling PlaySound on {soundToPlay.ToString()}, use PlayHeartBeatSound instead");
            case PlayerSounds.UseHealthpack:
                clipsToPlay = dataManager.PlayerUseHealthpackSound;
                break;
            default:
                throw new Exception("PlayerSound not dealt with in PlaySound/PSM");
        }
        return PlaySpecificSound(soundToPlay, clipsToPlay);
    }

    public void StopSound(PlayerSounds soundToPlay) {
        sources[(int)soundToPlay].Stop();
    }

    public bool IsPlaying(PlayerSounds soundToPlay) {
        return sources[(int)soundToPlay].isPlaying;
    }

    public IEnumerator StepSound() {
        sources[(int)PlayerSounds.steps].volume = 0.5f;
        // Checks every frame. While the player walks, a step plays and the next check waits (2 +
        // speed/10) / speed seconds. At speed 5 that is 2.5/5 = 0.5 s, and at speed 10 it is 3/10
        // = 0.3 s, so faster walking gives quicker steps.
        while (true) {
            if (player.IsWalking()) {
                PlaySound(PlayerSounds.steps);
                float wait = (2 + player.WalkSpeed / 10) / player.WalkSpeed;
                yield return new WaitForSeconds(wait);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Plays the Heartbeat looping sound.
    /// </summary>
    /// <param name="fast">fast or slow</param>
    public void PlayHeartBeatSound(bool fast) {
        // If a loop is already running at the requested speed, nothing happens. If it runs at the
        // other speed, it is stopped and replaced. StopHeartbeatSound clears isPlaying, so the
        // flag is set again afterwards.
        if (isPlaying) {
            if (fast != isFast) { // If we're playing the wrong sound, change it
                StopHeartbeatSound();
                isPlaying = true;
                isFast = fast;
                HBCoroutine = StartCoroutine(HBSound(fast));
            }
        } else { // Is not playing the correct sound or any sound at all.
            isPlaying = true;
            isFast = fast;
            HBCoroutine = StartCoroutine(HBSound(fast));
        }
    }
    public void StopHeartbeatSound() {
        // HBCoroutine is null until the first heartbeat starts, and the call is skipped in that
        // case.
        if (HBCoroutine != null) {
            StopCoroutine(HBCoroutine);
        }
        // Only the coroutine stops here. A clip already playing on the Heartbeat source runs to
        // its end.
        isPlaying = false;
    }

    IEnumerator HBSound(bool fast) {
        AudioClip[] clip = fast ? dataManager.PlayerHeartbeatFastSound : dataManager.PlayerHeartbeatSlowSound;
        // Waits one frame, then repeats a random clip from the set, waiting each clip's length
        // before the next.
        yield return null;
        while (true) {
            float dur = PlaySpecificSound(PlayerSounds.Heartbeat, clip, 1);
            yield return new WaitForSeconds(dur);
        }
    }

    /// <summary>
    /// Play a specific pack sound.
    /// </summary>
    /// <param name="packType"></param>
    public void PlayPackSound(LootDrops packType) {
        AudioClip[] clips;
        switch (packType) {
            case LootDrops.ammopack:
                clips = dataManager.ammoPackSound;
                break;
            case LootDrops.healthpack:
                clips = dataManager.healthPackSound;
                break;
            case LootDrops.coin:
                clips = dataManager.coinSound;
                break;
            default:
                throw new Exception($"Calling PlayPackSound on a not dealt with packtype {packType.ToString()}");
        }
        PlaySpecificSound(PlayerSounds.packCollected, clips);
    }

    public void PlayIxtabs3Counter(int i) {
        // The count i runs from 1 to 3 and picks clip i-1. The clip plays on the UseHealthpack
        // source, so it replaces a healthpack sound.
        PlaySpecificSound(PlayerSounds.UseHealthpack, dataManager.PlayerIxtabsSound[i-1]);
    }

    #region Weapons
    /// <summary>
    /// Every weapon clip shares the single weapon source, so a reload sound cuts off a shot and the
    /// other way round.
    /// </summary>
    float PlayWeaponSound(AudioClip[] audioClip, float volume = 1f) {
        int index = rngesus.Next(audioClip.Length);
        Debug.Log(audioClip.Length);
        Debug.Log(index);
        var gunSound = audioClip[index];
        return PlaySpecificSound(PlayerSounds.weapon, gunSound, volume);
    }
    public void PlayReloadSound(WeaponType weaponType) {
        switch (weaponType) {
            case WeaponType.Machinegun:
                MachinegunReloadingSound();
                break;
            case WeaponType.Revolver:
                RevolverReloadSound();
                break;
            case WeaponType.Shotgun:
                ShotgunReloadSound();
                break;
            // Bow and Slingshot are accepted but play nothing on reload. Any other weapon type
            // throws.
            case WeaponType.Bow:
                break;
            case WeaponType.Slingshot:
                break;
            default:
                throw new Exception("Calling PlayReloadSound from an unreloadable weaponType or forgot to add weaponType to PlayReloadSound/PSM");
        }
    }

    public void PlayAttackSound(WeaponType weaponType) {
        switch (weaponType) {
            case WeaponType.Sword:
                SwordSwingSound();
                break;
            case WeaponType.Spear:
                SpearStabSound();
                break;
            case WeaponType.Bow:
                BowReleaseSound();
                break;
            case WeaponType.Machinegun:
                MachinegunShootingSound();
                break;
            case WeaponType.Slingshot:
                SlingshotReleasingSound();
                break;
            case WeaponType.Shotgun:
                ShotgunShootSound();
                break;
            case WeaponType.Revolver:
                RevolverShootSound();
                break;
            default:
                throw new Exception("Weapon type not dealt with in PlayAttackSound/PlayerSoundManager");
        }
    }

    public float RevolverShootSound() {
        return PlayWeaponSound(dataManager.RevolverShootSound);
    }

    public float RevolverReloadSound() {
        return PlayWeaponSound(dataManager.RevolverReloadSound);
    }

    public float ShotgunShootSound() {
        return PlayWeaponSound(dataManager.ShotgunShootSound, 0.5f);
    }

    public float ShotgunReloadSound() {
        return PlayWeaponSound(dataManager.ShotgunReloadSound);
    }

    public float BowChargingSound() {
        return PlayWeaponSound(dataManager.BowChargingSound);
    }

    public float BowReleaseSound() {
        return PlayWeaponSound(dataManager.BowReleaseSound);
    }

    public float MachinegunReloadingSound() {
        return PlayWeaponSound(dataManager.MachinegunShootingReloading);
    }

    public float SlingshotChargingSound() {
        return PlayWeaponSound(dataManager.SlingshotChargingSound);
    }

    public float SlingshotReleasingSound() {
        return PlayWeaponSound(dataManager.SlingshotReleasingSound);
    }

    public float SpearStabSound() {
        return PlayWeaponSound(dataManager.SpearStabSound);
    }

    public float SwordSwingSound() {
        return PlayWeaponSound(dataManager.SwordSwingSound);
    }

    public float MachinegunShootingSound() {

        // A machine-gun burst starts a clip only when the weapon source is silent, so rapid
        // attacks don't restart it. The method returns 0 when it skipped playing.
        if (!IsPlaying(PlayerSounds.weapon)) {
            return PlayWeaponSound(dataManager.MachinegunShootingSound);
        }
        return 0;
    }
    #endregion Weapons
}
