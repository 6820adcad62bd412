/*
 * A singleton that plays effects through a growing list of AudioSources and controls one
 * background track. Everything is gated by the PlayerPrefs key "sound", where 0 means on and any
 * other value mutes. Awake keeps the first instance alive across scene loads and destroys any
 * later duplicate before it registers.
 */
using UnityEngine;
using System.Collections.Generic;
public class SoundManagerController : MonoBehaviour {

    public static SoundManagerController Instance;
    public List<AudioSource> AudioSources;
	public AudioSource BackgroundSound;
	public AudioClip Nhatdan;
	public AudioClip Chet, ThemMang, EnemyDie, EnemyTrungDan, SoundDanP;
	public AudioClip DanL, DanF, DanS, BossNo, CuaNo, DanNo,SoundHome,SoundState1, SoundState24, SoundBoss2, SoundState3,SoundState5,SoundWin,SoundCleadMap,SoundLose,SoundPause;
	void Awake()
	{
		if (Instance)
		{
			DestroyImmediate(this.gameObject);
		}
		else
		{
			DontDestroyOnLoad(this.gameObject);
			Instance = this;
            if (PlayerPrefs.GetInt("sound") == 0 )
			{
				PlayBackgoundSound();
			}
			else
			{
				StopBackgoundSound();
			}
		}
	}
	

	
	public void PlaySound(AudioClip audio ,float _volume =1)
	{
		if (PlayerPrefs.GetInt ("sound") != 0) 
		{
			return;
		}
        GetAudioSource(audio,_volume);
	}
	/// <summary>
	/// Uses the first source that is not playing. When all are busy, it adds a new AudioSource to
	/// this object and appends it to the list, so the pool grows to match peak overlap.
	/// </summary>
	public void GetAudioSource(AudioClip sound, float _volume)
	{
		foreach (var _audiosource in AudioSources)
		{
			if(!_audiosource.isPlaying)
			{
				_audiosource.volume = _volume;
				_audiosource.clip = sound;
				_audiosource.Play();
				return;
			}
		}
		var newsound = gameObject.AddComponent<AudioSource>();
		newsound.volume = _volume;
		newsound.clip = sound;
		newsound.Play();
		AudioSources.Add (newsound);
	}
	public void StopBackgoundSound()
	{
		BackgroundSound.Pause();
	}
	/// <summary>
	/// isloop defaults to false, so callers must pass true for a looping track.
	/// </summary>
	public void PlayBackgoundSound(bool isloop = false)
	{
        if (PlayerPrefs.GetInt("sound") == 0)
		{
			BackgroundSound.loop = isloop;
			BackgroundSound.Play ();
		}
		else
		{
			StopBackgoundSound ();
		}
	}
}
