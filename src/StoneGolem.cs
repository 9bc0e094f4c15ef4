/*
 * Runs a stone golem enemy that is resized by 2.0 at spawn and has two states. Idle polls the
 * enemy controller for a melee token. Once a token is granted, Melee moves the golem forward every
 * frame until StopAttacking returns it to Idle to wait for a token again. Neither state overrides
 * HalfSecondCode, so the half-second tick does nothing for this enemy, and every transition comes
 * from the idle coroutine or StopAttacking.
 */
using System;
using System.Collections;
using UnityEngine;

public class StoneGolem : Enemy
{
  StoneGolemState state;
  
  #region StoneGolemStates

  abstract class StoneGolemState : IDisposable
  {
    public StoneGolemStates golemStates;
    protected StoneGolem stoneGolem;
    public abstract void Dispose();

    public StoneGolemState(StoneGolem stoneGolem)
    {
      this.stoneGolem = stoneGolem;
    }

    public virtual void UpdateCode(){}

    public virtual void HalfSecondCode(int i){}
  }

  class IdleState : StoneGolemState
  {
    EnemyController enemyController;
    private Coroutine IdleCoroutine;

    public IdleState(StoneGolem stoneGolem) : base(stoneGolem)
    {
      golemStates = StoneGolemStates.Idle;
      enemyController = stoneGolem.enemyController;

      IdleCoroutine = stoneGolem.StartCoroutine(IdleRoutine());
    }

    /// <summary>
    /// After an initial second, retries the token every half second. On success, SwitchTo disposes
    /// this state, which stops this very coroutine, and yield break ends it in any case.
    /// </summary>
    IEnumerator IdleRoutine()
    {
      yield return new WaitForSeconds(1);
      while (true)
      {
        if (enemyController.RequestAttackToken(stoneGolem,EnemyAttackTypes.Melee))
        {
          stoneGolem.SwitchTo(StoneGolemStates.Melee);
          yield break;
        }

        yield return new WaitForSeconds(0.5f);
      }
    }

    public override void Dispose()
    {
      stoneGolem.StopCoroutine(IdleCoroutine);
    }
  }

  class MeleeState : StoneGolemState
  {
    EnemySoundManager soundManager;
    private Coroutine WalkCoroutine;

    public MeleeState(StoneGolem stoneGolem) : base(stoneGolem)
    {
      golemStates = StoneGolemStates.Melee;
      this.soundManager = stoneGolem.soundManager;
      WalkCoroutine = stoneGolem.StartCoroutine(WalkRoutine());
    }

    /// <summary>
    /// While the golem walks, plays a step and waits the clip length; otherwise it rechecks after
    /// half a second.
    /// </summary>
    IEnumerator WalkRoutine()
    {
      yield return null;
      
      while (true)
      {
        if (stoneGolem.IsWalking())
        {
          var dur = soundManager.PlayStoneGolemWalk();
          yield return new WaitForSeconds(dur);
        }
        else
        {
          yield return new WaitForSeconds(0.5f);
        }
      }
    }

    public override void UpdateCode()
    {
      stoneGolem.MoveForward(1);
    }

    public override void Dispose()
    {
      stoneGolem.StopCoroutine(WalkCoroutine);
    }
  }
  #endregion

  protected override void Start()
  {
    enemyType = EnemyType.StoneGolem;
    base.Start();
    ChangeBodySize(2.0f);

    state = new IdleState(this);
    soundManager.PlayStoneGolemSpawned();
  }
  
  public override int XPValue() {return 30;}
  public override int ScoreValue() {return 50;}
  
  public override string StateText()
  {
    return state.golemStates.ToString();
  }
  protected override void DisposeState()
  {
    state.Dispose();
  }

  /// <summary>
  /// Returning to Idle restarts the token polling, so the golem attacks again as soon as the
  /// controller grants a new token.
  /// </summary>
  public override void StopAttacking()
  {
    if (state.golemStates == StoneGolemStates.Melee)
    {
      SwitchTo(StoneGolemStates.Idle);
    }
  }

  /// <summary>
  /// Contact damage is limited to one hit per Stats.AttackSpeed seconds and applies in either
  /// state.
  /// </summary>
  private void OnTriggerStay(Collider col)
  {
    if (col.name == "Player" && Time.time >= Stats.AttackSpeed + lastAttackTime)
    {
      soundManager.PlayStoneGolemMelee();
      player.ReciveDamage(Stats.Damage);
      lastAttackTime = Time.time;
    }
  }
  

  private void Update()
  {
    if (state == null) return;
    
    state.UpdateCode();
  }

  protected override void EveryHalfSecond(int i)
  {
    if (state == null) return;

    state.HalfSecondCode(i);
  }
  
  void SwitchTo(StoneGolemStates states)
  {
    var previous = state.golemStates;

    Debug.Log("SGolem: " + previous + " <color=red>-></color> " + states);
    
    // Disposing stops the outgoing coroutine before the replacement starts its own.
    state.Dispose();
    switch (states)
    {
      case StoneGolemStates.Idle:
        state = new IdleState(this);
        break;
      case StoneGolemStates.Melee:
        state = new MeleeState(this);
        break;
      default:
        break;
    }
  }
}
