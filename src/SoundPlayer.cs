using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out the sounds, its children named after them, and keeps the sound and music volumes
/// (0..10) across scene loads. The music is the level's main music (DifficultyMenager.mainMusic).
/// </summary>
public class SoundPlayer : MonoBehaviour {
	
	public static int musicVolume = 10;
	public static int soundVolume = 10;
	
	// Every sound handed out, so a volume change reaches those already kept by their users
	private List<AudioSource> sounds = new List<AudioSource>();
	
	void Start() {
		// Runs after Globals.Awake, which finds the music
		setMusicVolume(musicVolume);
	}
	
	public AudioSource getSound(string soundName) {
		AudioSource sound = transform.Find(soundName).audio;
		if(!sounds.Contains(sound)) {
			sound.volume = soundVolume/10f;
			sounds.Add(sound);
		}
		return sound;
	}
	
	AudioSource getMusic() {
		if(!Globals.difficultyMenager) return null;
		return Globals.difficultyMenager.mainMusic;
	}
	
	public void pauseMusic() {
		AudioSource music = getMusic();
		if(music) music.Pause();
	}
	
	public void resumeMusic() {
		AudioSource music = getMusic();
		if(music) music.Play();
	}
	
	public void setSoundVolume(int volume) {
		soundVolume = volume;
		foreach(AudioSource sound in sounds) {
			if(sound) sound.volume = volume/10f;
		}
	}
	
	public void setMusicVolume(int volume) {
		musicVolume = volume;
		AudioSource music = getMusic();
		if(music) music.volume = volume/10f;
	}
}
