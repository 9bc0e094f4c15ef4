/*
 * Drives a skeleton enemy through a state machine of nested state objects. SwitchTo disposes the
 * current state, which is where each state stops any coroutines it started, before building the
 * next. Update forwards each frame to UpdateCode and EveryHalfSecond forwards to HalfSecondCode,
 * where most transitions are decided. The skeleton idles for a second, then walks in random
 * directions. It enters melee or ranged attack only when the enemy controller grants a token, and
 * the attacking states release that token before their own switches back to walking.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = System.Random;

public class Skeleton : Enemy
{
  /// <summary>
  /// Member order matters: GetRandomDirection casts 0 to 3 onto this enum, and a field default of 0
  /// means forwards.
  /// </summary>
  enum Directions
  {
    forwards,
    left,
    right,
    back
  }
  
  SkeletonState state;
  /// <summary>
  /// Kept on the skeleton rather than on the state because SwitchTo builds a fresh MeleeState each
  /// time; nothing shown resets it.
  /// </summary>
  public bool hasDrawnSword;
  
  #region Skeleton States

  abstract class SkeletonState : IDisposable
  {
    public SkeletonStates skeletonStates;
    protected Skeleton skeleton;
    public abstract void Dispose();

    public SkeletonState(Skeleton skeleton)
    {
      this.skeleton = skeleton;
    }

    public virtual void UpdateCode(){}

    public virtual void HalfSecondCode(int i){}
  }

  class IdleState : SkeletonState
  {
    public IdleState(Skeleton skeleton) : base(skeleton)
    {
      skeletonStates = SkeletonStates.Idle;

      skeleton.StartCoroutine(WaitToStart());
    }

    IEnumerator WaitToStart()
    {
      yield return new WaitForSeconds(1);
      skeleton.SwitchTo(SkeletonStates.Walk);
    }

    public override void Dispose()
    {
    }
  }

  class WalkState : SkeletonState
  {
    public Directions directions;
    Random rngesus;
    EnemyController enemyController;
    EnemySoundManager soundManager;
    private Coroutine WalkCoroutine;

    public WalkState(Skeleton skeleton) : base(skeleton)
    {
      skeletonStates = SkeletonStates.Walk;
      skeleton.ResetSpeed();

      rngesus = skeleton.controller.rngesus;
      this.enemyController = skeleton.enemyController;
      this.soundManager = skeleton.soundManager;
      
      WalkCoroutine = skeleton.StartCoroutine(WalkSound());
    }

    /// <summary>
    /// Waits a frame, then loops. While the skeleton walks, it plays a step and waits the clip
    /// length PlaySkeletonWalk returns; otherwise it rechecks every half second.
    /// </summary>
    IEnumerator WalkSound()
    {
      yield return null;
      
      while (true)
      {
        if (skeleton.IsWalking())
        {
          var dur = soundManager.PlaySkeletonWalk();
          yield return new WaitForSeconds(dur);
        }
        else
        {
          yield return new WaitForSeconds(0.5f);
        }
        yield return null;
      }
    }

    /// <summary>
    /// The product truncates to 0-9, and modulo 4 maps those to 0,1,2,3,0,1,2,3,0,1. Forwards and
    /// left therefore each come up 30% of the time, and right and back 20%.
    /// </summary>
    public Directions GetRandomDirection()
    {
      int i = (int)(rngesus.NextDouble() * 10) % 4;
      return (Directions)i;
    }

    /// <summary>
    /// One draw f serves both rolls: above 0.9 picks a new direction and below 0.1 tries a ranged
    /// attack, so both never happen on the same tick.
    /// </summary>
    public override void HalfSecondCode(int i)
    {
      float f = (float)rngesus.NextDouble();

      if (f > 0.9f)
      {
        directions = GetRandomDirection();
      }

      // Because && short-circuits, a melee token is requested only when the player is under 7
      // away. A refused request falls through to the ranged roll.
      if (skeleton.DistanceToPlayer() < 7f && enemyController.RequestAttackToken(skeleton, EnemyAttackTypes.Melee))
      {
        skeleton.SwitchTo(SkeletonStates.Melee);
      } 
      
      else if (f < 0.1f)
      {
        if (enemyController.RequestAttackToken(skeleton, EnemyAttackTypes.Ranged))
        {
          skeleton.SwitchTo(SkeletonStates.Ranged);
        }
      }
    }

    public override void UpdateCode()
    {
      // directions persists between ticks, so the skeleton keeps one heading until a half-second
      // roll or wall contact changes it.
      switch (directions)
      {
        case Directions.forwards:
          skeleton.MoveForward(1);
          break;
        case Directions.left:
          skeleton.MoveSides(true, 1);
          break;
        case Directions.right:
          skeleton.MoveSides(false, 1);
          break;
        case Directions.back:
          skeleton.MoveBack(1);
          break;
        default:
          throw new Exception("Direction not dealt with in Skeleton WalkState UpdateCode");
      }
    }

    public override void Dispose()
    {
      skeleton.StopCoroutine(WalkCoroutine);
    }
  }
  
  class RangedState : SkeletonState
  {
    EnemyController enemyController;
    private Coroutine attackCoroutine;

    public RangedState(Skeleton skeleton) : base(skeleton)
    {
      skeletonStates = SkeletonStates.Ranged;
      enemyController = skeleton.enemyController;

      // A single coroutine runs the whole attack: step, charge for a second, shoot, wait a second,
      // release the ranged token and return to walking.
      attackCoroutine = skeleton.StartCoroutine(ShootArrow());
    }

    public void StopAttacking()
    {
      skeleton.StopCoroutine(attackCoroutine);
    }

    /// <summary>
    /// The arrow coroutine is stopped first so it cannot later release the token again or switch
    /// state. The ranged token is handed back before a melee one is requested, and a refusal falls
    /// back to walking.
    /// </summary>
    public override void HalfSecondCode(int i)
    {
      if (skeleton.DistanceToPlayer() < 7f)
      {
        StopAttacking();
        enemyController.ReleaseToken(skeleton, EnemyAttackTypes.Ranged);
        if (enemyController.RequestAttackToken(skeleton, EnemyAttackTypes.Melee))
        {
          skeleton.SwitchTo(SkeletonStates.Melee);
        }
        else
        {
          skeleton.SwitchTo(SkeletonStates.Walk);
        }
      }
    }

    IEnumerator ShootArrow()
    {
      skeleton.MoveForward(1);
      skeleton.soundManager.PlaySkeletonBowCharging();
      yield return new WaitForSeconds(1);
      skeleton.soundManager.PlaySkeletonShootArrow();
      skeleton.ShootArrow(ProjectileType.Arrow);
      yield return new WaitForSeconds(1);
      skeleton.enemyController.ReleaseToken(skeleton, EnemyAttackTypes.Ranged);
      skeleton.SwitchTo(SkeletonStates.Walk);
    }

    public override void Dispose()
    {
      StopAttacking();
    }
  }
  
  class MeleeState : SkeletonState
  {
    EnemySoundManager soundManager;
    private Coroutine WalkCoroutine;

    public MeleeState(Skeleton skeleton) : base(skeleton)
    {
      skeletonStates = SkeletonStates.Melee;
      soundManager = skeleton.soundManager;

      if (!skeleton.hasDrawnSword)
      {
        soundManager.PlaySkeletonDrawSword();
      }

      skeleton.hasDrawnSword = true;
      
      WalkCoroutine = skeleton.StartCoroutine(WalkSound());
    }
    
    IEnumerator WalkSound()
    {
      yield return null;
      
      while (true)
      {
        if (skeleton.IsWalking())
        {
          var dur = soundManager.PlaySkeletonWalk();
          yield return new WaitForSeconds(dur);
        }
        else
        {
          yield return new WaitForSeconds(0.5f);
        }
      }
    }

    /// <summary>
    /// Walk speed drops every half-second in melee until the next WalkState calls ResetSpeed.
    /// Beyond 7 from the player, the melee token is returned.
    /// </summary>
    public override void HalfSecondCode(int i)
    {
      skeleton.DiminishWalkSpeed();

      if (skeleton.DistanceToPlayer() > 7f)
      {
        skeleton.enemyController.ReleaseToken(skeleton, EnemyAttackTypes.Melee);
        skeleton.SwitchTo(SkeletonStates.Walk);
      }
    }

    public override void UpdateCode()
    {
      skeleton.MoveForward(1f);
    }

    public override void Dispose()
    {
      skeleton.StopCoroutine(WalkCoroutine);
    }
  }
  #endregion

  protected override void Start()
  {
    enemyType = EnemyType.Skeleton;
    base.Start();

    state = new IdleState(this);
  }
  
  public override int XPValue() {return 20;}
  public override int ScoreValue() {return 70;}
  
  public override string StateText()
  {
    return state.skeletonStates.ToString();
  }
  protected override void DisposeState()
  {
    state.Dispose();
  }
  
  /// <summary>
  /// Ends an attack from outside. Ranged first halts its arrow coroutine so it cannot switch state
  /// later; other states are unaffected.
  /// </summary>
  public override void StopAttacking()
  {
    if (state.skeletonStates == SkeletonStates.Melee)
    {
      SwitchTo(SkeletonStates.Walk);
    }
    else if (state.skeletonStates == SkeletonStates.Ranged)
    {
      (state as RangedState).StopAttacking();
      SwitchTo(SkeletonStates.Walk);
    }
  }

  /// <summary>
  /// Deals contact damage while overlapping the object named Player, in any state, at most once per
  /// Stats.AttackSpeed seconds. With AttackSpeed 1.5 and a hit at 10.0, the next hit lands at 11.5
  /// or later.
  /// </summary>
  private void OnTriggerStay(Collider col)
  {
    if (col.name == "Player" && Time.time >= Stats.AttackSpeed + lastAttackTime)
    {
      soundManager.PlaySkeletonAttackWithSword();
      player.ReciveDamage(Stats.Damage);
      lastAttackTime = Time.time;
    }
  }

  /// <summary>
  /// A wall hit while walking rerolls the heading, which may come up unchanged.
  /// </summary>
  private void OnTriggerEnter(Collider col)
  {
    if (col.transform.tag == "Wall" && state.skeletonStates == SkeletonStates.Walk)
    {
      var walk = state as WalkState;
      walk.directions = walk.GetRandomDirection();
    }
  }

  private void SwitchTo(SkeletonStates skeletonStates)
  {
    var previous = state.skeletonStates;

    Debug.Log("Skelly: " + previous + " <color=red>-></color> " + skeletonStates);
    
    state.Dispose();
    switch (skeletonStates)
    {
      case SkeletonStates.Idle:
        state = new IdleState(this);
        break;
      case SkeletonStates.Walk:
        state = new WalkState(this);
        break;
      case SkeletonStates.Melee:
        state = new MeleeState(this);
        break;
      case SkeletonStates.Ranged:
        state = new RangedState(this);
        break;
      default:
        throw new NotImplementedException("SkeletonState not implemented in SwitchTo/Skeleton");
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
}
