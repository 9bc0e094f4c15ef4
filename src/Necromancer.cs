/*
 * A rare Necromancer enemy run by a state machine that Start installs right away in Idle. Every
 * half second, IdleState may pick siphon blood, a summon or an arcane missile. Each action state
 * runs one coroutine on the Necromancer and returns to Idle through SwitchTo. Siphon and missile
 * states hold an attack token from enemyController and release it at the end of their coroutine.
 * SwitchTo here replaces the state without calling Dispose and ignores unknown values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = System.Random;

public class Necromancer : Enemy
{
    NecroState state;

    protected override void Start()
    {
        enemyType = EnemyType.Necromancer;
        // Both enemyType and RareEnemy are set before base.Start runs.
        RareEnemy = true;
        base.Start();
        state = new IdleState(this);
        soundManager.PlayNecroSpawned();
    }

    public override int XPValue()
    {
        return 70;
    }

    public override int ScoreValue()
    {
        return 80;
    }

    public override string StateText()
    {
        return state.necroStates.ToString();
    }

    protected override void DisposeState()
    {
        state.Dispose();
    }


    /// <summary>
    /// Only the ArcaneMissiles and SiphonBlood states react, by cancelling their coroutine and
    /// going Idle. Idle and Spawn are left as they are.
    /// </summary>
    public override void StopAttacking()
    {
        //state in ranged
        if (state.necroStates == NecroStates.ArcaneMissiles)
        {
            (state as AMState).StopAttacking();
            SwitchTo(NecroStates.Idle);
            return;
        }
        
        //state siphoning
        if (state.necroStates == NecroStates.SiphonBlood)
        {
            (state as SBState).StopAttacking();
            SwitchTo(NecroStates.Idle);
            return;
        }
    }

    /// <summary>
    /// The previous state is not disposed here. An unmatched value falls to default and keeps the
    /// current state.
    /// </summary>
    private void SwitchTo(NecroStates states)
    {
        Debug.Log("Necro: " + state.necroStates + " <color=red>-></color> " + states);
        switch (states)
        {
            case NecroStates.Idle:
                state = new IdleState(this);
                break;
            case NecroStates.Spawn:
                state = new SpawnState(this);
                break;
            case NecroStates.ArcaneMissiles:
                state = new AMState(this);
                break;
            case NecroStates.SiphonBlood:
                state = new SBState(this);
                break;
            default:
                break;
        }
    }

    void Update()
    {
        if (state == null)
            return;
        state.UpdateCode();
    }
    protected override void EveryHalfSecond(int i)
    {
        if (state == null)
            return;
        state.HalfSecondCode(i);
    }

    abstract class NecroState : IDisposable
    {
        public NecroStates necroStates;

        protected Necromancer necromancer;

        public abstract void Dispose();

        public NecroState(Necromancer necromancer)
        {
            this.necromancer = necromancer;
        }

        public virtual void UpdateCode()
        {
        }

        public virtual void HalfSecondCode(int i)
        {
        }
    }

    /// <summary>
    /// Caches the player, the controller and the random source once, when the state is entered.
    /// </summary>
    class IdleState : NecroState
    {
        Player player;
        EnemyController enemyController;
        Random rngesus;
        public IdleState(Necromancer necromancer) : base(necromancer)
        {
            necroStates = NecroStates.Idle;
            player = necromancer.player;
            enemyController = necromancer.enemyController;
            rngesus = necromancer.controller.rngesus;
        }

        /// <summary>
        /// The checks run in priority order, and the first one that fires returns: siphon, then
        /// spawn, then missiles. Siphon needs player health above 50, prior damage to the
        /// Necromancer, i divisible by a random 1 to 14 (0 becomes 15) and an Ability token.
        /// </summary>
        public override void HalfSecondCode(int i)
        {
            int randomCount = (int)(15 * rngesus.NextDouble());
            randomCount = randomCount == 0 ? 15 : randomCount; // just in case randomCount == 0
            if (player.HealthPercentage > 50)
                if (necromancer.HasBeenDamaged)
                    if (i%(randomCount) == 0) 
                        if (enemyController.RequestAttackToken(necromancer, EnemyAttackTypes.Ability))
                        {
                            necromancer.SwitchTo(NecroStates.SiphonBlood);
                            return;
                        }

            // Spawning needs no token, only fewer than 4 enemies and i a multiple of 14. At i = 56
            // (a multiple of both 14 and 8), spawning wins over missiles when there are fewer than
            // 4 enemies.
            if (enemyController.enemyList.Count() < 4)
                if (i % 14 == 0)
                {
                    necromancer.SwitchTo(NecroStates.Spawn);
                    return;
                }

            // A missile needs a 10% roll, i a multiple of 8 and a granted Ranged token.
            if (rngesus.NextDouble() < 0.1)
                if (i % 8 == 0)
                    if (enemyController.RequestAttackToken(necromancer, EnemyAttackTypes.Ranged))
                    {
                        necromancer.SwitchTo(NecroStates.ArcaneMissiles);
                        return;
                    }
        }

        public override void Dispose()
        {
        }
    }

    class SpawnState : NecroState
    {
        public SpawnState(Necromancer necromancer): base(necromancer)
        {
            necroStates = NecroStates.Spawn;
            // The coroutine starts before enemyController is assigned. This works because its
            // first use comes after the 2 s wait, when the constructor has already finished.
            necromancer.StartCoroutine(StartSpawning());
            enemyController = necromancer.enemyController;
        }

        EnemyController enemyController;

        IEnumerator StartSpawning()
        {
            necromancer.soundManager.PlayNecroStartSummonEnemy();
            yield return new WaitForSeconds(2f);
            necromancer.soundManager.PlayNecroSummonEnemy();
            float randVal = (float)necromancer.controller.rngesus.NextDouble();
            // A roll below 0.5 summons a Skeleton, otherwise a Corpse, so each has even odds.
            EnemyType enemyType = randVal < 0.5f ? EnemyType.Skeleton : EnemyType.Corpse;
            enemyController.enemySpawner.SpawnIndividual(enemyType);

            yield return new WaitForSeconds(1f);

            necromancer.SwitchTo(NecroStates.Idle);
        }

        public override void Dispose()
        {
        }
    }

    class AMState : NecroState
    {
        public AMState(Necromancer necromancer) : base(necromancer)
        {
            necroStates = NecroStates.ArcaneMissiles;
            attackCoroutine = necromancer.StartCoroutine(ShootCoroutine());
        }

        Coroutine attackCoroutine;

        public void StopAttacking()
        {
            necromancer.StopCoroutine(attackCoroutine);
        }

        /// <summary>
        /// Steps forward and waits 1 s before the single missile. After another 1 s it returns the
        /// Ranged token and goes Idle.
        /// </summary>
        IEnumerator ShootCoroutine()
        {
            necromancer.MoveForward();
            yield return new WaitForSeconds(1f);

            necromancer.soundManager.PlayNecroArcaneMissile();
            necromancer.ShootArrow(global::ProjectileType.ArcaneMissile);

            yield return new WaitForSeconds(1f);
            necromancer.enemyController.ReleaseToken(necromancer, EnemyAttackTypes.Ranged);
            necromancer.SwitchTo(NecroStates.Idle);
        }

        public override void Dispose()
        {
        }
    }

    class SBState : NecroState
    {
        public SBState(Necromancer necromancer) : base(necromancer)
        {
            necroStates = NecroStates.SiphonBlood;
            player = necromancer.player;
            attackCoroutine = necromancer.StartCoroutine(SiphonBlood());
        }

        Player player;
        Coroutine attackCoroutine;

        public void StopAttacking()
        {
            necromancer.StopCoroutine(attackCoroutine);
        }

        /// <summary>
        /// After 0.5 s, ten ticks 0.3 s apart each move 1 health from the player to the
        /// Necromancer, 10 in total over about 3 s. Then the Ability token is returned.
        /// </summary>
        IEnumerator SiphonBlood()
        {
            yield return new WaitForSeconds(0.5f);

            necromancer.soundManager.PlayNecroSiphonBlood();
            for (int i = 0; i < 10; i++)
            {
                player.ReciveDamage(1);
                necromancer.Heal(1);
                yield return new WaitForSeconds(0.3f);
            }

            necromancer.enemyController.ReleaseToken(necromancer, EnemyAttackTypes.Ability);
            necromancer.SwitchTo(NecroStates.Idle);
        }

        public override void Dispose()
        {
        }
    }
}
