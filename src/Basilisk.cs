/*
 * Drives the basilisk boss: a head object that spawns a chain of body segments behind it and runs
 * a two-level state machine. The top level holds one of three phase objects, and each phase holds
 * one sub-state that moves the head every frame and may switch to a sibling sub-state every half
 * second. Update and EveryHalfSecond forward to the current phase, which forwards to its
 * sub-state. Health at or below 60 and then 30 percent moves the boss from the first to the second
 * and then the third phase. Every switch disposes the outgoing state first, so its coroutines stop
 * before the replacement starts its own. Contact damage comes from the head while slithering and,
 * in the third phase, from the body segments too.
 */
using System;
using System.Collections;
using UnityEngine;
public class Basilisk : Enemy
{
    /// <summary>
    /// Total segment count including the head at index 0, so the default of 15 spawns 14 extra body
    /// parts in CreateBody; DestroyBody loops over the same count.
    /// </summary>
    public int bodyPartsNumber = 15;
    /// <summary>
    /// Limits the head to one bite per slither run: the Slither sub-states of the first and third
    /// phases reset it to false on entry, and OnTriggerStay sets it on the first contact.
    /// </summary>
    bool alreadyAttackedSlithering = false;
    /// <summary>
    /// Index 0 is the head's own GameObject; each later entry follows the entry before it.
    /// </summary>
    GameObject[] bodyparts;
    /// <summary>
    /// Current phase; null until the end of Start, which is why Update, EveryHalfSecond and
    /// DisposeState check for null.
    /// </summary>
    PhaseState state;
    /// <summary>
    /// Creates the body and the first phase only after base.Start(), since CreateBody uses the
    /// inherited player, controller and Stats members; the first phase begins in its Idle
    /// sub-state, which starts slithering after one second.
    /// </summary>
    protected override void Start()
    {
        isBoss = true;
        bossType = BossType.Basilisk;
        base.Start();
        CreateBody();
        state = new FirstPhaseState(this);

        soundManager.PlayBasiliskSpawned();
    }
    public override int ScoreValue()
    {
        return 200;
    }
    public override int XPValue()
    { 
        return 500;
    }
    /// <summary>
    /// Reports the current phase name, e.g. "SecondPhase"; it needs Start to have already created a
    /// phase.
    /// </summary>
    public override string StateText()
    {
        return state.phaseStates.ToString();
    }
    /// <summary>
    /// Disposing the phase disposes its sub-state, which stops that sub-state's coroutines so none
    /// of them can switch states afterwards.
    /// </summary>
    protected override void DisposeState()
    {
        if (state == null)
            return;
        state.Dispose();
    }
    public override void StopAttacking()
    {
        return;
    }
    /// <summary>
    /// Removes the spawned segments before the base death handling runs; the head itself, index 0,
    /// is not destroyed here.
    /// </summary>
    protected override void OnDeath()
    {
        DestroyBody();
        base.OnDeath();
    }
        #region phases
    /// <summary>
    /// Queried by every body segment on contact: segments hurt the player only while the third
    /// phase is in its Slither sub-state, so in the first phase only the head bites. The cast runs
    /// only after the phase check passes, because &amp;&amp; short-circuits.
    /// </summary>
    public bool CanBodyDealDamage()
    {
        if (state.phaseStates == BasiliskPhaseStates.ThirdPhase && (state as ThirdPhaseState).subState.thirdStates == BasiliskThirdPhaseStates.Slither)
            return true;
        return false;
    }
    /// <summary>
    /// Head contact damage: while the player stays inside the head's trigger during a Slither
    /// sub-state, the first frame of contact deals one bite, records lastAttackTime and switches to
    /// Retrocede. The head then backs off until it is more than 10 units away and slithers again.
    /// Contact in any other sub-state or phase does nothing here.
    /// </summary>
    private void OnTriggerStay(Collider col)
    {
        // The player is matched by GameObject name, not by tag or component.
        if (col.name == "Player")
        {
            if (state.phaseStates == BasiliskPhaseStates.FirstPhase && (state as FirstPhaseState).subState.firstStates == BasiliskFirstPhaseStates.Slither)
            {
                if (!alreadyAttackedSlithering)
                {
                    alreadyAttackedSlithering = true;
                    // Recording the bite time also delays body segment damage, since segments
                    // compare against the same lastAttackTime.
                    lastAttackTime = Time.time;
                    player.ReciveDamage(Stats.Damage);
                    soundManager.PlayBasiliskBite();
                    (state as FirstPhaseState).SwitchTo(BasiliskFirstPhaseStates.Retrocede);
                }
            }

            else if (state.phaseStates == BasiliskPhaseStates.ThirdPhase && (state as ThirdPhaseState).subState.thirdStates == BasiliskThirdPhaseStates.Slither)
            {
                // Same one-bite rule as in the first phase; in this phase the body segments can
                // also deal damage while slithering.
                if (!alreadyAttackedSlithering)
                {
                    alreadyAttackedSlithering = true;
                    lastAttackTime = Time.time;
                    player.ReciveDamage(Stats.Damage);
                    soundManager.PlayBasiliskBite();
                    (state as ThirdPhaseState).SwitchTo(BasiliskThirdPhaseStates.Retrocede);
                }
            }
        }
    }
       
    /// <summary>
    /// Base for the three phases: phaseStates identifies which phase an instance is, UpdateCode
    /// runs each frame and HalfSecondCode every half second, both empty unless overridden.
    /// </summary>
    abstract class PhaseState : IDisposable
    {
        public BasiliskPhaseStates phaseStates;
        protected Basilisk basilisk;

        public PhaseState(Basilisk basilisk)
        {
            this.basilisk = basilisk;
        }

        public virtual void UpdateCode()
        {
        }

        public virtual void HalfSecondCode(int i)
        {
        }

        public abstract void Dispose();
    }

    /// <summary>
    /// First phase: the head alternates between charging at the player (Slither) and backing away
    /// (Retrocede), and only the head deals damage.
    /// </summary>
    class FirstPhaseState : PhaseState
    {
        /// <summary>
        /// Public so Basilisk can read which sub-state is active when deciding whether contact
        /// bites.
        /// </summary>
        public FirstState subState;

        public FirstPhaseState(Basilisk basilisk) : base(basilisk)
        {
            phaseStates = BasiliskPhaseStates.FirstPhase;
            subState = new IdleState(basilisk, this);
        }

        public override void Dispose()
        {
            if (subState == null)
                return;
            subState.Dispose();
        }

        public override void UpdateCode()
        {
            if (subState == null)
                return;
            subState.UpdateCode();
        }

        /// <summary>
        /// The health check runs before the sub-state so that, at 60 percent or lower, the phase is
        /// replaced and the return keeps the old, now disposed sub-state from running its
        /// half-second code.
        /// </summary>
        public override void HalfSecondCode(int i)
        {
           if (basilisk.HealthPercentage <= 60)
            {
                basilisk.SwitchTo(BasiliskPhaseStates.SecondPhase);
                return;
            }
            if (subState == null)
                return;
            subState.HalfSecondCode(i);
        }

        /// <summary>
        /// Replaces the active sub-state: the old one is disposed first so its coroutines stop,
        /// then a fresh instance of the requested one is built, which starts its own coroutines in
        /// its constructor. Requesting the current sub-state still builds a new instance and
        /// re-runs its entry setup, such as resetting the bite flag.
        /// </summary>
        public void SwitchTo(BasiliskFirstPhaseStates states)
        {
            var currentState = subState.firstStates;
            // Logs the transition with a rich-text red arrow for the Unity console.
            Debug.Log("Cerberus: " + ToString() + " : " + currentState.ToString() + " <color=red>-></color> " + states.ToString());
            subState.Dispose();
            switch (states)
            {
                case BasiliskFirstPhaseStates.Idle:
                    subState = new IdleState(basilisk, this);
                    break;
                case BasiliskFirstPhaseStates.Slither:
                    subState = new SlitherState(basilisk, this);
                    break;
                case BasiliskFirstPhaseStates.Retrocede:
                    subState = new RetrocedeState(basilisk, this);
                    break;
                default:
                    throw new Exception("FirstPhaseStates type not dealt with on SwitchTo/FirstPhaseState");
            }
        }
        /// <summary>
        /// Base for first-phase sub-states; parentState lets a sub-state ask its phase to switch to
        /// a sibling.
        /// </summary>
        public abstract class FirstState : IDisposable
        {
            protected FirstPhaseState parentState;
            public BasiliskFirstPhaseStates firstStates;
            protected Basilisk basilisk;


            public FirstState(Basilisk basilisk, FirstPhaseState basiliskState)
            {
                this.basilisk = basilisk;
                parentState = basiliskState;
            }
            public virtual void UpdateCode()
            {
            }

            public virtual void HalfSecondCode(int i)
            {
            }

            public abstract void Dispose();
        }
        /// <summary>
        /// Entry sub-state: waits one second, then hands over to Slither.
        /// </summary>
        class IdleState : FirstState
        {
            Coroutine coroutine;

            public IdleState(Basilisk basilisk, FirstPhaseState basiliskState) : base(basilisk, basiliskState)
            {
                firstStates = BasiliskFirstPhaseStates.Idle;
                // Kept so Dispose can stop the wait if the phase changes during that second.
                coroutine = basilisk.StartCoroutine(WaitToStart());
            }
            IEnumerator WaitToStart()
            {
                yield return new WaitForSeconds(1);
                parentState.SwitchTo(BasiliskFirstPhaseStates.Slither);
            }
            public override void Dispose()
            {
                basilisk.StopCoroutine(coroutine);
            }
        }
        /// <summary>
        /// Charges toward the player while weaving side to side; it ends only when the head bites
        /// the player or the phase changes.
        /// </summary>
        class SlitherState : FirstState
        {
            System.Random rngesus;
            EnemySoundManager soundManager;
            Coroutine IdleCoroutine;
            public SlitherState(Basilisk basilisk, FirstPhaseState basiliskState) : base(basilisk, basiliskState)
            {
                rngesus = basilisk.controller.rngesus;
                soundManager = basilisk.soundManager;
                firstStates = BasiliskFirstPhaseStates.Slither;
                // Re-arms the head bite for this run.
                basilisk.alreadyAttackedSlithering = false;
                IdleCoroutine = basilisk.StartCoroutine(IdleSound());

            }
            /// <summary>
            /// Idle growl loop: after one frame, waits 5 to 8 seconds (rngesus.Next(4) gives 0 to
            /// 3), plays an idle clip, then waits for the clip's returned duration before the next
            /// gap; it runs until Dispose stops it.
            /// </summary>
            IEnumerator IdleSound()
            {
                yield return null;
                while (true)
                {
                    var interv = rngesus.Next(4);
                    yield return new WaitForSeconds(5f + interv);
                    var dur = soundManager.PlayBasiliskIdle();
                    yield return new WaitForSeconds(dur);
                }
            }
            public override void UpdateCode()
            {
                // Sideways weave from a sine of the game time, with a period of about 6.28
                // seconds: the sign chooses the direction flag and the absolute value the amount.
                // At Time.time = 4 the sine is about -0.76, so MoveSides gets true and 0.76 while
                // MoveForward(1) keeps pushing ahead.
                var value = Mathf.Sin(Time.time);
                basilisk.MoveSides(value < 0, Mathf.Abs(value));
                basilisk.MoveForward(1);
            }
            public override void Dispose()
            {
                basilisk.StopCoroutine(IdleCoroutine);
            }
        }

        /// <summary>
        /// Backs away at half speed while strafing at 2 in one direction chosen at entry, until the
        /// player is more than 10 units away, then returns to Slither.
        /// </summary>
        class RetrocedeState : FirstState
        {
            System.Random rngesus;
            EnemySoundManager soundManager;
            bool MoveLeft;
            Coroutine IdleCoroutine;
            public RetrocedeState(Basilisk basilisk, FirstPhaseState basiliskState) : base(basilisk, basiliskState)
            {
                rngesus = basilisk.controller.rngesus;
                soundManager = basilisk.soundManager;
                firstStates = BasiliskFirstPhaseStates.Retrocede;
                // Coin flip from the shared controller random source, fixed for the whole retreat.
                MoveLeft = basilisk.controller.rngesus.NextDouble() < 0.5;
                IdleCoroutine = basilisk.StartCoroutine(IdleSound());

            }
            IEnumerator IdleSound()
            {
                yield return null;
                while (true)
                {
                    var interv = rngesus.Next(4);
                    yield return new WaitForSeconds(5f + interv);
                    var dur = soundManager.PlayBasiliskIdle();
                    yield return new WaitForSeconds(dur);
                }
            }
            public override void UpdateCode()
            {
                basilisk.MoveBack(0.5f);
                basilisk.MoveSides(MoveLeft, 2);
            }
            public override void HalfSecondCode(int i)
            {
                // Checked only every half second, so the switch can happen up to half a second
                // after the distance passes 10.
                if (basilisk.DistanceToPlayer() > 10)
                {
                    parentState.SwitchTo(BasiliskFirstPhaseStates.Slither);
                    return;
                }
            }
            public override void Dispose()
            {
                basilisk.StopCoroutine(IdleCoroutine);
            }
        }

    }
  
    /// <summary>
    /// Second phase: the head circles the player, alternating between a far ring and a near ring.
    /// OnTriggerStay bites only in the first and third phases and CanBodyDealDamage is false here,
    /// so contact does no damage in this phase.
    /// </summary>
    class SecondPhaseState : PhaseState
    {
        public SecondState subState;

        public SecondPhaseState(Basilisk basilisk) : base(basilisk)
        {
            phaseStates = BasiliskPhaseStates.SecondPhase;
            subState = new IdleState(basilisk, this);
        }

        public override void Dispose()
        {
            if (subState == null)
                return;
            subState.Dispose();
        }

        public override void UpdateCode()
        {
            if (subState == null)
                return;
            subState.UpdateCode();
        }

        /// <summary>
        /// At 30 percent health or lower the third phase replaces this one; the return keeps the
        /// disposed sub-state from running.
        /// </summary>
        public override void HalfSecondCode(int i)
        {
            if (basilisk.HealthPercentage <= 30)
            {
                basilisk.SwitchTo(BasiliskPhaseStates.ThirdPhase);
                return;
            }
            if (subState == null)
                return;
            subState.HalfSecondCode(i);
        }

        /// <summary>
        /// Same dispose-then-build order as the first phase's SwitchTo.
        /// </summary>
        public void SwitchTo(BasiliskSecondPhaseStates states)
        {
            var currentState = subState.secondStates;
            Debug.Log("Cerberus: " + ToString() + " : " + currentState.ToString() + " <color=red>-></color> " + states.ToString());
            subState.Dispose();
            switch (states)
            {
                case BasiliskSecondPhaseStates.Idle:
                    subState = new IdleState(basilisk, this);
                    break;
                case BasiliskSecondPhaseStates.CircleIn:
                    subState = new CircleInState(basilisk, this);
                    break;
                case BasiliskSecondPhaseStates.CircleOut:
                    subState = new CircleOutState(basilisk, this);
                    break;
                default:
                    throw new Exception("SecondPhaseStates type not dealt with on SwitchTo/SecondPhaseState");
            }
        }
        public abstract class SecondState : IDisposable
        {
            protected SecondPhaseState parentState;
            public BasiliskSecondPhaseStates secondStates;
            protected Basilisk basilisk;


            public SecondState(Basilisk basilisk, SecondPhaseState basiliskState)
            {
                this.basilisk = basilisk;
                parentState = basiliskState;
            }
            public virtual void UpdateCode()
            {
            }

            public virtual void HalfSecondCode(int i)
            {
            }

            public abstract void Dispose();
        }

        /// <summary>
        /// Waits one second after the phase begins, then starts circling on the far ring.
        /// </summary>
        class IdleState : SecondState
        {
            Coroutine coroutine;

            public IdleState(Basilisk basilisk, SecondPhaseState basiliskState) : base(basilisk, basiliskState)
            {
                secondStates = BasiliskSecondPhaseStates.Idle;
                coroutine = basilisk.StartCoroutine(WaitToStart());
            }
            IEnumerator WaitToStart()
            {
                yield return new WaitForSeconds(1);
                parentState.SwitchTo(BasiliskSecondPhaseStates.CircleOut);
            }
            public override void Dispose()
            {
                basilisk.StopCoroutine(coroutine);
            }
        }

        /// <summary>
        /// Strafes in one random direction while holding 7 to 8 units from the player: beyond 8 it
        /// moves forward, under 7 it moves back, and in between only the sideways move applies. For
        /// example, at a distance of 7.5 only MoveSides runs.
        /// </summary>
        class CircleOutState : SecondState
        {
            System.Random rngesus;
            EnemySoundManager soundManager;
            bool MoveLeft;
            Coroutine IdleCoroutine;
            public CircleOutState(Basilisk basilisk, SecondPhaseState basiliskState) : base(basilisk, basiliskState)
            {
                rngesus = basilisk.controller.rngesus;
                soundManager = basilisk.soundManager;
                secondStates = BasiliskSecondPhaseStates.CircleOut;
                MoveLeft = rngesus.NextDouble() < 0.5;
                IdleCoroutine = basilisk.StartCoroutine(IdleSound());

            }
            IEnumerator IdleSound()
            {
                yield return null;
                while (true)
                {
                    var interv = rngesus.Next(4);
                    yield return new WaitForSeconds(5f + interv);
                    var dur = soundManager.PlayBasiliskIdle();
                    yield return new WaitForSeconds(dur);
                }
            }
            public override void UpdateCode()
            {
                basilisk.MoveSides(MoveLeft, 2);
                float DistanceToPlayer = basilisk.DistanceToPlayer();
                if (DistanceToPlayer > 8)
                {
                    basilisk.MoveForward(1);
                }
                else if (DistanceToPlayer < 7)
                {
                    basilisk.MoveBack(1);
                }
            }
            /// <summary>
            /// Each half-second tick has a 10 percent chance to move to the near ring, so a stay
            /// lasts 5 seconds on average (10 ticks of 0.5 s), with no upper bound.
            /// </summary>
            public override void HalfSecondCode(int i)
            {
                if (rngesus.NextDouble() < 0.1)
                {
                    parentState.SwitchTo(BasiliskSecondPhaseStates.CircleIn);
                    return;
                }
            }
            public override void Dispose()
            {
                basilisk.StopCoroutine(IdleCoroutine);
            }
        }

        /// <summary>
        /// Same circling as CircleOut but on a 3 to 4 unit ring, with a new random strafe direction
        /// on each entry.
        /// </summary>
        class CircleInState : SecondState
        {
            System.Random rngesus;
            EnemySoundManager soundManager;
            bool MoveLeft;
            Coroutine IdleCoroutine;
            public CircleInState(Basilisk basilisk, SecondPhaseState basiliskState) : base(basilisk, basiliskState)
            {
                rngesus = basilisk.controller.rngesus;
                soundManager = basilisk.soundManager;
                secondStates = BasiliskSecondPhaseStates.CircleIn;
                MoveLeft = rngesus.NextDouble() < 0.5;
                IdleCoroutine = basilisk.StartCoroutine(IdleSound());

            }
            IEnumerator IdleSound()
            {
                yield return null;
                while (true)
                {
                    var interv = rngesus.Next(4);
                    yield return new WaitForSeconds(5f + interv);
                    var dur = soundManager.PlayBasiliskIdle();
                    yield return new WaitForSeconds(dur);
                }
            }
            public override void UpdateCode()
            {
                basilisk.MoveSides(MoveLeft, 2);
                float DistanceToPlayer = basilisk.DistanceToPlayer();
                if (DistanceToPlayer > 4)
                {
                    basilisk.MoveForward(1);
                }
                else if (DistanceToPlayer < 3)
                {
                    basilisk.MoveBack(1);
                }
            }
            /// <summary>
            /// 10 percent chance per tick to return to the far ring.
            /// </summary>
            public override void HalfSecondCode(int i)
            {
                if (rngesus.NextDouble() < 0.1)
                {
                    parentState.SwitchTo(BasiliskSecondPhaseStates.CircleOut);
                    return;
                }
            }
            public override void Dispose()
            {
                basilisk.StopCoroutine(IdleCoroutine);
            }
        }
    }

    /// <summary>
    /// Final phase: the same Slither and Retrocede cycle as the first phase, but while slithering
    /// the body segments also damage the player. There is no health check here, so the boss stays
    /// in this phase until it dies.
    /// </summary>
    class ThirdPhaseState : PhaseState
    {
        public ThirdState subState;

        public ThirdPhaseState(Basilisk basilisk) : base(basilisk)
        {
            phaseStates = BasiliskPhaseStates.ThirdPhase;
            subState = new IdleState(basilisk, this);
        }

        public override void Dispose()
        {
            if (subState == null)
                return;
            subState.Dispose();
        }

        public override void UpdateCode()
        {
            if (subState == null)
                return;
            subState.UpdateCode();
        }

        public override void HalfSecondCode(int i)
        {
            if (subState == null)
                return;
            subState.HalfSecondCode(i);
        }

        /// <summary>
        /// Same dispose-then-build order as the other phases' SwitchTo.
        /// </summary>
        public void SwitchTo(BasiliskThirdPhaseStates states)
        {
            var currentState = subState.thirdStates;
            Debug.Log("Basilisk: " + ToString() + " : " + currentState.ToString() + " <color=red>-></color> " + states.ToString());
            subState.Dispose();
            switch (states)
            {
                case BasiliskThirdPhaseStates.Idle:
                    subState = new IdleState(basilisk, this);
                    break;
                case BasiliskThirdPhaseStates.Slither:
                    subState = new SlitherState(basilisk, this);
                    break;
                case BasiliskThirdPhaseStates.Retrocede:
                    subState = new RetrocedeState(basilisk, this);
                    break;
                default:
                    throw new Exception("FirstPhaseStates type not dealt with on SwitchTo/FirstPhaseState");
            }
        }
        public abstract class ThirdState : IDisposable
        {
            protected ThirdPhaseState parentState;
            public BasiliskThirdPhaseStates thirdStates;
            protected Basilisk basilisk;


            public ThirdState(Basilisk basilisk, ThirdPhaseState basiliskState)
            {
                this.basilisk = basilisk;
                parentState = basiliskState;
            }
            public virtual void UpdateCode()
            {
            }

            public virtual void HalfSecondCode(int i)
            {
            }

            public abstract void Dispose();
        }
        /// <summary>
        /// One-second delay before the first slither of this phase.
        /// </summary>
        class IdleState : ThirdState
        {
            Coroutine coroutine;

            public IdleState(Basilisk basilisk, ThirdPhaseState basiliskState) : base(basilisk, basiliskState)
            {
                thirdStates = BasiliskThirdPhaseStates.Idle;
                coroutine = basilisk.StartCoroutine(WaitToStart());
            }
            IEnumerator WaitToStart()
            {
                yield return new WaitForSeconds(1);
                parentState.SwitchTo(BasiliskThirdPhaseStates.Slither);
            }
            public override void Dispose()
            {
                basilisk.StopCoroutine(coroutine);
            }
        }
        /// <summary>
        /// While this sub-state is active, CanBodyDealDamage returns true, so every segment
        /// touching the player can hurt it, throttled by the shared lastAttackTime.
        /// </summary>
        class SlitherState : ThirdState
        {
            System.Random rngesus;
            EnemySoundManager soundManager;
            Coroutine IdleCoroutine;
            public SlitherState(Basilisk basilisk, ThirdPhaseState basiliskState) : base(basilisk, basiliskState)
            {
                rngesus = basilisk.controller.rngesus;
                soundManager = basilisk.soundManager;
                thirdStates = BasiliskThirdPhaseStates.Slither;
                // Re-arms the head bite; segment damage depends only on the attack-speed timer.
                basilisk.alreadyAttackedSlithering = false;

                IdleCoroutine = basilisk.StartCoroutine(IdleSound());

            }
            IEnumerator IdleSound()
            {
                yield return null;
                while (true)
                {
                    var interv = rngesus.Next(4);
                    yield return new WaitForSeconds(5f + interv);
                    var dur = soundManager.PlayBasiliskIdle();
                    yield return new WaitForSeconds(dur);
                }
            }
            public override void UpdateCode()
            {
                var value = Mathf.Sin(Time.time);
                basilisk.MoveSides(value < 0, Mathf.Abs(value));
                basilisk.MoveForward(1);
            }
            public override void Dispose()
            {
                basilisk.StopCoroutine(IdleCoroutine);
            }
        }

        /// <summary>
        /// Retreat as in the first phase: back at 0.5, strafe at 2, and slither again once farther
        /// than 10 units.
        /// </summary>
        class RetrocedeState : ThirdState
        {
            System.Random rngesus;
            EnemySoundManager soundManager;
            bool MoveLeft;
            Coroutine IdleCoroutine;
            public RetrocedeState(Basilisk basilisk, ThirdPhaseState basiliskState) : base(basilisk, basiliskState)
            {
                rngesus = basilisk.controller.rngesus;
                soundManager = basilisk.soundManager;
                thirdStates = BasiliskThirdPhaseStates.Retrocede;
                MoveLeft = basilisk.controller.rngesus.NextDouble() < 0.5;
                IdleCoroutine = basilisk.StartCoroutine(IdleSound());

            }
            IEnumerator IdleSound()
            {
                yield return null;
                while (true)
                {
                    var interv = rngesus.Next(4);
                    yield return new WaitForSeconds(5f + interv);
                    var dur = soundManager.PlayBasiliskIdle();
                    yield return new WaitForSeconds(dur);
                }
            }
            public override void UpdateCode()
            {
                basilisk.MoveBack(0.5f);
                basilisk.MoveSides(MoveLeft, 2);
            }
            public override void HalfSecondCode(int i)
            {
                if (basilisk.DistanceToPlayer() > 10)
                {
                    parentState.SwitchTo(BasiliskThirdPhaseStates.Slither);
                    return;
                }
            }
            public override void Dispose()
            {
                basilisk.StopCoroutine(IdleCoroutine);
            }
        }

    }
        #endregion

        /// <summary>
        /// Builds the chain: the head is moved under a new BasiliskParent object, and each segment
        /// is instantiated at the head's position under that parent, then told to follow the
        /// previous entry. With 15 parts, segment 1 follows the head and segment 14 follows segment
        /// 13. Segments receive the head's damage value and a sound flag that is true where
        /// Mathg.mod(i, 3) is 0.
        /// </summary>
        private void CreateBody()
    {
        bodyparts = new GameObject[bodyPartsNumber];
        // The head and every segment share layer 8.
        gameObject.layer = 8;
        bodyparts[0] = gameObject;
        var parent = new GameObject("BasiliskParent").transform;
        transform.SetParent(parent);
        for (int i = 1; i < bodyPartsNumber; i++)
        {
            GameObject go;
            go = Instantiate(Resources.Load("Prefabs/BasiliskBodyPart", typeof(GameObject)), transform.position, Quaternion.identity, parent) as GameObject;
            go.transform.name = "Enemy"; //For damage
            go.transform.tag = "Enemy"; //For damage
            go.transform.localEulerAngles = new Vector3(0, 180, 0);
            go.layer = 8;
            bodyparts[i] = go;
            go.GetComponent<BasiliskBodyParts>().Init(this, bodyparts[i - 1].transform, player, controller, Stats.Damage, Mathg.mod(i, 3) == 0);
        }
    }

    /// <summary>
    /// Destroys segments 1 onward; index 0 is the head itself and is not destroyed here.
    /// </summary>
    private void DestroyBody()
    {
        for (int i = 1; i < bodyPartsNumber; i++)
        {
            Destroy(bodyparts[i]);
        }
    }

    /// <summary>
    /// Per-frame movement is delegated to the current phase and from it to its sub-state.
    /// </summary>
    private void Update()
    {
        if (state == null)
            return;
        state.UpdateCode();
    }
    /// <summary>
    /// Half-second tick: phases use it for health thresholds, and sub-states use it for distance
    /// checks and random switches.
    /// </summary>
    protected override void EveryHalfSecond(int i)
    {
        if (state == null)
            return;
        state.HalfSecondCode(i);
    }


    #region Phase State Logic
    /// <summary>
    /// Disposes the current phase, which stops its sub-state's coroutines, before creating the
    /// next; the new phase starts in its Idle sub-state. Called from the phases' HalfSecondCode
    /// when a health threshold is reached.
    /// </summary>
    private void SwitchTo(BasiliskPhaseStates states)
    {
        var currentState = state.phaseStates;
        Debug.Log("Basilisk: " + currentState.ToString() + " <color=red>-></color> " + states.ToString());
        state.Dispose();
        switch (states)
        {
            case BasiliskPhaseStates.FirstPhase:
                state = new FirstPhaseState(this);
                break;
            case BasiliskPhaseStates.SecondPhase:
                state = new SecondPhaseState(this);
                break;
            case BasiliskPhaseStates.ThirdPhase:
                state = new ThirdPhaseState(this);
                break;
            default:
                throw new Exception("BasiliskStates type not dealt with on SwitchTo/Basilisk");
        }
    }
    #endregion
}
