/*
 * Plays sounds only while the static soundOn flag is set. Each AddFxSound call adds a new
 * AudioSource and keeps it in a list until stopFxSounds stops and removes them all. Engine sounds
 * reuse the one source made in Awake, so a new engine clip replaces the one playing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays effect clips from Resources/Sounds on their own sources and the engine loop on one source.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static bool soundOn = true;

	public AudioSource engineAudioSource;

	private List<AudioSource> fxSources = new List<AudioSource>();

	void Awake () {
		engineAudioSource = gameObject.AddComponent<AudioSource>();
	}

	public void AddFxSound(string soundName, float volume, bool loop){
		if(soundOn){
			AudioSource fxSource = gameObject.AddComponent<AudioSource>();
			fxSource.clip = Resources.Load("Sounds/" + soundName) as AudioClip;
			fxSource.volume = volume;
			fxSource.loop = loop;
			fxSource.Play();
			fxSources.Add(fxSource);
		}
	}

	public void stopFxSounds(){
		foreach(AudioSource fxSource in fxSources){
			fxSource.Stop();
			Destroy(fxSource);
		}
		// Clears the list so later calls don't touch sources already destroyed.
		fxSources.Clear();
	}

	public void AddEngineSound(string soundName, bool loop){
		if(soundOn){
			engineAudioSource.clip = Resources.Load("Sounds/" + soundName) as AudioClip;
			engineAudioSource.loop = loop;
			engineAudioSource.Play();
		}
	}
}
