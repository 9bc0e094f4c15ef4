/*
 * Runs a regular corpse enemy as a flat state machine driven from Update and the half-second hook.
 * It waits briefly, walks toward the player, and near the player asks the shared EnemyController
 * for a melee attack token: with a token it keeps pressing forward, otherwise it backs off. It
 * also backs off when too many enemies crowd in front, or when StopAttacking is called during an
 * attack, and returns once the crowd thins. Contact damage in OnTriggerStay works in every state.
 * Each state starts coroutines on the Corpse component and stops them in Dispose, and SwitchTo
 * disposes the old state before building the next.
 */
using System;
using System.Collections;
using UnityEngine;

public class Corpse : Enemy {
    CorpseState state;

    #region <i>MonoBehaviour Methods</i>

    // Use this for initialization
    protected override void Start() {
        // Set before base.Start() so the type is already in place while the base start-up runs.
        enemyType = EnemyType.Corpse;

        base.Start();

        // Built after base.Start(), so until then the null-conditional calls in Update and
        // EveryHalfSecond do nothing.
        state = new IdleState(this);

        soundManager.PlayCorpseSpawned(0.5f, false);
    }

    public override int XPValue() {
        return 15;
    }

    public override int ScoreValue() {
        return 60;
    }

    public override string StateText() {
        return state.corpseStates.ToString();
    }

    protected override void DisposeState() {
        state.Dispose();
    }

    // Hits player once every AttackSpeed time
    void OnTriggerStay(Collider col) {
        // Unlike Cerberus, any state can deal contact damage, limited only by the AttackSpeed
        // cooldown.
        if (col.name == "Player" && Time.time >= Stats.AttackSpeed + lastAttackTime) {
            player.ReciveDamage(Stats.Damage);
            lastAttackTime = Time.time;
        }
    }

    public override void StopAttacking() {
        // Acts only while attacking; in every other state the call does nothing.
        if (state.corpseStates == CorpseStates.Attacking) {
            SwitchTo(CorpseStates.Backwards);
        }
    }

    // Update is called once per frame
    void Update() {
        state?.UpdateCode();
    }

    protected override void EveryHalfSecond(int i) {
        state?.HalfSecondCode(i);
    }

    #endregion

    #region <b><i>Private Methods</i></b>

    void SwitchTo(CorpseStates states) {
        Debug.Log($"{"Corpse: "}{state.corpseStates} <color=red>-></color> {states}");

        // The old state's coroutines must stop first, or its sounds and timed switches would keep
        // running next to the new state.
        state.Dispose();

        switch(states) {
            case CorpseStates.Forwards:
                state = new ForwardState(this);
                break;
            case CorpseStates.Backwards:
                state = new BackState(this);
                break;
            case CorpseStates.Idle:
                state = new IdleState(this);
                break;
            case CorpseStates.Attacking:
                state = new AttackingState(this);
                break;
            default:
                throw new NotImplementedException("CorpseState not implemented in SwitchTo/Corpse");
        }
    }

    #endregion

    #region <b>States</b>

    abstract class CorpseState: IDisposable {
        public CorpseStates corpseStates;

        protected Corpse corpse;

        public CorpseState(Corpse corpse) {
            this.corpse = corpse;
        }

        public abstract void Dispose();

        public virtual void UpdateCode() { }

        public virtual void HalfSecondCode(int i) { }
    }

    /// <summary>
    /// Walks toward the player at MoveForward(1), with idle and walking sounds, until within 5
    /// units.
    /// </summary>
    class ForwardState : CorpseState {
        private EnemyController enemyController;

        private EnemySoundManager soundManager;

        private Coroutine WalkCoroutine;
        private Coroutine IdleCoroutine;

        public ForwardState(Corpse corpse) : base(corpse) {
            corpseStates = CorpseStates.Forwards;
            enemyController = corpse.enemyController;
            soundManager = corpse.soundManager;

            IdleCoroutine = corpse.StartCoroutine(IdleSound());
            WalkCoroutine = corpse.StartCoroutine(WalkSound());
        }

        IEnumerator IdleSound() {
            yield return null;

            while (true) {
                yield return new WaitForSeconds(1);

                var dur = soundManager.PlayCorpseIdle();
                yield return new WaitForSeconds(dur);
            }
        }

        IEnumerator WalkSound() {
            yield return null;

            while (true) {
                if (corpse.IsWalking()) {
                    var dur = soundManager.PlayCorpseWalking();
                    yield return new WaitForSeconds(dur);
                } else {
                    yield return new WaitForSeconds(0.5f);
                }
            }
        }

        public override void HalfSecondCode(int i) {
            // Called on every tick while advancing; BackState calls ResetSpeed on entry.
            corpse.DiminishWalkSpeed();
            
            if (corpse.DistanceToPlayer() < 5) {
                // With a melee token granted by the shared controller the corpse attacks; without
                // one it retreats instead of waiting close by.
                if (enemyController.RequestAttackToken(corpse, EnemyAttackTypes.Melee)) {
                    corpse.SwitchTo(CorpseStates.Attacking);
                    // Return after each switch because this state is already disposed.
                    return;
                }

                corpse.SwitchTo(CorpseStates.Backwards);
                return;
            }
        }

        public override void UpdateCode() {
            corpse.MoveForward(1);
        }

        public override void Dispose() {
            corpse.StopCoroutine(WalkCoroutine);
            corpse.StopCoroutine(IdleCoroutine);
        }
    }

    class BackState : CorpseState {
        private EnemySoundManager soundManager;

        private Coroutine WalkCoroutine;
        private Coroutine BackCoroutine;

        public BackState(Corpse corpse) : base(corpse) {
            corpseStates = CorpseStates.Backwards;

            // Retreating calls ResetSpeed on entry, after the DiminishWalkSpeed calls made while
            // advancing or attacking.
            corpse.ResetSpeed();
            
            soundManager = corpse.soundManager;
            
            BackCoroutine = corpse.StartCoroutine(BackRoutine());
            WalkCoroutine = corpse.StartCoroutine(WalkSound());
        }

        IEnumerator WalkSound() {
            yield return null;

            while (true) {
                if (corpse.IsWalking()) {
                    var dur = soundManager.PlayCorpseWalking(0.5f, true);
                    yield return new WaitForSeconds(dur);
                } else {
                    yield return new WaitForSeconds(0.5f);
                }
            }
        }

        IEnumerator BackRoutine() {
            // Retreats for at least 3 seconds before it checks anything.
            yield return new WaitForSeconds(3);

            while (true) {
                // Re-checked every half second. The threshold differs from AttackingState's "more
                // than 5", so exactly 5 enemies in front neither ends a retreat nor starts one; at
                // 4 it walks forward again.
                if (corpse.NumEnemiesInFront() < 5) {
                    corpse.SwitchTo(CorpseStates.Forwards);
                    yield break;
                }

                yield return new WaitForSeconds(0.5f);
            }
        }
        
        public override void UpdateCode() {
            corpse.MoveBack(0.5f);
        }

        public override void Dispose() {
            corpse.StopCoroutine(WalkCoroutine);
            corpse.StopCoroutine(BackCoroutine);
        }
    }

    class IdleState : CorpseState {
        public IdleState(Corpse corpse) : base(corpse) {
            corpseStates = CorpseStates.Idle;

            // The handle is not kept because Dispose has nothing to stop; the coroutine ends by
            // calling SwitchTo itself after one second.
            corpse.StartCoroutine(WaitToStart());
        }

        IEnumerator WaitToStart() {
            yield return new WaitForSeconds(1);
            corpse.SwitchTo(CorpseStates.Forwards);
        }

        public override void Dispose() { }
    }

    /// <summary>
    /// Keeps pressing forward with the melee token until the crowd in front grows too large or
    /// StopAttacking is called.
    /// </summary>
    class AttackingState : CorpseState {
        private EnemyController enemyController;

        private EnemySoundManager soundManager;

        private Coroutine WalkCoroutine;
        private Coroutine IdleCoroutine;

        public AttackingState(Corpse corpse) : base(corpse) {
            corpseStates = CorpseStates.Attacking;
            enemyController = corpse.enemyController;
            soundManager = corpse.soundManager;

            IdleCoroutine = corpse.StartCoroutine(IdleSound());
            WalkCoroutine = corpse.StartCoroutine(WalkSound());
        }

        IEnumerator IdleSound() {
            yield return null;

            while (true) {
                yield return new WaitForSeconds(1);

                var dur = soundManager.PlayCorpseIdle();
                yield return new WaitForSeconds(dur);
            }
        }

        IEnumerator WalkSound() {
            yield return null;

            while (true) {
                if (corpse.IsWalking()) {
                    var dur = soundManager.PlayCorpseWalking();
                    yield return new WaitForSeconds(dur);
                } else {
                    yield return new WaitForSeconds(0.5f);
                }
            }
        }

        public override void HalfSecondCode(int i) {
            corpse.DiminishWalkSpeed();
            
            if (corpse.NumEnemiesInFront() > 5) {
                corpse.SwitchTo(CorpseStates.Backwards);
                // The token is handed back to the controller so another enemy can take it; the
                // switch has already disposed this state, but the corpse reference stays valid.
                enemyController.ReleaseToken(corpse, EnemyAttackTypes.Melee);
                return;
            }
        }

        public override void UpdateCode() {
            corpse.MoveForward(1);
        }

        public override void Dispose() {
            corpse.StopCoroutine(WalkCoroutine);
            corpse.StopCoroutine(IdleCoroutine);
        }
    }

    #endregion
}
