/*
 * Runs the Cerberus boss as a two-level state machine: the outer state is a phase and each phase
 * holds its own substate. Update and the half-second hook forward into the current phase, which
 * forwards into its substate. Substates change themselves through their parent phase's SwitchTo,
 * and the first phase moves to the second once health is at or below 50 percent. Every state
 * starts its sound and timer coroutines on the Cerberus component, and its Dispose stops them, so
 * the old state must be disposed before its replacement is built. Contact bites are handled in
 * OnTriggerStay and only count during an Attacking substate.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = System.Random;

public class Cerberus : Enemy {
    /// <summary>
    /// Null until Start builds the first phase, which is why Update and EveryHalfSecond use the
    /// null-conditional call.
    /// </summary>
    PhaseState state;

    #region <i>MonoBehaviour Methods</i>

    // Use this for initialization
    protected override void Start() {
        // Set before base.Start() so both values are already in place while the base start-up
        // runs.
        isBoss = true;
        bossType = BossType.Cerberus;

        base.Start();

        // Called after base.Start(), so it acts on whatever the base set-up has left in place.
        ChangeBodySize(2f);

        RageSoundAfterDamage = () => soundManager.PlayCerberusRoar();

        // The first phase starts in its Idle substate, which waits one second before circling.
        state = new FirstPhaseState(this);

        soundManager.PlayCerberusSpawned();
    }

    public override int ScoreValue() {
        return 200;
    }

    public override int XPValue() {
        return 500;
    }

    public override string StateText() {
        // Reports only the phase, not the substate inside it.
        return state.phaseStates.ToString();
    }

    protected override void DisposeState() {
        state?.Dispose();
    }

    public override void StopAttacking() {
    }

    // Hits player once every AttackSpeed time
    void OnTriggerStay(Collider col) {
        // Contact from anything whose name is not exactly "Player" is ignored.
        if (col.name != "Player") return;

        // The phase enum is checked before each cast; each phase constructor sets that enum, so
        // the as-cast matches and is not null. In any non-Attacking substate contact does no
        // damage.
        if (state.phaseStates == CerberusPhaseStates.FirstPhase &&
            (state as FirstPhaseState).subState.firstStates == CerberusFirstPhaseStates.Attacking) {
            // Cooldown check: with AttackSpeed 1.5 and lastAttackTime 10, the next bite can land
            // once Time.time reaches 11.5. After a bite the first phase backs off (Retrocede)
            // while the second phase circles again (CircleBack).
            if (Time.time >= Stats.AttackSpeed + lastAttackTime) {
                player.ReciveDamage(Stats.Damage);
                soundManager.PlayCerberusBite(1f, true);
                lastAttackTime = Time.time;

                (state as FirstPhaseState).SwitchTo(CerberusFirstPhaseStates.Retrocede);
            }
        }
        else if (state.phaseStates == CerberusPhaseStates.SecondPhase &&
                 (state as SecondPhaseState).subState.secondStates == CerberusSecondPhaseStates.Attacking) {
            if (Time.time >= Stats.AttackSpeed + lastAttackTime) {
                player.ReciveDamage(Stats.Damage);
                soundManager.PlayCerberusBite(1f, true);
                lastAttackTime = Time.time;

                (state as SecondPhaseState).SwitchTo(CerberusSecondPhaseStates.CircleBack);
            }
        }
    }

    // Update is called once per frame
    void Update() {
        // Ticks the phase every frame; movement happens here, decisions in HalfSecondCode.
        state?.UpdateCode();
    }

    protected override void EveryHalfSecond(int i) {
        // The int from the base hook is passed down unchanged; no shown state reads it.
        state?.HalfSecondCode(i);
    }

    #endregion

    #region <b><i>Private Methods</i></b>

    void SwitchTo(CerberusPhaseStates states) {
        Debug.Log($"{"Cerberus: "}{state.phaseStates} <color=red>-></color> {states}");

        // Disposing the old phase also disposes its substate, stopping its coroutines and any dash
        // before the new phase starts its own.
        state.Dispose();

        switch (states) {
            case CerberusPhaseStates.FirstPhase:
                state = new FirstPhaseState(this);
                break;
            case CerberusPhaseStates.SecondPhase:
                state = new SecondPhaseState(this);
                break;
            default:
                // Any enum value without a case fails loudly, leaving the disposed old state
                // assigned.
                throw new Exception("CerberusStates type not dealt with on SwitchTo/Cerberus");
        }
    }

    #endregion

    #region <b>States</b>

    /// <summary>
    /// Base for the two phases; phaseStates is the tag OnTriggerStay and StateText read to tell
    /// which subclass is current.
    /// </summary>
    abstract class PhaseState: IDisposable {
        public CerberusPhaseStates phaseStates;

        protected Cerberus cerberus;

        public PhaseState(Cerberus cerberus) {
            this.cerberus = cerberus;
        }

        public abstract void Dispose();

        public virtual void UpdateCode() { }

        public virtual void HalfSecondCode(int i) { }
    }

    #region <i>First Phase</i>

    /// <summary>
    /// First phase: Idle, then Circle, with random switches to a dash Attacking; a bite sends it to
    /// Retrocede until far away, then back to Circle.
    /// </summary>
    class FirstPhaseState : PhaseState {
        public FirstState subState;

        public FirstPhaseState(Cerberus cerberus) : base(cerberus) {
            phaseStates = CerberusPhaseStates.FirstPhase;
            
            subState = new IdleState(cerberus, this);
        }

        public override void Dispose() {
            subState?.Dispose();
        }

        public override void UpdateCode() {
            subState?.UpdateCode();
        }

        public override void HalfSecondCode(int i) {
            // Checked on every half-second tick before the substate runs; at 50 percent or lower
            // the whole phase is replaced. Nothing in this file switches back to the first phase.
            if (cerberus.HealthPercentage <= 50) {
                cerberus.SwitchTo(CerberusPhaseStates.SecondPhase);
                // Return at once: this phase and its substate are already disposed, so the
                // substate must not tick.
                return;
            }

            subState?.HalfSecondCode(i);
        }

        public void SwitchTo(CerberusFirstPhaseStates states) {
            Debug.Log($"{"Cerberus: "}{ToString()} : {subState.firstStates} <color=red>-></color> {states}");

            // The old substate is disposed first so its coroutines and dash stop before the new
            // substate starts its own.
            subState.Dispose();

            switch (states) {
                case CerberusFirstPhaseStates.Idle:
                    subState = new IdleState(cerberus, this);
                    break;
                case CerberusFirstPhaseStates.Circle:
                    subState = new CircleState(cerberus, this);
                    break;
                case CerberusFirstPhaseStates.Attacking:
                    subState = new AttackingState(cerberus, this);
                    break;
                case CerberusFirstPhaseStates.Retrocede:
                    subState = new RetrocedeState(cerberus, this);
                    break;
                default:
                    throw new Exception("FirstPhaseStates type not dealt with on SwitchTo/FirstPhaseState");
            }
        }

        /// <summary>
        /// Base for first-phase substates; parentState lets a substate request its own replacement.
        /// </summary>
        public abstract class FirstState: IDisposable {
            protected FirstPhaseState parentState;

            public CerberusFirstPhaseStates firstStates;

            protected Cerberus cerberus;

            public FirstState(Cerberus cerberus, FirstPhaseState cerberusState) {
                this.cerberus = cerberus;
                parentState = cerberusState;
            }

            public abstract void Dispose();

            public virtual void UpdateCode() { }

            public virtual void HalfSecondCode(int i) { }
        }
        
        class IdleState : FirstState {
            private Coroutine coroutine;

            public IdleState(Cerberus cerberus, FirstPhaseState cerberusState) : base(cerberus, cerberusState) {
                firstStates = CerberusFirstPhaseStates.Idle;

                // The coroutine runs on the Cerberus component, so Dispose must stop it through
                // that same component.
                coroutine = cerberus.StartCoroutine(WaitToStart());
            }

            IEnumerator WaitToStart() {
                yield return new WaitForSeconds(1);
                // Ends the idle wait by replacing this substate, which disposes it from inside its
                // own coroutine as its last step.
                parentState.SwitchTo(CerberusFirstPhaseStates.Circle);
            }

            public override void Dispose() {
                cerberus.StopCoroutine(coroutine);
            }
        }

        /// <summary>
        /// Strafes sideways while creeping forward, with walk and howl sounds, and picks at random
        /// when to dash.
        /// </summary>
        class CircleState : FirstState {
            Random rngesus;

            bool movingLeft;

            private EnemyController enemyController;

            private EnemySoundManager soundManager;

            private Coroutine WalkCoroutine;
            private Coroutine IdleCororutine;

            public CircleState(Cerberus cerberus, FirstPhaseState cerberusState) : base(cerberus, cerberusState) {
                // Shares the controller's random generator rather than creating its own.
                rngesus = cerberus.controller.rngesus;
                enemyController = cerberus.enemyController;
                soundManager = cerberus.soundManager;

                firstStates = CerberusFirstPhaseStates.Circle;

                WalkCoroutine = cerberus.StartCoroutine(WalkSound());
                IdleCororutine = cerberus.StartCoroutine(IdleSound());
            }

            IEnumerator WalkSound() {
                // Waits one frame before the first sound.
                yield return null;

                while (true) {
                    // While walking, the next check waits for the whole walk clip; otherwise it
                    // polls again after 0.2 seconds.
                    if (cerberus.IsWalking()) {
                        var dur = soundManager.PlayCerberusWalk();
                        yield return new WaitForSeconds(dur);
                    } else {
                        yield return new WaitForSeconds(0.2f);
                    }
                }
            }

            IEnumerator IdleSound() {
                yield return null;

                while (true) {
                    // Next(4) yields 0 to 3, so the pause before each howl is a whole number of
                    // seconds from 1 to 4, followed by the clip's own length.
                    var rnd = rngesus.Next(4);
                    yield return new WaitForSeconds(1+rnd);

                    var dur = soundManager.PlayCerberusHowl();
                    yield return new WaitForSeconds(dur);
                }
            }

            public override void UpdateCode() {
                // movingLeft starts false and is only flipped by HalfSecondCode.
                cerberus.MoveSides(movingLeft);

                cerberus.MoveForward(0.5f);
            }

            public override void HalfSecondCode(int i) {
                // One draw decides both checks below; the ranges above 0.9 and below 0.1 do not
                // overlap, so a tick can flip direction or attack but never both. For example 0.95
                // flips, 0.05 attacks and 0.5 does nothing.
                var rnd = (float)rngesus.NextDouble();

                if (rnd > 0.9f) {
                    movingLeft = !movingLeft;
                }

                if (rnd < 0.1f) {
                    // About a one in ten chance per half-second tick.
                    parentState.SwitchTo(CerberusFirstPhaseStates.Attacking);
                    return;
                }
            }

            public override void Dispose() {
                cerberus.StopCoroutine(IdleCororutine);
                cerberus.StopCoroutine(WalkCoroutine);
            }
        }

        /// <summary>
        /// Roars and dashes at the player; it leaves when the dash ends or when a bite in
        /// OnTriggerStay sends it to Retrocede.
        /// </summary>
        class AttackingState : FirstState {
            private EnemySoundManager soundManager;

            private Coroutine WalkCoroutine;

            public AttackingState(Cerberus cerberus, FirstPhaseState cerberusState) : base(cerberus, cerberusState) {
                soundManager = cerberus.soundManager;

                firstStates = CerberusFirstPhaseStates.Attacking;

                soundManager.PlayCerberusRoar();
                
                cerberus.Dash(4);

                WalkCoroutine = cerberus.StartCoroutine(WalkSound());
            }

            /// <summary>
            /// Plays the dash clip rather than the walk clip, and polls every 0.1 seconds while not
            /// moving.
            /// </summary>
            IEnumerator WalkSound() {
                yield return null;

                while (true) {
                    if (cerberus.IsWalking()) {
                        var dur = soundManager.PlayCerberusDash();
                        yield return new WaitForSeconds(dur);
                    } else {
                        yield return new WaitForSeconds(0.1f);
                    }
                }
            }

            public override void HalfSecondCode(int i) {
                // Checked every half second, so the switch back to Circle can lag the end of the
                // dash by up to one tick.
                if (!cerberus.isDashing) {
                    parentState.SwitchTo(CerberusFirstPhaseStates.Circle);
                    return;
                }
            }

            public override void Dispose() {
                // Stops the dash on any exit, including a bite or a phase change mid-dash.
                cerberus.StopDash();
                cerberus.StopCoroutine(WalkCoroutine);
            }
        }

        /// <summary>
        /// Backs away at MoveBack(2) after a bite until more than 17 units from the player, then
        /// circles again.
        /// </summary>
        class RetrocedeState : FirstState {
            Random rngesus;
            private EnemySoundManager soundManager;

            private Coroutine WalkCoroutine;
            private Coroutine IdleCororutine;

            public RetrocedeState(Cerberus cerberus, FirstPhaseState cerberusState) : base(cerberus, cerberusState) {
                soundManager = cerberus.soundManager;
                rngesus = cerberus.controller.rngesus;

                firstStates = CerberusFirstPhaseStates.Retrocede;

                WalkCoroutine = cerberus.StartCoroutine(WalkSound());
                IdleCororutine = cerberus.StartCoroutine(IdleSound());
            }

            IEnumerator WalkSound() {
                yield return null;

                while (true) {
                    if (cerberus.IsWalking()) {
                        var dur = soundManager.PlayCerberusWalk();
                        yield return new WaitForSeconds(dur);
                    } else {
                        yield return new WaitForSeconds(0.5f);
                    }
                }
            }

            IEnumerator IdleSound() {
                yield return null;

                while (true) {
                    var rnd = rngesus.Next(4);
                    // Howls here are spaced further apart than while circling: 2 to 5 seconds plus
                    // the clip's length.
                    yield return new WaitForSeconds(2 + rnd);

                    var dur = soundManager.PlayCerberusHowl();
                    yield return new WaitForSeconds(dur);
                }
            }

            public override void UpdateCode() {
                cerberus.MoveBack(2);
            }

            public override void HalfSecondCode(int i) {
                if (cerberus.DistanceToPlayer() > 17f) {
                    parentState.SwitchTo(CerberusFirstPhaseStates.Circle);
                    return;
                }
            }

            public override void Dispose() {
                cerberus.StopCoroutine(IdleCororutine);
                cerberus.StopCoroutine(WalkCoroutine);
            }
        }

    }

    #endregion

    #region <i>Second Phase</i>

    /// <summary>
    /// Second phase: Idle for two seconds, then CircleBack, which keeps a middle distance and
    /// dashes when the player gets close or at random; a bite or a finished dash returns to
    /// CircleBack.
    /// </summary>
    class SecondPhaseState : PhaseState {
        public SecondState subState;

        public SecondPhaseState(Cerberus cerberus) : base(cerberus) {
            phaseStates = CerberusPhaseStates.SecondPhase;
            
            // Refers to the second phase's own nested IdleState, not the first phase's class of
            // the same name.
            subState = new IdleState(cerberus, this);
        }

        public override void Dispose() {
            subState?.Dispose();
        }

        public override void UpdateCode() {
            subState?.UpdateCode();
        }

        /// <summary>
        /// No health check here, so this phase lasts for the rest of the fight.
        /// </summary>
        public override void HalfSecondCode(int i) {
            subState?.HalfSecondCode(i);
        }

        public void SwitchTo(CerberusSecondPhaseStates states) {
            Debug.Log($"{"Cerberus: "}{ToString()} : {subState.secondStates} <color=red>-></color> {states}");

            subState.Dispose();

            switch (states) {
                case CerberusSecondPhaseStates.Idle:
                    subState = new IdleState(cerberus, this);
                    break;
                case CerberusSecondPhaseStates.CircleBack:
                    subState = new CircleState(cerberus, this);
                    break;
                case CerberusSecondPhaseStates.Attacking:
                    subState = new AttackingState(cerberus, this);
                    break;
                default:
                    throw new Exception("FirstPhaseStates type not dealt with on SwitchTo/FirstPhaseState");
            }
        }

        /// <summary>
        /// Same shape as FirstState, but bound to SecondPhaseState and its enum.
        /// </summary>
        public abstract class SecondState: IDisposable {
            protected SecondPhaseState parentState;

            public CerberusSecondPhaseStates secondStates;

            protected Cerberus cerberus;

            public SecondState(Cerberus cerberus, SecondPhaseState cerberusState) {
                this.cerberus = cerberus;
                parentState = cerberusState;
            }

            public abstract void Dispose();

            public virtual void UpdateCode() { }

            public virtual void HalfSecondCode(int i) { }
        }

        class IdleState : SecondState {
            private Coroutine coroutine;

            public IdleState(Cerberus cerberus, SecondPhaseState cerberusState) : base(cerberus, cerberusState) {
                secondStates = CerberusSecondPhaseStates.Idle;

                coroutine = cerberus.StartCoroutine(WaitToStart());
            }

            IEnumerator WaitToStart() {
                // A two-second pause here, against one second in the first phase.
                yield return new WaitForSeconds(2);
                parentState.SwitchTo(CerberusSecondPhaseStates.CircleBack);
            }

            public override void Dispose() {
                cerberus.StopCoroutine(coroutine);
            }
        }

        class CircleState : SecondState {
            Random rngesus;

            bool movingLeft;
            /// <summary>
            /// Starts false, so the boss backs away until the first half-second tick decides a
            /// direction.
            /// </summary>
            bool movingForward;

            private EnemyController enemyController;

            private EnemySoundManager soundManager;

            private Coroutine WalkCoroutine;
            private Coroutine IdleCororutine;

            public CircleState(Cerberus cerberus, SecondPhaseState cerberusState) : base(cerberus, cerberusState) {
                rngesus = cerberus.controller.rngesus;
                soundManager = cerberus.soundManager;
                enemyController = cerberus.enemyController;

                secondStates = CerberusSecondPhaseStates.CircleBack;

                WalkCoroutine = cerberus.StartCoroutine(WalkSound());
                IdleCororutine = cerberus.StartCoroutine(IdleSound());
            }
            
            IEnumerator WalkSound() {
                yield return null;

                while (true) {
                    if (cerberus.IsWalking()) {
                        var dur = soundManager.PlayCerberusWalk();
                        yield return new WaitForSeconds(dur);
                    } else {
                        yield return new WaitForSeconds(0.5f);
                    }
                }
            }

            IEnumerator IdleSound() {
                yield return null;

                while (true) {
                    var rnd = rngesus.Next(4);
                    yield return new WaitForSeconds(1 + rnd);

                    var dur = soundManager.PlayCerberusHowl();
                    yield return new WaitForSeconds(dur);
                }
            }

            public override void UpdateCode() {
                cerberus.MoveSides(movingLeft);

                if (movingForward) {
                    cerberus.MoveForward(0.5f);
                }
                else {
                    // Backing away at the same 0.5 as the forward approach.
                    cerberus.MoveBack(0.5f);
                }
            }

            public override void HalfSecondCode(int i) {
                var rnd = (float) rngesus.NextDouble();
                // Distance is read once per tick and drives the approach-or-retreat choice below.
                var distance = cerberus.DistanceToPlayer();

                if (rnd > 0.9f) {
                    movingLeft = !movingLeft;
                }

                // Distances between 7 and 10 keep the previous direction. For example 12 sets
                // forward, 8 leaves it forward, 6 sets backward, 2 starts an attack at once.
                if (distance > 10) {
                    movingForward = true;
                } else if (distance < 3) {
                    parentState.SwitchTo(CerberusSecondPhaseStates.Attacking);
                    return;
                } else if (distance < 7) {
                    movingForward = false;
                }

                // A roughly one in twenty chance per tick, checked only if the distance check did
                // not already switch.
                if (rnd < 0.05) {
                    parentState.SwitchTo(CerberusSecondPhaseStates.Attacking);
                    return;
                }
            }

            public override void Dispose() {
                cerberus.StopCoroutine(IdleCororutine);
                cerberus.StopCoroutine(WalkCoroutine);
            }
        }

        class AttackingState : SecondState {
            private EnemySoundManager soundManager;

            private Coroutine WalkCoroutine;

            public AttackingState(Cerberus cerberus, SecondPhaseState cerberusState) : base(cerberus, cerberusState) {
                soundManager = cerberus.soundManager;

                secondStates = CerberusSecondPhaseStates.Attacking;

                soundManager.PlayCerberusRoar();
                
                // Same dash strength as the first phase; the only difference is where it returns
                // afterwards.
                cerberus.Dash(4);

                WalkCoroutine = cerberus.StartCoroutine(WalkSound());
            }

            IEnumerator WalkSound() {
                yield return null;

                while (true) {
                    if (cerberus.IsWalking()) {
                        var dur = soundManager.PlayCerberusDash();
                        yield return new WaitForSeconds(dur);
                    } else {
                        yield return new WaitForSeconds(0.1f);
                    }
                }
            }

            public override void HalfSecondCode(int i) {
                if (!cerberus.isDashing) {
                    // Return point after a dash in this phase; nothing follows the switch, so no
                    // return is needed.
                    parentState.SwitchTo(CerberusSecondPhaseStates.CircleBack);
                }
            }

            public override void Dispose() {
                // As in the first phase, leaving the state ends any dash still running.
                cerberus.StopDash();
                cerberus.StopCoroutine(WalkCoroutine);
            }
        }
    }

    #endregion

    #endregion
}
