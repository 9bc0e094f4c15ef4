/*
 * Plays wall sounds at the wall point closest to the other object. A rubbing sound plays while the
 * player stays against a wall, and a metal hit plays when a sword or arrow enters it. Colliders
 * are matched by object name, and clips are picked at random with the DataManager's shared random
 * generator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallScript : MonoBehaviour
{
    private Collider wallCollider;
    private DataManager data;
    System.Random rngesus; 

    private bool canPlaySound = true;
    /// <summary>
    /// Static, so all walls share one flag: it becomes true while the player stays in any wall and
    /// false when the player leaves any wall.
    /// </summary>
    public static bool PlayerHasTouchedWall { get; private set; }
    void Start()
    {
        wallCollider = GetComponent<Collider>();
        data = GameObject.Find("DataManager").GetComponent<DataManager>();
        rngesus = data.rngesus;
    }

    

    public void OnTriggerStay(Collider col)
    {
        switch (col.name)
        {
            case "Player":
                PlayerHasTouchedWall = true;
                // The coroutine clears canPlaySound at once, so each touch sound plays to its end
                // plus half a second before another can start. A 1.2 second clip allows the next
                // one 1.7 seconds later.
                if (canPlaySound)
                {
                    Vector3 pos = wallCollider.ClosestPointOnBounds(col.transform.position);
                    StartCoroutine(PlayStickOnWallSound(pos));
                }

                break;
        }
    }

    public void OnTriggerExit(Collider col)
    {
        switch (col.name)
        {
            case "Player":
                PlayerHasTouchedWall = false;
                break;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        Vector3 pos = wallCollider.ClosestPointOnBounds(col.transform.position);
        switch (col.name)
        {
            case "Sword":
                PlayMetalSound(pos);
                break;
            case "Arrow":
                PlayMetalSound(pos);
                // Arrows that hit a wall are removed here, since ArrowScript itself destroys them
                // only on a door, on the player or when its timer runs out.
                Destroy(col.gameObject);
                break;
        }
    }

    void PlayMetalSound(Vector3 pos)
    {
        int i = rngesus.Next(data.metalOnWall.Length);
        AudioClip clip = data.metalOnWall[i];
        AudioSource.PlayClipAtPoint(clip, pos);
    }
    

    IEnumerator PlayStickOnWallSound(Vector3 pos)
    {
        canPlaySound = false;
        int i = rngesus.Next(data.PlayerStickOnWallSound.Length);
        AudioClip clip = data.PlayerStickOnWallSound[i];
        AudioSource.PlayClipAtPoint(clip, pos);
        yield return new WaitForSeconds(clip.length);
        yield return new WaitForSeconds(0.5f);
        canPlaySound = true;
    }
}
