/*
 * Moves an arrow with a single push of its Rigidbody and applies damage on trigger contact. The
 * arrow is removed after five seconds if nothing else destroys it first.
 */
using UnityEngine;

public class ArrowScript : MonoBehaviour
{
 
    private int damage;
    private bool spawnedByEnemy;
    /// <summary>
    /// Multiplied by the forward vector for the one-off force, so a unit forward vector gives a
    /// push of 500.
    /// </summary>
    private int speed = 500;
    
    [System.Obsolete("Maybe used for debugging, doesn't play sound")]
    public void Init(int damage, Vector3 forward, Controller controller, bool spawnedByEnemy = false)
    {
        this.damage = damage;      
        this.spawnedByEnemy = spawnedByEnemy;     
        GetComponent<Rigidbody>().AddForce(forward * speed);       
        Destroy(gameObject, 5);
    }
    
    /// <summary>
    /// Adds a fully 3D, looping AudioSource that plays a random clip for the projectile type. The
    /// clip is picked with the controller's random generator, so the arrow is heard as it flies.
    /// </summary>
    public void Init(int damage, Vector3 forward, Controller controller, ProjectileType projectileType, bool spawnedByEnemy = false)
    {
        this.damage = damage;              
        this.spawnedByEnemy = spawnedByEnemy;     

        DataManager data = controller.dataManager;
        
        var audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.spatialize = true;
        audioSource.spatialBlend = 1;
        audioSource.playOnAwake = false;
        audioSource.loop = true;
        AudioClip[] clips = data.ProjectileAudioClip(projectileType);
        int index = controller.rngesus.Next(clips.Length); 
        audioSource.clip = clips[index];
        audioSource.Play();
        GetComponent<Rigidbody>().AddForce(forward * speed);       
        Destroy(gameObject, 5);
    }

    void OnTriggerEnter(Collider col)
    {
        // Enemy arrows affect only the object named Player and are destroyed on that hit. Player
        // arrows damage anything tagged Enemy and keep flying; in this method only a Door destroys
        // them.
        if (spawnedByEnemy)
        {
            if (col.transform.name == "Player")
            {
                col.gameObject.GetComponent<Player>().ReciveDamage(damage);
                Destroy(gameObject);
            }
        }
        else
        {
            if (col.tag == "Enemy")
            {
                IEnemyHit ieh = col.gameObject.GetComponent<IEnemyHit>();
                ieh.RecieveHit(damage);
            }

            if (col.tag == "Door")
            {
                Destroy( gameObject);
            }
        }        
    }
}
