/*
 * Abstract base for characters that keeps health and walk speed in one stats object and routes
 * healing, initial health and damage through overridable hooks. Start must run before WalkSpeed or
 * ReciveDamage are used, since both go through the controller and data manager it looks up.
 */
using UnityEngine;

public abstract class Actor : MonoBehaviour
{
    protected Controller controller;
    protected DataManager data;
    //<STATS>
    protected CharacterController character;
    protected float InitialWalkSpeed;
    public float lastAttackTime;
    protected Classes.ActorStats Stats = new Classes.ActorStats();

    public float WalkSpeed
    {
        // The KaalsLocket boss item halves the stored speed, so 6 reads as 3; the setter always
        // stores the unhalved value.
        get { return data.HasBossItem(BossItem.KaalsLocket) ? Stats.WalkSpeed / 2 : Stats.WalkSpeed; }
        set { Stats.WalkSpeed = value; }
    }
    public int Health => Stats.Health;
    public int InitialHealth { get; protected set; }

    public bool HasBeenDamaged => (InitialHealth != Health);
    public int HealthPercentage => (int)((float)Health / InitialHealth * 100);
    //</STATS>

    //<INIT>
    protected virtual void Start()
    {
        character = GetComponent<CharacterController>();
        controller = GameObject.Find("GameManager").GetComponent<Controller>();
        data = controller.dataManager;
    }
    //</INIT>
    //<ACTIONS>
    public void Heal(int amount)
    {
        if (amount <= 0) return;
        // Healing is capped at MaxHealth, so 90 healed by 20 with a maximum of 100 ends at 100.
        Stats.Health = (amount + Stats.Health) > Stats.MaxHealth ? (Stats.MaxHealth) : (amount + Stats.Health);
        OnHealthChanged();
    }

    public void SetInitialHealth(int health)
    {
        if (health <= 0) return;
        Stats.Health = health;
        OnHealthChanged();
    }

    public void ReciveDamage(int damage)
    {
        if (damage <= 0) return;
        // This guard keeps OnDeath from firing again while health stays at or below zero.
        if (Health <= 0) return;

        Stats.Health -= damage;
        OnRecieveDamage();
        OnHealthChanged();

        // On death the canvas refresh and damaged sound are skipped.
        if (Stats.Health <= 0) OnDeath();
        else
        {
            controller.UpdateGameCanvas();
            PlayDamagedSound();
        }
    }
    //</ACTIONS>

    //<AUDIO>
    protected abstract void PlayDamagedSound();
    //</AUDIO>

    //<EVENTS>

    protected virtual void OnDeath() { }

    protected virtual void OnRecieveDamage() { }

    protected virtual void OnHealthChanged() { }

    //</EVENTS>
}
