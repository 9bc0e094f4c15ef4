/*
 * Plays one repeating music track at a time on a single AudioSource added to the controller's
 * object. Each switch stops the previous playback coroutine, applies the current music volume and
 * starts a new loop that replays the clip every clip length.
 */
using System.Collections;
using UnityEngine;

public class MusicManager
{
	AudioClip noEnemiesSong;
	AudioClip enemiesSong;
	AudioClip bossSong;

	Controller controller;
	DataManager data;
	AudioSource source;

	public MusicManager(Controller controller)
	{
		this.controller = controller;
		data = controller.dataManager;
		noEnemiesSong = data.noEnemiesSong;
		enemiesSong = data.enemiesSong;
		bossSong = data.bossSong;
		source = controller.gameObject.AddComponent<AudioSource>();	//I need one single source for this manager

	}

	public void SwitchToEnemiesSong()
	{
		SwitchTo(enemiesSong);
	}
	
	public void SwitchToNoEnemiesSong()
	{
		SwitchTo(noEnemiesSong);
	}
	
	
	public void SwitchToBossMusic()
	{
		SwitchTo(bossSong);
	}

	Coroutine music;
	void SwitchTo(AudioClip song)
	{
		// Stopping the old loop keeps two coroutines from driving the same source; the old clip
		// keeps sounding until the new loop's Play replaces it.
		if (music != null) controller.StopCoroutine(music);
		source.volume = DataManager.MusicVolume;
		music = controller.StartCoroutine(PlayMusic(song));
	}
	IEnumerator PlayMusic(AudioClip clip)
	{
		// The first Play waits one frame.
		yield return null;
		while (true)
		{
			// Length is re-read on each pass before the clip is restarted.
			var clipLength = clip.length;
			source.clip = clip;
			source.Play();
			yield return new WaitForSeconds(clipLength);
		}
	}
}
