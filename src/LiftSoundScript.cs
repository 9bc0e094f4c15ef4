/*
 * Plays the first pack idle clip from the DataManager object as a quiet, fully 3D sound. The first
 * play comes after one second, and it then repeats with a one-second silence between plays.
 */
using System.Collections;
using UnityEngine;

public class LiftSoundScript : MonoBehaviour {
	AudioSource source;
    float clipLength;

    public void Start()
    {
		DataManager data = GameObject.Find("DataManager").GetComponent<DataManager>();
		AudioClip tempClip = data.packIdleSound[0];
        source = gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.loop = false;
        source.clip = tempClip;
        source.volume = 0.2f;
        source.spatialBlend = 1f;

        // Each wait covers the clip plus one second, so a 2.5 s clip starts every 3.5 s.
        clipLength = tempClip.length + 1f;

        StartCoroutine(PlaySoundCoroutine());
    }

    IEnumerator PlaySoundCoroutine()
    {
        yield return new WaitForSeconds(1);

        while (true)
        {
            source.Play();
            yield return new WaitForSeconds(clipLength);
        }
    }
}
