/*
 * Plays randomly chosen enemy sound clips as 3D audio on this object, one at a time. Init must run
 * first: it caches the shared random generator from the GameManager's Controller and the
 * DataManager whose clip arrays every play method reads. Each named play method hands one array to
 * PlaySound. PlaySound stops every sound this component still has playing, adds a fresh
 * AudioSource for the new clip and starts a coroutine that removes and destroys that source once
 * it stops. The damaged-sound methods are private and are reached through the two PlayDamagedSound
 * overloads, which map an enemy or boss type to its clip array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySoundManager : MonoBehaviour
{
    /// <summary>
    /// This is the same generator object the Controller holds, so each draw here also advances the
    /// sequence the rest of the game reads from it.
    /// </summary>
    System.Random rngesus;

    DataManager dataManager;

    /// <summary>
    /// Must be called before any play method, because until then both cached fields are null and
    /// PlaySound throws. Both objects are found by exact name, and if either is missing the
    /// GetComponent call on the null result throws.
    /// </summary>
    public void Init()
    {
        rngesus = GameObject.Find("GameManager").GetComponent<Controller>().rngesus;
        dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
    }

    /// <summary>
    /// Holds the sources started by PlaySound that have not yet been cleaned up. StopSounds walks
    /// this list, and DestroySourceCoroutine is the only place entries leave it.
    /// </summary>
    List<AudioSource> sourceList = new List<AudioSource>();

    /// <summary>
    /// Returns the chosen clip's length in seconds, which is its full play time since the source
    /// never loops. A null array throws on Length. An empty array makes Next(0) return 0 and the
    /// indexing throws, after the earlier sounds have already been stopped.
    /// </summary>
    float PlaySound(AudioClip[] audioClip, float volume, bool logarithicRolloff)
    {
        // Stopping first keeps one manager from layering sounds, so a new walk sound cuts off an
        // attack sound that is still playing. The stopped sources are not removed here: their own
        // cleanup coroutines see isPlaying turn false and remove them.
        StopSounds();
        int randomIndex = rngesus.Next(audioClip.Length);
        AudioClip clipToPlay = audioClip[randomIndex];
        // Each sound gets its own AudioSource component on this object, so its settings and
        // cleanup are independent of any other sound.
        AudioSource source = gameObject.AddComponent<AudioSource>();
        sourceList.Add(source);
        source.spatialize = true;
        // A blend of 1 makes the sound fully 3D, so its loudness depends on the distance to the
        // listener and the rolloff mode set below takes effect.
        source.spatialBlend = 1f;
        source.playOnAwake = false;
        source.loop = false;
        source.rolloffMode = logarithicRolloff ? AudioRolloffMode.Logarithmic : AudioRolloffMode.Linear;
        source.volume = volume;
        source.clip = clipToPlay;
        source.Play();
        StartCoroutine(DestroySourceCoroutine(source));
        return clipToPlay.length;
    }

    void StopSounds()
    {
        foreach (AudioSource source in sourceList)
        {
            source.Stop();
        }
    }

    /// <summary>
    /// Checks isPlaying once per frame. When the clip ends, or StopSounds stops it, the source
    /// leaves sourceList and the component is destroyed. Removing it before Destroy means a later
    /// StopSounds never calls Stop on a destroyed source.
    /// </summary>
    IEnumerator DestroySourceCoroutine(AudioSource audioSource)
    {
        yield return new WaitWhile(() => audioSource.isPlaying);
        sourceList.Remove(audioSource);
        Destroy(audioSource);
    }

    /// <summary>
    /// The private damaged wrappers are called only from PlayDamagedSound, which always passes the
    /// defaults of volume 1 and logarithmic rolloff.
    /// </summary>
    float PlayCorpseDamaged(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.CorpseDamagedSound, volume, logarithicRolloff);
    }

    /// <summary>
    /// Every public Play wrapper has this shape: it picks one clip at random from its DataManager
    /// array, stops any sound this manager is playing and returns the new clip's length. Callers
    /// may lower the volume or switch to linear rolloff.
    /// </summary>
    public float PlayCorpseIdle(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.CorpseIdleSound, volume, logarithicRolloff);
    }

    public float PlayCorpseSpawned(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.CorpseSpawnedSound, volume, logarithicRolloff);
    }

    public float PlayCorpseWalking(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.CorpseWalkingSound, volume, logarithicRolloff);
    }

    float PlaySkeletonDamaged(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.SkeletonDamagedSound, volume, logarithicRolloff);
    }

    public float PlaySkeletonWalk(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.SkeletonWalkSound, volume, logarithicRolloff);
    }

    public float PlaySkeletonDrawSword(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.SkeletonDrawSwordSound, volume, logarithicRolloff);
    }

    public float PlaySkeletonAttackWithSword(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.SkeletonAttackWithSwordSound, volume, logarithicRolloff);
    }

    public float PlaySkeletonBowCharging(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.SkeletonBowChargingSound, volume, logarithicRolloff);
    }

    public float PlaySkeletonShootArrow(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.SkeletonShootArrowSound, volume, logarithicRolloff);
    }

    float PlaySpiderDamaged(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.SpiderDamagedSound, volume, logarithicRolloff);
    }

    public float PlaySpiderSpawned(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.SpiderSpawnedSound, volume, logarithicRolloff);
    }

    public float PlaySpiderIdle(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.SpiderIdleSound, volume, logarithicRolloff);
    }

    public float PlaySpiderWalk(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.SpiderWalkSound, volume, logarithicRolloff);
    }

    public float PlaySpiderShootWeb(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.SpiderShootWebSound, volume, logarithicRolloff);
    }

    /// <summary>
    /// The int default 1 converts to 1f, so this wrapper behaves like the ones declared with 1f.
    /// </summary>
    public float PlaySpiderMelee(float volume = 1, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.SpiderMeleeSound, volume, logarithicRolloff);
    }

    float PlayStoneGolemDamaged(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.StoneGolemDamagedSound, volume, logarithicRolloff);
    }
    
    public float PlayStoneGolemSpawned(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.StoneGolemSpawnedSound, volume, logarithicRolloff);
    }

    public float PlayStoneGolemWalk(float volume = 1, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.StoneGolemWalkSound, volume, logarithicRolloff);
    }

    public float PlayStoneGolemMelee(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.StoneGolemMeleeSound, volume, logarithicRolloff);
    }

    float PlayVampireDamaged(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.VampireDamagedSound, volume, logarithicRolloff);
    }

    public float PlayVampireSpawned(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.VampireSpawnedSound, volume, logarithicRolloff);
    }

    public float PlayVampireIdleWalk(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.VampireIdleWalkSound, volume, logarithicRolloff);
    }

    public float PlayVampireAttackWalk(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.VampireAttackWalkSound, volume, logarithicRolloff);
    }

    public float PlayVampireBite(float volume = 1, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.VampireBiteSound, volume, logarithicRolloff);
    }

    public float PlayVampireTeleport(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.VampireTeleportSound, volume, logarithicRolloff);
    }

    float PlayNecroDamaged(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.NecroDamagedSound, volume, logarithicRolloff);
    }

    public float PlayNecroSpawned(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.NecroSpawnedSound, volume, logarithicRolloff);
    }

    public float PlayNecroStartSummonEnemy(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.NecroStartSummonSound, volume, logarithicRolloff);
    }

    public float PlayNecroSummonEnemy(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.NecroSummonSound, volume, logarithicRolloff);
    }

    public float PlayNecroArcaneMissile(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.NecroArcaneMissileSound, volume, logarithicRolloff);
    }

    public float PlayNecroSiphonBlood(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.NecroSiphonBloodSound, volume, logarithicRolloff);
    }

    float PlayImpDamaged(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.ImpDamagedSound, volume, logarithicRolloff);
    }

    public float PlayImpLaugh(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.ImpLaughSound, volume, logarithicRolloff);
    }

    public float PlayImpMelee(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.ImpMeleeSound, volume, logarithicRolloff);
    }

    public float PlayImpWalk(float volume = 1, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.ImpWalkSound, volume, logarithicRolloff);
    }

    float PlayCerberusDamaged(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.CerberusDamagedSound, volume, logarithicRolloff);
    }

    public float PlayCerberusBite(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.CerberusBiteSound, volume, logarithicRolloff);
    }

    public float PlayCerberusDash(float volume = 1, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.CerberusDashSound, volume, logarithicRolloff);
    }

    public float PlayCerberusHowl(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.CerberusHowlSound, volume, logarithicRolloff);
    }
    
    public float PlayCerberusRoar(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.CerberusRoarSound, volume, logarithicRolloff);
    }

    public float PlayCerberusSpawned(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.CerberusSpawnedSound, volume, logarithicRolloff);
    }

    public float PlayCerberusWalk(float volume = 1, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.CerberusWalkSound, volume, logarithicRolloff);
    }

    float PlayBasiliskDamaged(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.BasiliskDamagedSound, volume, logarithicRolloff);
    }

    public float PlayBasiliskBite(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.BasiliskBiteSound, volume, logarithicRolloff);
    }

    public float PlayBasiliskIdle(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.BasiliskIdleSound, volume, logarithicRolloff);
    }

    public float PlayBasiliskSpawned(float volume = 1f, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.BasiliskSpawnedSound, volume, logarithicRolloff);
    }

    public float PlayBasiliskWalk(float volume = 1, bool logarithicRolloff = true)
    {
        return PlaySound(dataManager.BasiliskWalkSound, volume, logarithicRolloff);
    }

    /// <summary>
    /// Maps an enemy type to its private damaged wrapper. Any EnemyType other than these seven,
    /// including an undefined value, falls through to the throw after the switch.
    /// </summary>
    public float PlayDamagedSound(EnemyType enemyType)
    {
        switch (enemyType)
        {
            case EnemyType.Corpse:
                return PlayCorpseDamaged();
            case EnemyType.Spider:
                return PlaySpiderDamaged();
            case EnemyType.Vampire:
                return PlayVampireDamaged();
            case EnemyType.Skeleton:
                return PlaySkeletonDamaged();
            case EnemyType.Necromancer:
                return PlayNecroDamaged();
            case EnemyType.StoneGolem:
                return PlayStoneGolemDamaged();
            case EnemyType.Imp:
                return PlayImpDamaged();
        }
        throw new Exception("Enemy type not dealt with in PlayDamageSound/EnemySoundManager");
    }

    /// <summary>
    /// Boss counterpart of the overload above: Cerberus and Basilisk are the only mapped values,
    /// and any other BossType throws.
    /// </summary>
    public float PlayDamagedSound(BossType bossType)
    {
        switch (bossType)
        {
            case BossType.Cerberus:
                return PlayCerberusDamaged();
            case BossType.Basilisk:
                return PlayBasiliskDamaged();
        }
        throw new Exception("BossType not dealt with in PlayDamageSound/EnemySoundManager");
    }

    /// <summary>
    /// Picks one of the five spawn arrays uniformly, and PlaySound then picks a clip inside it.
    /// Because of these two draws, a clip's odds depend on the size of its array. For example, with
    /// two corpse clips and four spider clips, each corpse clip has 1/5 × 1/2 = 1/10 and each
    /// spider clip 1/5 × 1/4 = 1/20.
    /// </summary>
    public float RandomSpawnSound()
    {
        List<AudioClip[]> clipList = new List<AudioClip[]>()
        {
            dataManager.CorpseSpawnedSound,
            dataManager.SpiderSpawnedSound,
            dataManager.StoneGolemSpawnedSound,
            dataManager.NecroSpawnedSound,
            dataManager.VampireSpawnedSound
        };

        int randIndex = rngesus.Next(clipList.Count);
        return PlaySound(clipList[randIndex], 1f, true);
    }
}
