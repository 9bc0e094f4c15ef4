/*
 * One segment of the basilisk's body. After Init, it turns toward the object ahead of it each
 * frame and moves forward at a speed that grows with the gap. It forwards hits to the head and
 * hurts the player on contact during the head's third-phase slither.
 */
using System;
using System.Collections;
using UnityEngine;
public class BasiliskBodyParts : MonoBehaviour, IEnemyHit
{
    Transform target;
    float speed;
    float InitialSpeed;
    CharacterController character;
    public Basilisk basilisk;
    Player player;
    int damage;
    bool catchUp = true;
    System.Random rngesus;

    AudioSource source;
    AudioClip[] slitherSound;
    Coroutine WalkCoroutine;
    bool hasStarted;
    /// <summary>
    /// Must run before the segment does anything, since Update returns until hasStarted is set;
    /// only segments with shouldPlaySound get an AudioSource and the slither-sound loop.
    /// </summary>
    public void Init(Basilisk basilisk, Transform target, Player player, Controller controller, int damage, bool shouldPlaySound, bool catchUp = true)
    {
        this.basilisk = basilisk;
        this.target = target;
        this.catchUp = catchUp;
        this.player = player;
        this.damage = damage;
        rngesus = controller.rngesus;
        character = GetComponent<CharacterController>();
        InitialSpeed = 2;
        hasStarted = true;
        if (shouldPlaySound)
        {
            source = gameObject.AddComponent<AudioSource>();

            source.playOnAwake = false;
            source.loop = false;
            source.spatialize = true;
            source.spatialBlend = 1f;
            source.rolloffMode = AudioRolloffMode.Logarithmic;

            slitherSound = controller.dataManager.BasiliskWalkSound;

            WalkCoroutine = StartCoroutine(WalkSound());
        }
    }

    /// <summary>
    /// While the head is walking, plays a random slither clip and waits for its length; otherwise
    /// it polls again every half second.
    /// </summary>
    IEnumerator WalkSound()
    {
        yield return null;
        while (true)
        {
            if (basilisk.IsWalking())
            {
                var dur = PlaySound();
                yield return new WaitForSeconds(dur);
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
            }

        }
    }

    private float PlaySound()
    {
        int index = rngesus.Next(slitherSound.Length);
        var clip = slitherSound[index];
        source.PlayOneShot(clip);
        return clip.length;
    }
    public void Update()
    {
        if (!hasStarted)
        {
            return;
        }
        transform.LookAt(target, Vector3.up);
        Vector3 forward = transform.TransformDirection(Vector3.forward);
        // Moves with the speed computed on the previous frame, so the first frame moves at 0.
        character.SimpleMove(speed * forward);
        if (catchUp)
        {
            var distance = Vector3.Distance(transform.position, target.position);
            // Speed is InitialSpeed (2) times Mathg.NumOrZero of the gap beyond 0.5 units, then
            // set to 0 while the head is not walking.
            speed = InitialSpeed * Mathg.NumOrZero(distance - 0.5f);
            if (!basilisk.IsWalking())
            {
                speed = 0;
            }
        }
    }
    /// <summary>
    /// Damage to any segment goes to the head, so the whole body shares one health pool.
    /// </summary>
    public void RecieveHit(int damage)
    {
        basilisk.ReciveDamage(damage);
    }

    void OnTriggerStay(Collider col)
    {
        if (!basilisk.CanBodyDealDamage())
            return;
        if (col.name == "Player")
        {
            // Throttled by the head's shared lastAttackTime: with AttackSpeed 1 and a last hit at
            // 10 s, the next hit can land at 11 s.
            if (Time.time >= DataManager.BasiliskStats.AttackSpeed + basilisk.lastAttackTime)
            {
                player.ReciveDamage(damage);
                basilisk.lastAttackTime = Time.time;
            }
        }
    }
}
