using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using UnityEngine;

/// <summary>
/// Plays the game's sounds and music by name: the clips are loaded from Resources/Sounds and
/// Resources/Music. The player's sound and music switches are kept in PlayerPrefs; with a switch
/// off nothing of that kind plays. A sound played under a key can be stopped by a later sound
/// that names the key. The engine stand-in has no audio output, so a sound counts as played at
/// once and its finish callback runs then.
/// </summary>
public class SoundManager
{
	const string SoundOnKey = "SoundOn";
	const string MusicOnKey = "MusicOn";

	static SoundManager _instance;

	readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
	readonly Dictionary<string, string> _playing = new Dictionary<string, string>();

	public static SoundManager Instance
	{
		get { return _instance ?? (_instance = new SoundManager()); }
	}

	public static bool IsSoundOn
	{
		get { return PlayerPrefs.GetInt(SoundOnKey, 1) == 1; }
		set
		{
			PlayerPrefs.SetInt(SoundOnKey, value ? 1 : 0);
			if (!value)
				Instance._playing.Clear();
		}
	}

	public static bool IsMusicOn
	{
		get { return PlayerPrefs.GetInt(MusicOnKey, 1) == 1; }
		set
		{
			PlayerPrefs.SetInt(MusicOnKey, value ? 1 : 0);
			if (value && Instance.MusicName != null)
				Instance.PlayMusicByName(Instance.MusicName);
		}
	}

	/// <summary>
	/// The music the game wants now, also while music is off.
	/// </summary>
	public string MusicName { get; private set; }

	/// <summary>
	/// The sound last played, and the clip it had.
	/// </summary>
	public string LastSoundName { get; private set; }

	public void PlaySoundByName(string name, string key = "", Action finished = null)
	{
		PlaySoundByName(name, false, string.Empty, finished, key);
	}

	/// <summary>
	/// Stops the sound playing under stopKey first, if any.
	/// </summary>
	public void PlaySoundByName(string name, bool loop, string stopKey = "", Action finished = null)
	{
		PlaySoundByName(name, loop, stopKey, finished, string.Empty);
	}

	void PlaySoundByName(string name, bool loop, string stopKey, Action finished, string key)
	{
		if (!string.IsNullOrEmpty(stopKey))
			_playing.Remove(stopKey);

		if (string.IsNullOrEmpty(name) || !IsSoundOn)
			return;

		LoadClip("Sounds/" + name);
		LastSoundName = name;
		if (loop || !string.IsNullOrEmpty(key))
			_playing[string.IsNullOrEmpty(key) ? name : key] = name;

		if (!loop && finished != null)
			finished();
	}

	public void PlayMusicByName(string name)
	{
		MusicName = name;
		if (IsMusicOn)
			LoadClip("Music/" + name);
	}

	/// <summary>
	/// The alliance city plays the city music.
	/// </summary>
	public string GetAllianceCityMusicName()
	{
		return "city_map";
	}

	/// <summary>
	/// Each kind of building has its sound, named after the kind.
	/// </summary>
	public void PlaySoundByBuildingType(DictionaryInfo.BuildingType type)
	{
		PlaySoundByName("building_" + type.ToString().ToLowerInvariant());
	}

	public void PlaySoundByBuildingId(AllianceBuildingType type)
	{
		PlaySoundByName("alliance_building_" + type.ToString().ToLowerInvariant());
	}

	public void PlaySoundByLocationType(WorldLocationData location)
	{
		if (location == null || location.Data == null)
			return;
		PlaySoundByName("location_" + location.Data.Type.ToString().ToLowerInvariant());
	}

	AudioClip LoadClip(string path)
	{
		AudioClip clip;
		if (!_clips.TryGetValue(path, out clip))
			_clips[path] = clip = Resources.Load<AudioClip>(path);
		return clip;
	}
}
