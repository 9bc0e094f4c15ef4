/*
 * Defines the enemy kinds and the abstract base class that enemy behaviours extend. Static
 * factories instantiate a shared Enemy prefab, attach the concrete subclass and hand it the
 * EnemyController before its Start runs. Start then loads stats by enemy or boss type, caches the
 * player and begins a half-second tick that subclasses can override. Subclasses act through
 * protected helpers for facing the player, moving toward, away from or around them, dashing,
 * slowing in crowds and shooting arrows. Attack permission comes from the EnemyController's token
 * pool, and OnDeath and ReleaseTokens hand tokens back to it.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public enum EnemyType
{
    Corpse,
    Spider,
    Vampire,
    Skeleton,
    Necromancer,
    StoneGolem,
    Imp
}

public abstract class Enemy : Actor, IEnemyHit
{  
    protected GameObject playerObj;
    protected Player player;
    protected EnemySoundManager soundManager;
    protected EnemyController enemyController;

    /// <summary>
    /// Counts hits taken; OnRecieveDamage increments it once per damage event.
    /// </summary>
    public int timesHit = 0;
    /// <summary>
    /// Optional hook a subclass may assign. DamagedSoundEnumerator invokes it after roughly 70% of
    /// damaged sounds and skips it when it is null. Its returned float is not used.
    /// </summary>
    protected System.Func<float> RageSoundAfterDamage;

    // ABSTRACT
    public abstract int XPValue();
    public abstract int ScoreValue();
    public abstract string StateText();
    protected abstract void DisposeState();
    public abstract void StopAttacking();

    /// <summary>
    /// Shared by every running DashRoutine, so clearing it ends all of them on their next frame.
    /// </summary>
    protected bool isDashing { get; private set; } = true;
    private Coroutine DashCoroutine;


    /// <summary>
    /// AddComponent returns the new component, so enemyController is assigned before Unity calls
    /// that component's Start. An EnemyType with no case here throws.
    /// </summary>
    public static GameObject CreateEnemy(Vector3 position, EnemyType enemyType, EnemyController enemyController)
    {
        GameObject obj = Instantiate(Resources.Load("Prefabs/Enemy", typeof(GameObject)), position, Quaternion.identity) as GameObject;
        obj.transform.name = "Enemy";
        obj.transform.tag = "Enemy";

        switch(enemyType)
        {
            case EnemyType.Corpse:
                obj.AddComponent<Corpse>().enemyController = enemyController;
                break;

            case EnemyType.Spider:
                obj.AddComponent<Spider>().enemyController = enemyController;
                break;

            case EnemyType.Vampire:
                obj.AddComponent<Vampire>().enemyController = enemyController;
                break;

            case EnemyType.Skeleton:
                obj.AddComponent<Skeleton>().enemyController = enemyController;
                break;

            case EnemyType.Necromancer:
                obj.AddComponent<Necromancer>().enemyController = enemyController;
                break;

            case EnemyType.StoneGolem:
                obj.AddComponent<StoneGolem>().enemyController = enemyController;
                break;

            case EnemyType.Imp:
                obj.AddComponent<Imp>().enemyController = enemyController;
                break;

            default:
                throw new System.Exception("EnemyType not dealt with in CreateEnemy/Enemy");
        }

        return obj;
    }

    /// <summary>
    /// Uses the same prefab, name and tag as CreateEnemy, so lookups by the "Enemy" tag find bosses
    /// and regular enemies alike.
    /// </summary>
    public static GameObject CreateBoss(Vector3 position, BossType bossType, EnemyController enemyController)
    {
        GameObject obj = Instantiate(Resources.Load("Prefabs/Enemy", typeof(GameObject)), position, Quaternion.identity) as GameObject;
        obj.transform.name = "Enemy";
        obj.transform.tag = "Enemy";

        switch(bossType)
        {
            case BossType.Basilisk:
                obj.AddComponent<Basilisk>().enemyController = enemyController;
                break;

            case BossType.Cerberus:
                obj.AddComponent<Cerberus>().enemyController = enemyController;
                break;

            default:
                throw new System.Exception("Boss not dealt with in CreateBoss/Boss");
        }

        return obj;
    }

    public bool RareEnemy 
    { 
        get;
        protected set;
    }

    public bool isBoss
    {
        get;
        protected set;
    }

    public EnemyType enemyType 
    { 
        get; 
        protected set; 
    }

    public BossType bossType 
    { 
        get; 
        protected set; 
    }

    // Unity start
    override protected void Start ()
    {
        // Stats are chosen by isBoss, so a subclass must set isBoss and its enemyType or bossType
        // before this runs. The baselines are taken after Stats is assigned; ResetSpeed and
        // DiminishWalkSpeed scale from InitialWalkSpeed.
        base.Start();

        Stats = isBoss  ? new Classes.ActorStats(DataManager.GetBossStats(bossType))
                        : new Classes.ActorStats(DataManager.GetEnemyStats(enemyType));

        InitialWalkSpeed = WalkSpeed;
        InitialHealth = Health;

        // Requires a scene object named "Player" that carries a Player component. The cached
        // references feed every movement and distance helper.
        playerObj = GameObject.Find("Player");
        player = playerObj.GetComponent<Player>();

        // Each enemy adds its own EnemySoundManager, which DamagedSoundEnumerator later asks for
        // clips and their durations.
        soundManager = gameObject.AddComponent<EnemySoundManager>();
        soundManager.Init();

        StartCoroutine(EveryHalfSecondCoroutine());
	}



    // DIE
    [ContextMenu("Kill")]
    override protected void OnDeath()
    {
        // State is disposed and tokens are handed back before the controller removes the object,
        // so no slot this enemy held stays blocked for the others.
        DisposeState();
        enemyController.ReleaseAllTokens(this);

        if (isBoss) 
        {   
            controller.KillBoss(gameObject);
        }  
        else
        {
            controller.KillEnemy(gameObject);
        }
    }

    /// <summary>
    /// IEnemyHit entry point that forwards the damage to ReciveDamage.
    /// </summary>
    public void RecieveHit(int damage)
    {
        ReciveDamage(damage);
    }

    // DAMAGE
    override protected void OnRecieveDamage()
    {
        timesHit++;
    }

    override protected void PlayDamagedSound()
    {
        StartCoroutine(DamagedSoundEnumerator());
    }
    /// <summary>
    /// Waits 0.5 s, plays the type's damaged clip and waits the float PlayDamagedSound returns.
    /// Then, when NextDouble is below 0.7 (about 70% for a uniform draw), it waits another 0.5 s
    /// and fires the rage hook. Overlapping hits run separate coroutines.
    /// </summary>
    private IEnumerator DamagedSoundEnumerator()
    {
        yield return new WaitForSeconds(0.5f);
        if (isBoss)
            yield return new WaitForSeconds(soundManager.PlayDamagedSound(bossType));
        else 
            yield return new WaitForSeconds(soundManager.PlayDamagedSound(enemyType));


        if (controller.rngesus.NextDouble() < 0.7)
        {
            yield return new WaitForSeconds(0.5f);
            if (RageSoundAfterDamage == null)
                yield break;

            RageSoundAfterDamage.Invoke();
        }
    }

    private IEnumerator EveryHalfSecondCoroutine()
    {
        // Calls EveryHalfSecond at once with 0, then every 0.5 s with an incremented tick, so i =
        // 4 is about 2 s after Start. The loop runs until Unity stops the coroutine along with the
        // object.
        int i = 0;
        while(true)
        {
            EveryHalfSecond(i);
            yield return new WaitForSeconds(0.5f);
            ++i;
        }
    }
    /// <summary>
    /// Empty by default; subclasses override it to act periodically using the tick count.
    /// </summary>
    protected virtual void EveryHalfSecond(int i)
    {
        
    }

    // MOVEMENT

    protected void MoveForward(float speedMultiplier = 1.0f)
    {
        // Re-aims at the player on every call. SimpleMove takes a velocity in units per second and
        // applies gravity itself.
        transform.LookAt( playerObj.transform, Vector3.up );
        Vector3 forward = transform.TransformDirection(Vector3.forward);
        character.SimpleMove(WalkSpeed * speedMultiplier * forward);
    }

    protected void MoveBack(float speedMultiplier = 1.0f)
    {
        // Faces the player but moves along the local back axis, retreating at WalkSpeed times the
        // multiplier.
        transform.LookAt( playerObj.transform, Vector3.up );
        Vector3 forward = transform.TransformDirection(Vector3.back);
        character.SimpleMove(WalkSpeed * speedMultiplier * forward);
    }

    protected void MoveSides(bool moveLeft, float speedMultiplier = 1.0f)
    {
        transform.LookAt(playerObj.transform, Vector3.up);
        // After facing the player, local left or right is perpendicular to the line toward them,
        // so repeated calls strafe around the player.
        Vector3 dir = moveLeft ? Vector3.left : Vector3.right;         
        Vector3 forward = transform.TransformDirection(dir);

        character.SimpleMove(WalkSpeed * speedMultiplier * forward);
    }

    protected void DiminishWalkSpeed()
    {
        // Logistic slowdown by crowding: speed = InitialWalkSpeed * (1 - 1/(1 + e^(5 - n))) for n
        // enemies closer to the player. With n = 0 about 99.3% of the speed remains, n = 5 gives
        // 50% and n = 10 leaves about 0.7%.
        int currentEnemiesInFront = NumEnemiesInFront();
        float thing = 1.0f / (1.0f + Mathf.Exp(5 - currentEnemiesInFront));
        WalkSpeed = InitialWalkSpeed * (1 - thing);
    }

    protected void ResetSpeed()
    {
        WalkSpeed = InitialWalkSpeed;
    }

    public void StopWalking()
    {
        // A zero SimpleMove applies gravity but no horizontal motion, and it only holds until the
        // next move call.
        character.SimpleMove(Vector3.zero);
    }

    public bool IsWalking()
    {
        // Exact comparison, so any residual CharacterController velocity, including falling,
        // counts as walking.
        return character.velocity.magnitude != 0;
    }

    protected void StopDash()
    {
        isDashing = false;
    }

    protected void Dash(float speedMultiplier = 1.0f)
    {
        // Each call starts a separate DashRoutine. All of them share isDashing, so StopDash, or
        // any one of them arriving, ends every dash.
        isDashing = true;
        DashCoroutine = StartCoroutine(DashRoutine(speedMultiplier));
    }

    private IEnumerator DashRoutine(float speedMultiplier)
    {
        // The target is the player's position when the dash starts, so the enemy charges a fixed
        // point and does not track the player.
        Vector3 position = player.transform.position; 

        while (isDashing)
        {
            transform.LookAt(position, Vector3.up);
            Vector3 forward = transform.TransformDirection(Vector3.forward);
            character.SimpleMove(WalkSpeed * speedMultiplier * forward);

            float distance = Vector3.Distance(transform.position, position);
            // Getting within 1 unit ends the dash. If the point is never reached, the dash runs
            // until StopDash.
            if (distance < 1.0f)
                isDashing = false;

            yield return null;
        }

    }

    // ATTACK 
    protected float DistanceToPlayer()
    {
        return Vector3.Distance(transform.position, player.transform.position);
    }

    protected float DistanceToPlayer(GameObject enemy)   //for specific enemy
    {
        return Vector3.Distance(enemy.transform.position, player.transform.position);
    }

    protected int NumEnemiesInFront()
    {
        // Counts enemies strictly closer to the player than this one. The strict comparison leaves
        // this enemy out of its own count.
        float thisDistanceToPlayer = DistanceToPlayer(gameObject);
        var temp = enemyController.enemyList.Where(enemy => DistanceToPlayer(enemy) < thisDistanceToPlayer);
        return temp.Count();
    }

    protected int NumEnemiesInFront(GameObject limitEnemy)
    {
        // The same count, measured against another enemy's distance to the player.
        float thisDistanceToPlayer = DistanceToPlayer(limitEnemy);
        var temp = enemyController.enemyList.Where(enemy => DistanceToPlayer(enemy) < thisDistanceToPlayer);
        return temp.Count();
    }

    protected int NumEnemiesInFront(float range)
    {
        // Counts every listed enemy within range of the player, including this one when it
        // qualifies.
        var temp = enemyController.enemyList.Where(enemy => DistanceToPlayer(enemy) < range);
        return temp.Count();
    }

    protected void ShootArrow(ProjectileType projectileType)
    {
        // Spawns at this enemy's position facing its forward, passing Stats.Damage and marking the
        // arrow as enemy-spawned.
        Quaternion rot = Quaternion.LookRotation(transform.forward, Vector3.up);
        GameObject projectile = Instantiate(Resources.Load("Prefabs/Arrow", typeof(GameObject)), transform.position, rot) as GameObject;
        projectile.GetComponent<ArrowScript>().Init( Stats.Damage, transform.forward, controller, projectileType: projectileType, spawnedByEnemy: true);
    }

    protected void ChangeBodySize(float radius)
    {
    }

    [ContextMenu("Release attack tokens")]
    public void ReleaseTokens()
    {
        // Inspector context-menu entry that hands back every token this enemy holds.
        enemyController.ReleaseAllTokens(this);
    }
}
