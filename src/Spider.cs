/*
 * Runs a spider enemy as a state machine of nested state objects swapped by SwitchTo, which
 * disposes the outgoing state before constructing the next. Update drives per-frame movement
 * through UpdateCode, and EveryHalfSecond drives the decisions in HalfSecondCode. The spider idles
 * for a second, then strafes sideways. Near the player it attacks in melee if granted a token, or
 * backs away if not. At random it may spend an ability token to web the player, after which it
 * idles and then resumes strafing.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = System.Random;

public class Spider : Enemy
{
  SpiderState state;
  /// <summary>
  /// Value passed to player.SetSlowed when a web lands.
  /// </summary>
  private float webSlow = 2.0f;

  #region SpiderStates

  abstract class SpiderState : IDisposable
  {
    public SpiderStates spiderStates;
    protected Spider spider;
    public abstract void Dispose();

    public SpiderState(Spider spider)
    {
      this.spider = spider;
    }

    public virtual void UpdateCode(){}

    public virtual void HalfSecondCode(int i){}
  }

  class SideState : SpiderState
  {
    Random rngesus;
    EnemyController enemyController;
    EnemySoundManager soundManager;
    private Coroutine WalkCoroutine;
    private Coroutine IdleCoroutine;
    public bool movingLeft;

    public SideState(Spider spider) : base(spider)
    {
      spiderStates = SpiderStates.SideWalking;

      rngesus = spider.controller.rngesus;
      this.enemyController = spider.enemyController;
      this.soundManager = spider.soundManager;

      // A draw above 0.5 starts the strafe leftwards, so either side is picked about half the
      // time.
      var d = (float)rngesus.NextDouble();
      movingLeft = d > 0.5f ? true : false;
      
      WalkCoroutine = spider.StartCoroutine(WalkSound());
      IdleCoroutine = spider.StartCoroutine(IdleSound());
    }
    
    IEnumerator WalkSound()
    {
      yield return null;
      
      while (true)
      {
        if (spider.IsWalking())
        {
          var dur = soundManager.PlaySpiderWalk();
          yield return new WaitForSeconds(dur);
        }
        else
        {
          yield return new WaitForSeconds(0.5f);
        }
      }
    }
    
    /// <summary>
    /// Replays the walk clip every clip length plus 10 seconds, whether or not the spider is
    /// moving, alongside WalkSound.
    /// </summary>
    IEnumerator IdleSound()
    {
      yield return null;

      while (true)
      {
        var dur = soundManager.PlaySpiderWalk();
        yield return new WaitForSeconds(dur + 10);
      }
    }

    /// <summary>
    /// A single draw f drives the random outcomes: above 0.9 flips the strafe direction, below 0.1
    /// may start a web attack, and both cannot happen on one tick. Under 5 from the player the
    /// spider always leaves strafing: to melee if the controller grants a melee token, otherwise to
    /// backing off.
    /// </summary>
    public override void HalfSecondCode(int i)
    {
      float f = (float)rngesus.NextDouble();

      if (f > 0.9f)
      {
        movingLeft = !movingLeft;
      }
      
      if (spider.DistanceToPlayer() < 5f)
      {
        if (enemyController.RequestAttackToken(spider, EnemyAttackTypes.Melee))
        {
          spider.SwitchTo(SpiderStates.MeleeAttack);
        }
        else
        {
          spider.SwitchTo(SpiderStates.Backwards);
        }
      } 
      
      else if (f < 0.1f)
      {
        if (enemyController.RequestAttackToken(spider, EnemyAttackTypes.Ability))
        {
          spider.SwitchTo(SpiderStates.RangedAttack);
        }
      }
    }

    public override void UpdateCode()
    {
      spider.MoveSides(movingLeft, 1);
    }

    public override void Dispose()
    {
      spider.StopCoroutine(WalkCoroutine);
      spider.StopCoroutine(IdleCoroutine);
    }
  }

  class BackwardState : SpiderState
  {
    private EnemySoundManager soundManager;
    private Coroutine WalkCoroutine;
    public BackwardState(Spider spider) : base(spider)
    {
      spiderStates = SpiderStates.Backwards;
      // ResetSpeed on entry follows the DiminishWalkSpeed calls of melee, which reaches this state
      // through StopAttacking.
      spider.ResetSpeed();
      this.soundManager = spider.soundManager;
      
      WalkCoroutine = spider.StartCoroutine(WalkSound());
    }
    
    IEnumerator WalkSound()
    {
      yield return null;
      
      while (true)
      {
        if (spider.IsWalking())
        {
          var dur = soundManager.PlaySpiderWalk(0.5f);
          yield return new WaitForSeconds(dur);
        }
        else
        {
          yield return new WaitForSeconds(0.5f);
        }
      }
    }

    /// <summary>
    /// Backing continues only while more than five enemies are counted in front and the player is
    /// within 5; either condition failing returns to strafing. For example, 6 in front at distance
    /// 4 keeps retreating, while 5 in front does not.
    /// </summary>
    public override void HalfSecondCode(int i)
    {
      if (spider.NumEnemiesInFront() <= 5 || spider.DistanceToPlayer() > 5f)
      {
        spider.SwitchTo(SpiderStates.SideWalking);
      }
    }

    public override void UpdateCode()
    {
      spider.MoveBack(0.5f);
    }

    public override void Dispose()
    {
      spider.StopCoroutine(WalkCoroutine);
    }
  }

  class RangedAttackState : SpiderState
  {
    private Coroutine attackCoroutine;
    public RangedAttackState(Spider spider) : base(spider)
    {
      spiderStates = SpiderStates.RangedAttack;

      attackCoroutine = spider.StartCoroutine(Attack());
    }

    /// <summary>
    /// After two seconds the web sound plays and the slow is applied. One frame later the ability
    /// token is returned and the spider goes to Idle, which resumes strafing after another second.
    /// </summary>
    IEnumerator Attack()
    {
      yield return new WaitForSeconds(2);
      spider.soundManager.PlaySpiderShootWeb();
      spider.ShootWebToPlayer();
      yield return null;
      spider.enemyController.ReleaseToken(spider, EnemyAttackTypes.Ability);
      spider.SwitchTo(SpiderStates.Idle);
    }

    public void StopAttack()
    {
      spider.StopCoroutine(attackCoroutine);
    }

    public override void Dispose()
    {}
  }
  
  class MeleeAttackState : SpiderState
  {
    private EnemySoundManager soundManager;
    private Coroutine WalkCoroutine;
    private Coroutine IdleCoroutine;
    public MeleeAttackState(Spider spider) : base(spider)
    {
      spiderStates = SpiderStates.MeleeAttack;
      this.soundManager = spider.soundManager;

      WalkCoroutine = spider.StartCoroutine(WalkSound());
      IdleCoroutine = spider.StartCoroutine(IdleSound());
    }
    
    IEnumerator WalkSound()
    {
      yield return null;
      
      while (true)
      {
        if (spider.IsWalking())
        {
          var dur = soundManager.PlaySpiderWalk();
          yield return new WaitForSeconds(dur);
        }
        else
        {
          yield return new WaitForSeconds(0.5f);
        }
      }
    }
    
    IEnumerator IdleSound()
    {
      yield return null;

      while (true)
      {
        var dur = soundManager.PlaySpiderWalk();
        yield return new WaitForSeconds(dur + 10);
      }
    }

    /// <summary>
    /// There is no distance check here. Melee lasts until StopAttacking moves the spider to
    /// Backwards, and the walk speed is lowered each half-second meanwhile.
    /// </summary>
    public override void HalfSecondCode(int i)
    {
      spider.DiminishWalkSpeed();
    }

    public override void UpdateCode()
    {
      spider.MoveForward(1);
    }

    public override void Dispose()
    {
      spider.StopCoroutine(WalkCoroutine);
      spider.StopCoroutine(IdleCoroutine);
    }
  }

  class IdleState : SpiderState
  {

    public IdleState(Spider spider) : base(spider)
    {
      spiderStates = SpiderStates.Idle;

      spider.StartCoroutine(WaitToStart());
    }

    IEnumerator WaitToStart()
    {
      yield return new WaitForSeconds(1);
      spider.SwitchTo(SpiderStates.SideWalking);
    }

    public override void Dispose()
    {
    }
  }

  #endregion

  protected override void Start()
  {
    enemyType = EnemyType.Spider;
    base.Start();

    state = new IdleState(this);
    soundManager.PlaySpiderSpawned();
  }
  
  public override int XPValue() {return 10;}
  public override int ScoreValue() {return 40;}

  public override string StateText()
  {
    return state.spiderStates.ToString();
  }
  protected override void DisposeState()
  {
    state.Dispose();
  }
  
  /// <summary>
  /// SetSlowed is called only when the player is not already slowed.
  /// </summary>
  void ShootWebToPlayer()
  {
    if (!player.isSlowed)
    {
      player.SetSlowed(webSlow);
    }
  }

  /// <summary>
  /// Ends an attack from outside. Melee becomes retreat. A web attack has its coroutine halted
  /// before the switch, because this state's Dispose stops nothing, so the coroutine cannot release
  /// the token or change state afterwards.
  /// </summary>
  public override void StopAttacking()
  {
    if (state.spiderStates == SpiderStates.MeleeAttack)
    {
      SwitchTo(SpiderStates.Backwards);
    }
    else if (state.spiderStates == SpiderStates.RangedAttack)
    {
      (state as RangedAttackState).StopAttack();
      SwitchTo(SpiderStates.Idle);
    }
  }

  /// <summary>
  /// Contact damage ticks while overlapping the object named Player, in every state, no more than
  /// once per Stats.AttackSpeed seconds.
  /// </summary>
  private void OnTriggerStay(Collider col)
  {
    if (col.name == "Player" && Time.time >= Stats.AttackSpeed + lastAttackTime)
    {
      soundManager.PlaySpiderMelee();
      player.ReciveDamage(Stats.Damage);
      lastAttackTime = Time.time;
    }
  }
  
  /// <summary>
  /// A wall hit while strafing reverses the strafe direction.
  /// </summary>
  private void OnTriggerEnter(Collider col)
  {
    if (col.transform.tag == "Wall" && state.spiderStates == SpiderStates.SideWalking)
    {
      var walk = state as SideState;
      walk.movingLeft = !walk.movingLeft;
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
  
  /// <summary>
  /// Disposing first stops the outgoing state's coroutines before the next state starts its own.
  /// </summary>
  void SwitchTo(SpiderStates states)
  {
    var previous = state.spiderStates;

    Debug.Log("Spider: " + previous + " <color=red>-></color> " + states);
    
    state.Dispose();
    switch (states)
    {
      case SpiderStates.SideWalking:
        state = new SideState(this);
        break;
      case SpiderStates.RangedAttack:
        state = new RangedAttackState(this);
        break;
      case SpiderStates.MeleeAttack:
        state = new MeleeAttackState(this);
        break;
      case SpiderStates.Backwards:
        state = new BackwardState(this);
        break;
      case SpiderStates.Idle:
        state = new IdleState(this);
        break;
      default:
        throw new NotImplementedException("SpiderState not implemented in SwitchTo/Spider");
    }
  }
}
