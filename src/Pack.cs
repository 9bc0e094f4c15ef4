/*
 * Loot pickup holding its drop type and rare-enemy flag, repeating a quiet 3D idle sound on the
 * AudioSource already on the object. Init must run after instantiation, as LootDropper does,
 * before ResetvolumeToNormal, which relies on the source Init assigns.
 */
using System.Collections;
using UnityEngine;

public class Pack : MonoBehaviour
{
	AudioSource source;
	public LootDrops type;
	float clipLength;
	public bool RareEnemy;
	public void Init(LootDrops type, bool rareEnemy)
	{
		RareEnemy = rareEnemy;
		this.type = type;
		DataManager data = GameObject.Find("DataManager").GetComponent<DataManager>();
		AudioClip tempClip = data.packIdleSound[0];
		source = gameObject.GetComponent<AudioSource>();
		source.playOnAwake = false;
		source.loop = false;
		source.clip = tempClip;
		source.volume = 0.1f;
		source.spatialBlend = 1f;

		// Waits one second past the clip's end before replaying it.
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
	public void ResetvolumeToNormal()
	{
		source.volume = 0.5f;
	}
}
