/*
 * Runs a vampire enemy, flagged as rare, through four states swapped by SwitchTo, which disposes
 * the old state first. It appears idle, then strafes sideways. Once the player has been damaged,
 * it may claim an ability token, even revoking all melee tokens to get one, and charges at five
 * times its initial walk speed. Touching the player while charging bites and returns the token.
 * Both a bite and touching the player while circling send the vampire through a teleport away from
 * the player and back to idle.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = System.Random;

public class Vampire : Enemy
{
  VampireState state;
  #region VampireStates

  abstract class VampireState : IDisposable
  {
    public VampireStates vampireStates;
    protected Vampire vampire;
    public abstract void Dispose();

    public VampireState(Vampire vampire)
    {
      this.vampire = vampire;
    }

    public virtual void UpdateCode(){}

    public virtual void HalfSecondCode(int i){}
  }

  class CircleState : VampireState
  {
    public bool movingLeft;
    EnemyController enemyController;
    Random rngesus;
    Player player;
    EnemySoundManager soundManager;
    private Coroutine WalkCoroutine;
    private Coroutine IdleSoundCoroutine;
    
    public CircleState(Vampire vampire) : base(vampire)
    {
      vampireStates = VampireStates.Circle;
      // ResetSpeed here follows the fivefold speed that AttackState sets.
      vampire.ResetSpeed();
      rngesus = vampire.controller.rngesus;
      this.enemyController = vampire.enemyController;
      this.soundManager = vampire.soundManager;
      this.player = vampire.player;
      
      var d = (float)rngesus.NextDouble();
      movingLeft = d > 0.5f ? true : false;
      
      WalkCoroutine = vampire.StartCoroutine(WalkSound());
      IdleSoundCoroutine = vampire.StartCoroutine(IdleSound());
    }
    
    /// <summary>
    /// Loops the attack-walk clip back to back for as long as this state lives, without checking
    /// whether the vampire is moving.
    /// </summary>
    IEnumerator WalkSound()
    {
      yield return null;
      
      while (true)
      {
        Debug.Log("Starting walk music");
        var dur = soundManager.PlayVampireAttackWalk();
        yield return new WaitForSeconds(dur);
      }
    }
    
    /// <summary>
    /// First plays the spawn sound after 5 seconds, then repeats every clip length plus 7 seconds.
    /// </summary>
    IEnumerator IdleSound()
    {
      yield return new WaitForSeconds(5f);

      while (true)
      {
        var dur = soundManager.PlayVampireSpawned();
        yield return new WaitForSeconds(dur + 7);
      }
    }

    /// <summary>
    /// The same draw d flips direction above 0.5 and allows an attack below 0.2, so any tick does
    /// at most one of these. Attacks are considered only once the player has been damaged.
    /// </summary>
    public override void HalfSecondCode(int i)
    {
      var d = (float)rngesus.NextDouble();
      if (d > 0.5)
      {
        movingLeft = !movingLeft;
      }

      if (vampire.player.HasBeenDamaged)
      {
        // With no melee attackers, only the 20% roll and a token are needed. Otherwise i must also
        // be a multiple of 3, as with d 0.15 at i 6, and every melee token is revoked before the
        // ability token is requested.
        if (enemyController.NumMeleeAttackers == 0)
        {
          if (d < 0.2f && enemyController.RequestAttackToken(vampire,EnemyAttackTypes.Ability))
          {
            vampire.SwitchTo(VampireStates.Attack);
          }
        }
        else if(d < 0.2f && i%3 == 0)
        {
          enemyController.RevokeAllOfType(EnemyAttackTypes.Melee);
          if (enemyController.RequestAttackToken(vampire, EnemyAttackTypes.Ability))
          {
            vampire.SwitchTo(VampireStates.Attack);
          }
        }
      }
    }

    public override void UpdateCode()
    {
      vampire.MoveSides(movingLeft, 1);
    }

    public override void Dispose()
    {
      vampire.StopCoroutine(WalkCoroutine);
      vampire.StopCoroutine(IdleSoundCoroutine);
    }
  }

  class AttackState : VampireState
  {
    EnemySoundManager soundManager;
    private Coroutine WalkCoroutine;

    public AttackState(Vampire vampire) : base(vampire)
    {
      vampireStates = VampireStates.Attack;
      this.soundManager = vampire.soundManager;
      // Charging speed is five times the initial speed, so 2 becomes 10; CircleState's ResetSpeed
      // lowers it again.
      vampire.WalkSpeed = vampire.InitialWalkSpeed * 5f;
      WalkCoroutine = vampire.StartCoroutine(WalkSound());
    }
    
    IEnumerator WalkSound()
    {
      yield return null;
      
      while (true)
      {
        Debug.Log("Starting walk music");
        var dur = soundManager.PlayVampireAttackWalk();
        yield return new WaitForSeconds(dur);
      }
    }

    public override void UpdateCode()
    {
      vampire.MoveForward(1);
    }

    public override void Dispose()
    {
      vampire.StopCoroutine(WalkCoroutine);
    }
  }

  class TeleportState : VampireState
  {
    public TeleportState(Vampire vampire) : base(vampire)
    {
      vampireStates = VampireStates.Teleport;
      
      vampire.StartCoroutine(TeleportCoroutine());
    }

    IEnumerator TeleportCoroutine()
    {
      yield return new WaitForSeconds(1);
      vampire.soundManager.PlayVampireTeleport();
      // After a one-second pause the vampire jumps to a point the controller picks away from the
      // player, then reappears through Idle.
      vampire.transform.position = vampire.controller.GetPositionAwayFromPlayer();
      vampire.SwitchTo(VampireStates.Idle);
    }

    public override void Dispose()
    {
    }
  }
  
  class IdleState : VampireState
  {
    public IdleState(Vampire vampire) : base(vampire)
    {
      vampireStates = VampireStates.Idle;

      vampire.StartCoroutine(WaitToStart());
    }

    IEnumerator WaitToStart()
    {
      vampire.soundManager.PlayVampireSpawned();
      yield return new WaitForSeconds(1);
      vampire.SwitchTo(VampireStates.Circle);
    }

    public override void Dispose()
    {
    }
  }

  #endregion

  protected override void Start()
  {
    enemyType = global::EnemyType.Vampire;
    RareEnemy = true;
    base.Start();

    state = new IdleState(this);
  }
  
  public override int XPValue() {return 50;}
  public override int ScoreValue() {return 80;}
  
  public override string StateText()
  {
    return state.vampireStates.ToString();
  }
  protected override void DisposeState()
  {
    state.Dispose();
  }

  /// <summary>
  /// Ending an attack from outside skips the bite and goes straight to teleporting.
  /// </summary>
  public override void StopAttacking()
  {
    if (state.vampireStates == VampireStates.Attack)
    {
      SwitchTo(VampireStates.Teleport);
    }
  }

  /// <summary>
  /// Wall contact reverses the strafe only while circling. A charge bites at most once because the
  /// state becomes Teleport at once, which also keeps the Circle check below from firing. Touching
  /// the player while circling teleports without damage.
  /// </summary>
  private void OnTriggerEnter(Collider col)
  {
    if (col.transform.tag == "Wall" && state.vampireStates == VampireStates.Circle)
    {
      var circle = state as CircleState;
      circle.movingLeft = !circle.movingLeft;
    }
    else if (col.name == "Player")
    {
      if (state.vampireStates == VampireStates.Attack)
      {
        {
          player.ReciveDamage(Stats.Damage);
          soundManager.PlayVampireBite();
          enemyController.ReleaseToken(this, EnemyAttackTypes.Ability);
          SwitchTo(VampireStates.Teleport);
        }
      }

      if (state.vampireStates == VampireStates.Circle)
      {
        SwitchTo(VampireStates.Teleport);
      }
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
  
  void SwitchTo(VampireStates states)
  {
    var previous = state.vampireStates;

    Debug.Log("Vampire: " + previous + " <color=red>-></color> " + states);
    
    // Old coroutines stop before the new state starts its own.
    state.Dispose();
    switch (states)
    {
      case VampireStates.Idle:
        state = new IdleState(this);
        break;
      case VampireStates.Circle:
        state = new CircleState(this);
        break;
      case VampireStates.Attack:
        state = new AttackState(this);
        break;
      case VampireStates.Teleport:
        state = new TeleportState(this);
        break;
      default:
        throw new NotImplementedException("VampireState not implemented in SwitchTo/Vampire");
    }
  }
}
