/*
 * An Imp enemy driven by a small state machine whose current state sits in the state field. Start
 * plays a spawn sound and a laugh in a coroutine, and only then installs IdleState. Until that
 * happens, Update, EveryHalfSecond and the other callers that check for null do nothing. Idle
 * polls enemyController for a ranged token. ArcaneMissiles fires a short volley, returns that
 * token and polls for a melee token. Melee walks forward every frame, deals contact damage and now
 * and then drops back to Idle. Every transition goes through SwitchTo, and all state coroutines
 * run on the Imp itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

public class Imp : Enemy
{
    /// <summary>
    /// Stays null until StartImp finishes its sound sequence, which is why several callers use null
    /// checks or ?. on it.
    /// </summary>
    ImpState state;
    protected override void Start()
    {
        enemyType = EnemyType.Imp;
        base.Start();
        StartCoroutine(StartImp());
    }

    public override int XPValue()
    {
        return 20;
    }

    public override int ScoreValue()
    {
        return 70;
    }

    public override string StateText()
    {
        return state.impStates.ToString();
    }

    protected override void DisposeState()
    {
        state?.Dispose();
    }

    /// <summary>
    /// Every path ends in Idle. Only the ArcaneMissiles state also has its volley coroutine
    /// cancelled first.
    /// </summary>
    public override void StopAttacking()
    {
        //state in melee
        if (state.impStates == ImpStates.Melee)
        {
            SwitchTo(ImpStates.Idle);
            return;
        }
        
        //state in ranged
        if (state.impStates == ImpStates.ArcaneMissiles)
        {
            (state as AMState).StopAttacking();
            SwitchTo(ImpStates.Idle);
            return;
        }
        //else consider it done attacking and move on with your life
        SwitchTo(ImpStates.Idle);
    }

    /// <summary>
    /// Contact damage applies only in Melee and only to a collider named "Player", at most once per
    /// Stats.AttackSpeed seconds. For example, with AttackSpeed 1 and lastAttackTime 10.0, the next
    /// hit can land at Time.time 11.0 or later.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        //state in melee
        if (state?.impStates == ImpStates.Melee) if (col.name == "Player")
            if (Time.time >= Stats.AttackSpeed + lastAttackTime)
            {
                player.ReciveDamage(Stats.Damage);
                lastAttackTime = Time.time;
            }
    }

    /// <summary>
    /// The Imp stays inert for the spawn sound's length, plus 0.5 s, plus the laugh's length, plus
    /// 1 s, before its first state exists.
    /// </summary>
    IEnumerator StartImp()
    {
        var dur = soundManager.PlayNecroSpawned();
        yield return new WaitForSeconds(dur); // those sound play faster than normal
        yield return new WaitForSeconds(0.5f); // needs an offset to not play so fast
        dur = soundManager.PlayImpLaugh();
        yield return new WaitForSeconds(dur); //wait the whole sound play

        yield return new WaitForSeconds(1f);

        state = new IdleState(this); //start the state
    }

    /// <summary>
    /// The old state is disposed before the new one is built, so MeleeState's walk-sound coroutine
    /// stops. Any enum value without a case throws.
    /// </summary>
    private void SwitchTo(ImpStates states)
    {
        Debug.Log("Imp: " + state.impStates + " <color=red>-></color> " + states);
        state.Dispose();
        switch(states)
        {
            case ImpStates.Idle:
                state = new IdleState(this);
                break;
            case ImpStates.ArcaneMissiles:
                state = new AMState(this);
                break;
            case ImpStates.Melee:
                state = new MeleeState(this);
                break;
            default:
                throw new Exception("ImpStates not dealt with in SwitchTo/Imp");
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

    /// <summary>
    /// impStates is set by each subclass constructor and is how StopAttacking and StateText tell
    /// which state is active. Both hooks default to doing nothing.
    /// </summary>
    abstract class ImpState : IDisposable
    {
        protected Imp imp;
        public ImpStates impStates;

        public abstract void Dispose();

        public ImpState(Imp imp)
        {
            this.imp = imp;
        }

        public virtual void UpdateCode()
        {
        }

        public virtual void HalfSecondCode(int i)
        {
        }
    }

    class IdleState : ImpState
    {
        public IdleState(Imp imp): base(imp)
        {
            impStates = ImpStates.Idle;
            // Runs on the Imp rather than the state. Dispose does not stop it, so it ends only
            // through its own yield break after switching.
            imp.StartCoroutine(WaitForRangedToken());
        }

        /// <summary>
        /// Waits 1 s, then asks for a ranged token every 0.5 s until one is granted.
        /// </summary>
        private IEnumerator WaitForRangedToken()
        {
            yield return new WaitForSeconds(1f);

            while(true)
            {
                if (imp.enemyController.RequestAttackToken(imp, EnemyAttackTypes.Ranged))
                {
                    imp.SwitchTo(ImpStates.ArcaneMissiles);
                    yield break;
                }
                yield return new WaitForSeconds(0.5f);
            }
        }

        public override void Dispose()
        {
        }
    }

    class AMState : ImpState
    {
        public AMState(Imp imp): base(imp)
        {
            impStates = ImpStates.ArcaneMissiles;
            rngesus = imp.controller.rngesus;
            enemyController = imp.enemyController;
            soundManager = imp.soundManager;
            // The handle is kept so StopAttacking can cancel the volley midway.
            attackCoroutine = imp.StartCoroutine(ArcaneRoutine());
        }

        private Random rngesus;
        private EnemyController enemyController;
        private EnemySoundManager soundManager;
        private Coroutine attackCoroutine;
        public void StopAttacking()
        {
            imp.StopCoroutine(attackCoroutine);
        }

        IEnumerator ArcaneRoutine()
        {
            imp.MoveForward();

            //shoot 3 to 5 arrows
            for (int i = 0; i < 5; i++)
            {
                // Shots 0 to 2 always fire. From the fourth shot on, each has a 50% chance to end
                // the volley, giving 3, 4 or 5 missiles.
                if (i>2)
                    if (rngesus.NextDouble() < 0.5) break;

                imp.ShootArrow(ProjectileType.ArcaneMissile);
                var dur = soundManager.PlayNecroArcaneMissile();
                // The wait is the sound's length plus 0 to 2 s. For example, a 0.8 s sound and a
                // NextDouble of 0.25 give 0.8 + 0.5 = 1.3 s.
                float timeToWait = (2 * (float)rngesus.NextDouble()) + dur; // arbitrary wait to not spawn as often
                imp.MoveForward();

                yield return new WaitForSeconds(timeToWait);
            }

            // The ranged token is handed back once the volley completes. After a 1 s pause, a
            // melee token is requested every 0.5 s.
            enemyController.ReleaseToken(imp, EnemyAttackTypes.Ranged);

            yield return new WaitForSeconds(1f);

            while (true)
            {
                if (imp.enemyController.RequestAttackToken(imp, EnemyAttackTypes.Melee))
                {
                    imp.SwitchTo(ImpStates.Melee);
                    yield break;
                }
                yield return new WaitForSeconds(0.5f);
            }
        }

        public override void Dispose()
        {
        }
    }

    class MeleeState : ImpState
    {
        public MeleeState(Imp imp):base(imp)
        {
            impStates = ImpStates.Melee;
            soundManager = imp.soundManager;
            rngesus = imp.controller.rngesus;
            WalkCoroutine = imp.StartCoroutine(WalkSound());
        }

        EnemySoundManager soundManager;
        System.Random rngesus;
        Coroutine WalkCoroutine;

        /// <summary>
        /// Skips one frame first. While the Imp walks, it plays the walk sound and waits for its
        /// full length. Otherwise it re-checks every 0.5 s.
        /// </summary>
        IEnumerator WalkSound()
        {
            yield return null;
            while(true)
            {
                if (imp.IsWalking())
                {
                    var dur = soundManager.PlayImpWalk();
                    yield return new WaitForSeconds(dur);
                }
                else
                {
                    yield return new WaitForSeconds(0.5f);
                }
            }
        }

        /// <summary>
        /// Walk speed is reduced on every tick. Leaving melee needs three things: a distance over
        /// 6, i divisible by a random 1 to 14, and a 10% roll. For example, with randomCount 5 and
        /// i = 20, 20 % 5 == 0, so the 10% roll is made.
        /// </summary>
        public override void HalfSecondCode(int i)
        {
            imp.DiminishWalkSpeed();

            //leave melee
            if (imp.DistanceToPlayer() > 6)
            {
                // (int)(15 * NextDouble()) yields 0 to 14. A 0 would make i % randomCount throw
                // DivideByZeroException.
                int randomCount = (int)(15 * rngesus.NextDouble());
                randomCount = randomCount == 0 ? 15 : randomCount; // just in case randomCount == 0
                if (i % (randomCount) == 0)
                    if (rngesus.NextDouble() < 0.1)
                    {
                        // the random chance avoids weird situations
                        // when impossible to get there (you are running away)
                        imp.enemyController.ReleaseToken(imp, EnemyAttackTypes.Melee);
                        imp.SwitchTo(ImpStates.Idle);
                    }
            }
        }

        /// <summary>
        /// Pushes the Imp forward every frame while in melee.
        /// </summary>
        public override void UpdateCode()
        {
            imp.MoveForward();
        }

        public override void Dispose()
        {
            // Only the walk-sound coroutine needs stopping here. The damage comes from
            // OnTriggerStay, not from a coroutine.
            imp.StopCoroutine(WalkCoroutine);
        }
    }
}
