/*
 * Plays the game's audio through AudioSource components it adds to its own GameObject. Each clip
 * gets one "unique" source kept in a dictionary, and a list holds extra sources so a clip can
 * overlap itself. A PlaySound request uses a SoundBehavior to pick a source in
 * GetSoundSourceAccordingToBehavior. SetSoundSourceAccordingToBehavior then decides whether to
 * start, restart or only retune that source. Volumes tagged Music or SoundEffect are multiplied by
 * the saved settings in SaveScore, and None leaves them unscaled. Update runs every frame, keeping
 * the game or menu song going according to UtilityFunctions.IsInGame and stopping the other one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WelbeVel.Events;

public class AudioManager : Singleton<AudioManager>
{
    [SerializeField]
    AudioClip levelCompleteSound;
    [SerializeField]
    AudioClip audienceScreamSound;    
    [SerializeField]
    AudioClip[] buttonSounds;
    [SerializeField]
    AudioClip buySound;

    [SerializeField]
    AudioClip menuSong;
    [SerializeField]
    AudioClip gameSong;
    
    /// <summary>
    /// Pairs a source with the category that decides which saved volume setting scales it.
    /// </summary>
    public class AudioInfo
    {
        public AudioInfo(AudioSource theAudioSource, TypeOfSound typeOfSound)
        {
            MyAudioSource = theAudioSource;
            MyTypeOfSound = typeOfSound;
        }
        public AudioSource MyAudioSource { get; private set; }
        public TypeOfSound MyTypeOfSound { get; private set; }
    }

    /// <summary>
    /// Music is scaled by SaveScore.MusicVolume and SoundEffect by SoundEffectsVolume; None is
    /// never scaled and is skipped by AdjustVolumeSources.
    /// </summary>
    public enum TypeOfSound
    {
        None = 0,
        SoundEffect = 1,
        Music = 2,
    }

    /// <summary>
    /// One source per clip, keyed by the clip, created on first request and reused by every later
    /// Ignore or Interrupt play of that clip.
    /// </summary>
    private Dictionary<AudioClip, AudioInfo> uniqueAudioSources = new Dictionary<AudioClip, AudioInfo>();
    public Dictionary<AudioClip, AudioInfo> UniqueAudioSources {
        get { return uniqueAudioSources; }
    }
    /// <summary>
    /// Extra sources made when a clip must overlap itself; once idle they are reused for any clip,
    /// so their clip changes over time.
    /// </summary>
    private List<AudioInfo> myBackupAudioSources = new List<AudioInfo>();
    
    public void Initialize()
    {

    }
    
    #region Making AudioSource

    /// <summary>
    /// The type only matters when the source is first created here; later calls with another type
    /// return the same source and leave its recorded type as it was.
    /// </summary>
    public AudioSource GetUniqueSound(AudioClip theAudioClip, TypeOfSound typeOfSound)
    {
        AudioSource outAudioSource = null;

        if (uniqueAudioSources.ContainsKey(theAudioClip))
        {
            outAudioSource = uniqueAudioSources[theAudioClip].MyAudioSource;
        }
        else
        {
            outAudioSource = MakeSound(theAudioClip, typeOfSound, true);
        }

        return outAudioSource;
    }

    /// <summary>
    /// With unique true an existing source for the clip is returned unchanged; otherwise a new
    /// AudioSource is added to this GameObject, with playOnAwake off so nothing sounds until Play
    /// is called, and registered in the matching collection.
    /// </summary>
    public AudioSource MakeSound(AudioClip theAudioClip, TypeOfSound typeOfSound, bool unique)
    {
        AudioInfo outAudioInfo = null;

        if (unique)
        {
            if (uniqueAudioSources.ContainsKey(theAudioClip) == false)
            {
                AudioSource theAudioSource = this.gameObject.AddComponent<AudioSource>();
                theAudioSource.playOnAwake = false;
                theAudioSource.clip = theAudioClip;
				
                outAudioInfo = new AudioInfo(theAudioSource, typeOfSound);
                uniqueAudioSources.Add(theAudioClip, outAudioInfo);
            }
            else
            {
                outAudioInfo = UniqueAudioSources[theAudioClip];
            }
        }
        else
        {
            AudioSource theAudioSource = this.gameObject.AddComponent<AudioSource>();
            theAudioSource.playOnAwake = false;
            theAudioSource.clip = theAudioClip;			

			outAudioInfo = new AudioInfo(theAudioSource, typeOfSound);
            myBackupAudioSources.Add(outAudioInfo);
        }

        if(outAudioInfo != null)
        {
            return outAudioInfo.MyAudioSource;
        }
        return null;
    }
    /// <summary>
    /// Pitch and volume are written as given, without the saved-setting scaling done by
    /// SwitchVolumeAndPitch, and they overwrite an existing unique source's values.
    /// </summary>
    public AudioSource MakeSound(AudioClip theAudioClip, TypeOfSound typeOfSound, bool unique, float _pitch, float _volume)
    {
        AudioSource createdAudioSource = MakeSound(theAudioClip, typeOfSound, unique);

        createdAudioSource.pitch = _pitch;
        createdAudioSource.volume = _volume;

        return createdAudioSource;
    }

    /// <summary>
    /// Prefers the clip's unique source and only looks further when that one is playing. For
    /// example, three quick clicks of one clip use the unique source, then a new backup A, then a
    /// new backup B if A is still playing.
    /// </summary>
    public AudioSource GetOrMakeSound(AudioClip theAudioClip, TypeOfSound typeOfSound)
    {
        AudioSource theAudioSource = GetUniqueSound(theAudioClip, typeOfSound);

        if (theAudioSource.isPlaying)
        {
            theAudioSource = null;

            foreach (AudioInfo sourceInfo in myBackupAudioSources)
            {
                if (sourceInfo != null &&
                    sourceInfo.MyAudioSource != null &&
                    sourceInfo.MyAudioSource.isPlaying == false)
                {
                    // Every idle backup met in the loop gets this clip, and since there is no
                    // break the last idle one in list order is returned.
                    sourceInfo.MyAudioSource.clip = theAudioClip;
                    theAudioSource = sourceInfo.MyAudioSource;
                }
            }

            if (theAudioSource == null)
            {
                theAudioSource = MakeSound(theAudioClip, typeOfSound, false);
            }
        }

        return theAudioSource;
    }

    /// <summary>
    /// Finds without creating: the unique source first, otherwise the last backup whose current
    /// clip matches, or null.
    /// </summary>
    public AudioSource GetSound(AudioClip theAudioClip)
    {
        AudioSource theAudioSource = null;

        if (uniqueAudioSources.ContainsKey(theAudioClip))
        {
            theAudioSource = uniqueAudioSources[theAudioClip].MyAudioSource;
        }
        else
        {
            foreach (AudioInfo sourceInfo in myBackupAudioSources)
            {
                if (sourceInfo != null &&
                    sourceInfo.MyAudioSource != null &&
                    sourceInfo.MyAudioSource.clip == theAudioClip)
                {
                    theAudioSource = sourceInfo.MyAudioSource;
                }
            }
        }

        return theAudioSource;
    }
    #endregion

    /// <summary>
    /// Resets each tracked source to the bare saved volume for its type, dropping per-play factors
    /// such as Update's 0.75 until the next retune; None sources keep their volume.
    /// </summary>
    public void AdjustVolumeSources()
    {
		foreach (KeyValuePair<AudioClip, AudioInfo> keyInfo in UniqueAudioSources)
        {
			switch (keyInfo.Value.MyTypeOfSound)
            {
				case TypeOfSound.Music:
					keyInfo.Value.MyAudioSource.volume = SaveScore.Instance.MusicVolume;
					break;
				case TypeOfSound.SoundEffect:
					keyInfo.Value.MyAudioSource.volume = SaveScore.Instance.SoundEffectsVolume;
					break;
			}
		}

		foreach (AudioInfo sourceInfo in myBackupAudioSources)
        {
			switch (sourceInfo.MyTypeOfSound)
			{
				case TypeOfSound.Music:
					sourceInfo.MyAudioSource.volume = SaveScore.Instance.MusicVolume;
					break;
				case TypeOfSound.SoundEffect:
					sourceInfo.MyAudioSource.volume = SaveScore.Instance.SoundEffectsVolume;
					break;
			}	
		}
	}

    #region Play Sound Utilities

    /// <summary>
    /// Setup_Dont_Play_Sound has no case in either switch below, so it yields no source and plays
    /// nothing.
    /// </summary>
    public enum SoundBehavior
    {
        Setup_Dont_Play_Sound = 0,
        Interrupt_Same_Sound = 1,
        Ignore_If_Same_Sound_Is_Playing = 2,
        Make_Duplicate_Sound = 3,
    }

    /// <summary>
    /// Ignore and Interrupt share the clip's unique source so they can see or stop an earlier play
    /// of it; Make_Duplicate_Sound can hand back a different source so copies overlap.
    /// </summary>
    AudioSource GetSoundSourceAccordingToBehavior(AudioClip theAudioClip, TypeOfSound typeOfSound,
            SoundBehavior theBehavior)
    {
        AudioSource theAudioSource = null;

        switch (theBehavior)
        {
            case SoundBehavior.Ignore_If_Same_Sound_Is_Playing:
                theAudioSource = GetUniqueSound(theAudioClip, typeOfSound);
                break;
            case SoundBehavior.Interrupt_Same_Sound:
                theAudioSource = GetUniqueSound(theAudioClip, typeOfSound);
                break;
            case SoundBehavior.Make_Duplicate_Sound:
                theAudioSource = GetOrMakeSound(theAudioClip, typeOfSound);
                break;
        }

        return theAudioSource;
    }

    public void SetSoundSourceAccordingToBehavior(AudioSource theAudioSource, TypeOfSound typeOfSound,
           SoundBehavior theBehavior, 
		    float _pitch, float _volume)
    {
        switch (theBehavior)
        {
            case SoundBehavior.Ignore_If_Same_Sound_Is_Playing:
                // A repeat request while playing only retunes the source, so the clip is not
                // restarted.
                if (theAudioSource.isPlaying == false)
                {
                    PlaySound(theAudioSource, typeOfSound, _pitch, _volume);
                }
				else
				{
					SwitchVolumeAndPitch(theAudioSource, typeOfSound, _pitch, _volume);
				}
                break;
            case SoundBehavior.Interrupt_Same_Sound:
				// Stopping first makes Play start the clip again from the beginning.
				theAudioSource.Stop();
                PlaySound(theAudioSource, typeOfSound, _pitch, _volume);                
                break;
            case SoundBehavior.Make_Duplicate_Sound:
                PlaySound(theAudioSource, typeOfSound, _pitch, _volume);                
                break;
            default:
                break;
        }

    }

	/// <summary>
	/// For example, a volume of 0.75 tagged Music with a saved MusicVolume of 0.8 gives 0.6.
	/// Properties are written only when they differ, and a null source is ignored.
	/// </summary>
	public void SwitchVolumeAndPitch(AudioSource theAudioSource, TypeOfSound typeOfSound, float _pitch, float _volume)
	{
		if(theAudioSource != null)
		{
			switch (typeOfSound)
			{
				case TypeOfSound.Music:
					_volume *= SaveScore.Instance.MusicVolume;
					break;
				case TypeOfSound.SoundEffect:
					_volume *= SaveScore.Instance.SoundEffectsVolume;
					break;
			}

			if (theAudioSource.volume != _volume)
			{
				theAudioSource.volume = _volume;
			}

			if (theAudioSource.pitch != _pitch)
			{
				theAudioSource.pitch = _pitch;
			}
		}
	}

	/// <summary>
	/// Pass the raw volume factor, because SwitchVolumeAndPitch scales it by type before Play.
	/// </summary>
	public void PlaySound(AudioSource theAudioSource, TypeOfSound typeOfSound, float _pitch, float _volume)
    {
        SwitchVolumeAndPitch(theAudioSource, typeOfSound, _pitch, _volume);

        theAudioSource.Play();
    }

    /// <summary>
    /// With Setup_Dont_Play_Sound the source is null and the default case of
    /// SetSoundSourceAccordingToBehavior ignores it.
    /// </summary>
    public void PlaySound(AudioClip theAudioClip, TypeOfSound typeOfSound, SoundBehavior theBehavior,
		    float _pitch, float _volume)
    {
        if (theAudioClip == null)
            return;

        AudioSource theAudioSource = GetSoundSourceAccordingToBehavior(theAudioClip, typeOfSound, theBehavior);
        SetSoundSourceAccordingToBehavior(theAudioSource, typeOfSound, theBehavior, _pitch, _volume);
    }

    public void PlaySound(AudioClip theAudioClip, TypeOfSound typeOfSound, SoundBehavior theBehavior)
    {
        if (theAudioClip == null)
            return;

        AudioSource theAudioSource = GetSoundSourceAccordingToBehavior(theAudioClip, typeOfSound, theBehavior);
        if (theAudioSource == null)
            return;
        // Keeps the source's current pitch and volume; that volume is already scaled by the saved
        // setting, so it is passed as type None and not scaled again.
        SetSoundSourceAccordingToBehavior(theAudioSource, TypeOfSound.None, theBehavior, theAudioSource.pitch, theAudioSource.volume);
    }

    /// <summary>
    /// The current volume is reused and passed as None so it is not scaled twice; only the pitch
    /// changes.
    /// </summary>
    public void PlaySoundChangePitch(AudioClip theAudioClip, TypeOfSound typeOfSound, SoundBehavior theBehavior,
            float _pitch)
    {
        if (theAudioClip == null)
            return;
        AudioSource theAudioSource = GetSoundSourceAccordingToBehavior(theAudioClip, typeOfSound, theBehavior);
        if (theAudioSource == null)
            return;
        SetSoundSourceAccordingToBehavior(theAudioSource, TypeOfSound.None, theBehavior, _pitch, theAudioSource.volume);
    }

    /// <summary>
    /// The new volume keeps its real type, so it is scaled, for example 0.75 times the saved music
    /// volume, while the source's pitch is kept.
    /// </summary>
    public void PlaySoundChangeVolume(AudioClip theAudioClip, TypeOfSound typeOfSound, SoundBehavior theBehavior,
            float _volume)
    {
        if (theAudioClip == null)
            return;
        AudioSource theAudioSource = GetSoundSourceAccordingToBehavior(theAudioClip, typeOfSound, theBehavior);
        if (theAudioSource == null)
            return;
        SetSoundSourceAccordingToBehavior(theAudioSource, typeOfSound, theBehavior, theAudioSource.pitch, _volume);
    }

    #endregion

    #region Play Also Utilities
    
    /// <summary>
    /// Interrupt restarts the clip if it is already playing.
    /// </summary>
    public void PlayLevelCompleteSound()
    {
        float playPitch = 1.0f;

        float playVolume = 1.0f;

        PlaySound(
            levelCompleteSound,
            TypeOfSound.SoundEffect,
            SoundBehavior.Interrupt_Same_Sound,
            playPitch,
            playVolume);
    }
    
    public void PlayClickSound()
    {
        //Random Pitch
        float pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        //Random Volume
        float volume = UnityEngine.Random.Range(0.9f, 1.0f);

        // The int overload of Random.Range excludes its maximum, so the index stays in bounds; an
        // empty array gives a null clip, which PlaySound ignores.
        AudioClip buttonClip = buttonSounds.Length > 0 ? buttonSounds[UnityEngine.Random.Range(0, buttonSounds.Length)] : null;

        PlaySound(
            buttonClip,
            TypeOfSound.SoundEffect,
            SoundBehavior.Make_Duplicate_Sound,

            pitch,
            volume);
    }

    public void PlayBuySound()
    {
        //Random Pitch
        float pitch = UnityEngine.Random.Range(0.98f, 1.02f);
        //Random Volume
        float volume = UnityEngine.Random.Range(0.9f, 1.0f);

        // Duplicates allow rapid purchases to overlap instead of cutting each other off.
        PlaySound(
            buySound,
            TypeOfSound.SoundEffect,
            SoundBehavior.Make_Duplicate_Sound,

            pitch,
            volume);
    }

    public void PlayAudienceScreamSound()
    {
        //Random Pitch
        float pitch = UnityEngine.Random.Range(0.95f, 1.05f);
        //Random Volume
        float volume = UnityEngine.Random.Range(0.7f, 0.8f);

        // A scream requested while one plays only changes that one's pitch and volume.
        PlaySound(
            audienceScreamSound,
            TypeOfSound.SoundEffect,
            SoundBehavior.Ignore_If_Same_Sound_Is_Playing,

            pitch,
            volume);
    }

    #endregion


    #region Consistent Audio Sources

    /// <summary>
    /// The song starts once, and later frames only reapply 0.75 times the saved music volume, so a
    /// changed setting is heard on the next frame.
    /// </summary>
    void Update()
    {
        if (UtilityFunctions.IsInGame() == true)
        {
			PlaySoundChangeVolume(gameSong, TypeOfSound.Music, SoundBehavior.Ignore_If_Same_Sound_Is_Playing, 0.75f);

			// The other song is stopped only when it is a different, assigned clip; GetSound
			// creates nothing, so a song never played needs no source.
			if (menuSong != gameSong && menuSong != null)
            {
                AudioSource menuAudioSource = GetSound(menuSong);
                if (menuAudioSource != null)
                {
                    menuAudioSource.Stop();
                }
            }				
		}
        else
        {
			PlaySoundChangeVolume(menuSong, TypeOfSound.Music, SoundBehavior.Ignore_If_Same_Sound_Is_Playing, 0.75f);

			if (menuSong != gameSong && gameSong != null)
			{
				AudioSource gameAudioSource = GetSound(gameSong);
				if (gameAudioSource != null)
				{
					gameAudioSource.Stop();
				}
			}
        }

    }

    #endregion
}
