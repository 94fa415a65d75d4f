using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// SFX
/// </summary>
[Serializable] // can be serialized to the unity editor
public class SFXItem{
	public AudioClip _audioClip;   //the audio clip for the sound
	public SFX _sfx;                  //the type of sound these clips will be mapped to this DISPLAY visibly in the inspector
}

/// <summary>
/// Music
/// </summary>
[Serializable] //can be serialized to the unity editor
public class MusicItem{
	public AudioClip _audioMusic; //the audio clip for the sound to play
	public Music _music;             //the type of sound these clips will be mapped to DISPLAY visibly in the inspector
}

/// <summary>
/// One AudioSource for effects and one for music, with clips looked up by enum.
/// </summary>
public class Audiomanager : MonoBehaviour {

	public SFXItem[] _sfxitems;  //holds all the sfx item assets for the game

	public MusicItem[] _musicItems; //the music item asset //array for the music

	public static Audiomanager Audio;

	public AudioSource _sfxAudioSource;

	public AudioSource _musicAudioSource;

    //----------------------------------
    public Dictionary<SFX,AudioClip> audioClipDictionary = new Dictionary<SFX, AudioClip>();

    private Dictionary<Music, AudioClip> audioMusicDictionary = new Dictionary<Music, AudioClip>();

    void Awake(){

        int iterA = 0;
        //gather all SFX Clips to a dictionary
        foreach (SFXItem sfxItem in _sfxitems) {
            // Add throws on a repeated key, so each SFX, and below each Music, may appear only
            // once in its array.
            audioClipDictionary.Add (sfxItem._sfx, sfxItem._audioClip);
            iterA++;
        }

        //gather all music clips to a dictionary
        int iterb = 0;
        foreach (MusicItem _musicItem in _musicItems) {

            audioMusicDictionary.Add(_musicItem._music,_musicItem._audioMusic);
            iterb++;
        }

        // Audio is set only after both maps are filled. A duplicate entry throws first and leaves
        // it unset.
        Audio = this;

		//mute according to the saved sound setting
		_musicAudioSource.mute = !PlayerLocalData.Soundtoggle;
		_sfxAudioSource.mute = !PlayerLocalData.Soundtoggle;
	}



    //Play Sound Methods
    public void PlaySfx(SFX _sfx){

        _sfxAudioSource.Stop();

        // The indexer throws KeyNotFoundException for an SFX with no item in _sfxitems.
        _sfxAudioSource.clip = audioClipDictionary[_sfx];
        _sfxAudioSource.PlayOneShot(audioClipDictionary[_sfx]);
    }

    public void StopSfx(SFX _sfx){

        // Stop halts whatever is playing on the shared source, not only this clip.
        _sfxAudioSource.clip = audioClipDictionary[_sfx];
        _sfxAudioSource.Stop();
    }

    public void PlayMusic(Music _music){

        // There is a single music source, so playing a track replaces the current one.
        _musicAudioSource.clip = audioMusicDictionary[_music];
        _musicAudioSource.Play();
    }

    public void StopMusic(Music _music){

        _musicAudioSource.clip = audioMusicDictionary[_music];
        _musicAudioSource.Stop();
    }

	/// <summary>
	/// One sound setting mutes or unmutes both sources together.
	/// </summary>
	public void OnMusicMute(){
		_musicAudioSource.mute = !PlayerLocalData.Soundtoggle;
		_sfxAudioSource.mute = !PlayerLocalData.Soundtoggle;
	}
}
