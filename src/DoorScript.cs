/*
 * Controls a door that switches between open and closed. Opening makes its collider a trigger,
 * tags it Door and plays a looping random tune. Closing stops the tune, adds a WallScript and a
 * kinematic Rigidbody, makes the collider solid and tags it Wall. Init must run first, since the
 * random source, note clips and data manager come from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    private AudioSource shotSource;
    private AudioSource musicSource;
    private Coroutine musicCoroutine;
    public BoxCollider boxCollider;
    private WallScript wallScript;
    private Rigidbody rb;
    private DataManager dataManager;
    private System.Random rngesus;
    private readonly int lengthOfSong = 10;
    public int roomAfterDoor;
    public bool isLocked;
    public bool hasPlayedOpenSound;
    private AudioClip[] notes;

    /// <summary>
    /// Looks up the shared random source and note clips by GameObject name, so GameManager and
    /// DataManager objects must exist in the scene.
    /// </summary>
    public void Init(DataManager dataManager)
    {
        shotSource = GetComponent<AudioSource>();
        shotSource.playOnAwake = false;
        this.dataManager = dataManager;
        rngesus = GameObject.Find("GameManager").GetComponent<Controller>().rngesus;
        notes = GameObject.Find("DataManager").GetComponent<DataManager>().doorNotes;
    }
    [ContextMenu("Open")]
    public void Open()
    {
        // The wall-to-door work runs only when the door was locked, so calling Open twice does not
        // add a second music source.
        if (isLocked)
        {
            musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.playOnAwake = false;
            musicSource.loop = false;
            musicSource.spatialize = true;
            musicSource.spatialBlend = 1f;
            musicSource.rolloffMode = AudioRolloffMode.Logarithmic;
            // A pitch of 0.8 plays every note lower than recorded.
            musicSource.pitch = 0.8f;
            musicCoroutine = StartCoroutine(PlayMusic());
            if (wallScript != null)
            {
                Destroy(wallScript);
            }
            if (rb != null)
            { 
                Destroy(rb);
            }
            transform.tag = "Door";
        }
        Lock(false);
    }
    public void Close()
    {
        if (!isLocked)
        {
            StopCoroutine(musicCoroutine);

            if (musicSource != null) 
                Destroy(musicSource);
 
            wallScript = gameObject.AddComponent<WallScript>();
            rb = gameObject.AddComponent<Rigidbody>();
            rb.useGravity = false;
            rb.isKinematic = true;
            transform.tag = "Wall";
        }
        Lock(true);
    }
    public void Lock(bool lok)
    {
        // A locked door has a solid collider; an unlocked one is a trigger that lets the player
        // through.
        boxCollider.isTrigger = !lok;
        isLocked = lok;
    }
    
    public void SoundLockAfterPlayerCrosses()
    {
        StartCoroutine(LockSoundCoroutine());
    }
    
    /// <summary>
    /// Plays a random crossing clip at the door's position three seconds after the call.
    /// </summary>
    private IEnumerator LockSoundCoroutine()
    {
        yield return new WaitForSeconds(3);
        var clips = dataManager.PlayerCrossDoorSound;
        int index = rngesus.Next(clips.Length);
        AudioSource.PlayClipAtPoint(clips[index], transform.position);
    }

    
    

    IEnumerator PlayMusic()
    {
        yield return new WaitForSeconds(1);

          
        int[] tune = ChooseTune(notes.Length);
        int iteration = 0;
      
        
        while (true)
        {
            // Wraps the index: with lengthOfSong 10, the 11th pass plays tune[0] again.
            iteration = Mathg.mod(iteration, lengthOfSong);
          
            musicSource.clip = notes[tune[iteration]];
            musicSource.Play();
            // Waits for the note to end, then 0.1 s and two frames before the next note.
            yield return new WaitUntil(()=>!musicSource.isPlaying);
            yield return new WaitForSeconds(0.1f); 
            yield return null;
            yield return null;
            iteration++;
        }
    }

    /// <summary>
    /// Draws lengthOfSong random note indexes and avoids the same note twice in a row: if the
    /// previous note was 5 and 5 is drawn again, it becomes 4; if the previous was 0, it becomes 1.
    /// </summary>
    int[] ChooseTune(int numberOfNotes)
    {
        int[] tuneArray = new int[lengthOfSong];

        for (int i = 0; i < lengthOfSong; i++)
        {
            tuneArray[i] = rngesus.Next(numberOfNotes);
            if (i > 0 && tuneArray[i-1] == tuneArray[i])
                tuneArray[i] = tuneArray[i - 1] > 1 ? tuneArray[i - 1] - 1 : tuneArray[i - 1] + 1;
        }

        return tuneArray;
    }

}
