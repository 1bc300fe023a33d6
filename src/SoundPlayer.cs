/*
 * Plays music and sound effects, and keeps a growing pool of AudioSource components on this
 * object. Start waits for the bootstrap to load. It then subscribes to mute, scene-loading and
 * button-click events and applies the saved mute flags. Effects are routed to a source by slot
 * name, then by matching clip, then to an idle source, and only then is a new source added. Music
 * changes fade out, swap the clip and fade back in.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundPlayer : Crl<SoundPlayer> {
	public AudioSource music;
	public AudioSource sound;
	public AudioClip ambient;
	public AudioClip bg;
	public AudioClip clickSound;
	Transform attachTarget;
	bool isMuteSound;
	bool isMuteMusic;
	List<AudioSource> listSound = new List<AudioSource>();
	Dictionary<string, AudioSource> dicSlot = new Dictionary<string, AudioSource>();


	/// <summary>
	/// If the bootstrap is not ready, Start queues itself to run again once it loads, and returns
	/// so nothing is registered twice.
	/// </summary>
	void Start()
	{
		if(!GlobalController.Ins.IsBootStrapLoaded)
		{
			GlobalController.Ins.AddOnBootStrapLoaded(()=>
				{
					Start();
				});
			return;
		}

		Evt.Ins.AutoRegister( CydaFen.GameEvent.IsMuteMusic.ToString(), IsMuteMusic, gameObject);
		Evt.Ins.AutoRegister( CydaFen.GameEvent.IsMuteSound.ToString(), IsMuteSound, gameObject);
		Evt.Ins.AutoRegister( CydaFen.GameEvent.OnLoadingScene.ToString(), OnLoadingScene, gameObject);
		Evt.Ins.AutoRegister( CydaFen.GameEvent.Input_ClickButton.ToString(), OnClickButton, gameObject);

		IsMuteMusic( PlayerSave.Ins.GetIsMuteMusic());
		IsMuteSound( PlayerSave.Ins.GetIsMuteSound());
	}

	void OnClickButton(object obj)
	{
		sound.PlayOneShot(clickSound);
	}

	/// <summary>
	/// Returns a copy, so callers can iterate while the pool changes. Slot sources are added after
	/// the pooled ones, so a source can appear in both.
	/// </summary>
	List<AudioSource> GetAllAudioSource()
	{
		List<AudioSource> result = new List<AudioSource>(listSound);

		foreach( var kvp in dicSlot)
		{
			result.Add(kvp.Value);
		}

		return result;
	}


	void OnLoadingScene(object obj)
	{
		StopAllLoopSoundFx();
	}

	/// <summary>
	/// Only looping sources are stopped on scene load; one-shot effects play to their end.
	/// </summary>
	void StopAllLoopSoundFx()
	{
		var allAudioSource = GetAllAudioSource();

		foreach( var aSource in allAudioSource)
		{
			if( aSource.loop )
			{
				aSource.Stop();
			}
		}
	}

	void IsMuteMusic(object obj)
	{
		bool isMute = (bool)obj;
		music.mute = isMute;

		isMuteMusic = isMute;
	}

	public int PlaySoundCanNotBeOverride(AudioClip clip, bool loop = false)
	{
		int soundID = 0;

		return soundID;
	}

	public void PlayMusic(AudioClip clip, bool loop = true)
	{
		TransitionMusic( 1f, ()=>
			{
				music.clip = clip;
				music.Play();
			});
	}

	/// <summary>
	/// An empty slot means unslotted. A named slot reuses its own source. Otherwise a source
	/// already holding this clip is restarted, so one clip never stacks. Failing that, an idle
	/// non-looping source is used, or a new one is created. A slot seen for the first time is
	/// recorded with whichever source was picked.
	/// </summary>
	public void PlaySoundCanbeOverride(AudioClip clip, bool loop = false,  string slot = "")
	{
		AudioSource targetSrc = null;
		bool isNew = false;

		if( slot != string.Empty)
		{
			targetSrc = FindExistAudioSourceBySlot(slot);
			if( targetSrc == null )
			{
				//new slot
				isNew = true;
			}
		}

		if( targetSrc == null )
		{
			targetSrc = FindExistAudioSourceByClip(clip);
		}

		if( targetSrc != null )
		{
			//overriden the old sound
			targetSrc.Stop();
		}
		else
		{
			targetSrc = FindEmptyAudioSource();
			if(targetSrc == null)
			{
				//new
				targetSrc = CreateAudioSource();
				listSound.Add(targetSrc);
			}
		}

		if(isNew)
		{
			dicSlot.Add(slot, targetSrc);
		}

		targetSrc.clip = clip;
		targetSrc.loop = loop;
		// New plays take the current sound-mute flag. IsMuteSound itself only sets the shared
		// sound source.
		targetSrc.mute = isMuteSound;
		targetSrc.Play();
		if(slot != string.Empty)
		{
			dicSlot[slot] = targetSrc;
		}
	}

	AudioSource FindExistAudioSourceByClip(AudioClip clip)
	{
		foreach(var soundSrc in listSound)
		{
			if( soundSrc.clip == clip )
			{
				//found
				return soundSrc;
			}
		}

		return null;
	}

	AudioSource FindExistAudioSourceBySlot(string slot)
	{
		AudioSource result = null;

		dicSlot.TryGetValue(slot, out result);

		return result;
	}

	/// <summary>
	/// Looping sources are never handed out, even when stopped, so a looping effect keeps its
	/// source.
	/// </summary>
	AudioSource FindEmptyAudioSource()
	{
		foreach(var soundSrc in listSound)
		{
			if( !soundSrc.loop && !soundSrc.isPlaying )
			{
				return soundSrc;
			}
		}

		return null;
	}

	AudioSource CreateAudioSource()
	{
		return gameObject.AddComponent<AudioSource>();
	}

	public void StopSound(AudioClip clip)
	{
		var aSource = FindExistAudioSourceByClip(clip);
		if(aSource != null)
		{
			aSource.Stop();
		}
	}

	void IsMuteSound (object obj)
	{
		bool isMute = (bool)obj;
		sound.mute = isMute;

		isMuteSound = isMute;
	}

	/// <summary>
	/// With time 1, as in PlayMusic, the volume falls from 1 to 0 over one second, the action runs,
	/// and the volume rises back over another second.
	/// </summary>
	void TransitionMusic(float time, System.Action act)
	{
		LeanTween.value(1, 0, time).setOnUpdate(SetCurrentVolumeMusicVolume).setOnComplete(()=>
			{
				act();
				LeanTween.value(0, 1, time).setOnUpdate(SetCurrentVolumeMusicVolume);
			});
	}

	void SetCurrentVolumeMusicVolume(float value)
	{
		music.volume = value;
	}

	public void AttachTo(Transform targetTF)
	{
		attachTarget = targetTF;
	}

	/// <summary>
	/// While a target is set, this object's position follows it every frame.
	/// </summary>
	void Update()
	{
		if(attachTarget != null)
		{
			transform.position = attachTarget.position;
		}
	}
}
