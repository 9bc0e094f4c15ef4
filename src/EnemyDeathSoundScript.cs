/*
 * Plays a death clip for an enemy or boss on the attached AudioSource, then destroys its object
 * once playback ends; Init must be called first.
 */
using UnityEngine;

public class EnemyDeathSoundScript : MonoBehaviour 
{
	AudioSource source;

	public EnemyDeathSoundScript()
	{
		
	}

	public void Init(EnemyType enemyType, DataManager data)
	{
		source = GetComponent<AudioSource>();
		source.clip = data.EnemyDeathSound(enemyType);
		source.Play();
	}

	public void Init(BossType bossType, DataManager data)
	{
		source = GetComponent<AudioSource>();
		source.clip = data.BossDeathSound(bossType);
		source.Play();
	}

	private void Update()
	{
		if (!source.isPlaying)
            Destroy(gameObject);
	}
}
