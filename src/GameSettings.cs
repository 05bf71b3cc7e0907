using UnityEngine;

/// <summary>
/// The settings, one section component per kind, all on the GameSettings GameObject that GameData
/// keeps across scenes. GameData drives OnAwake, OnStart and OnLevelLoad; the sections get the
/// same calls.
/// </summary>
[System.Serializable]
public class GameSettings : MonoBehaviour
{
	public GameSettingsVideo video;
	public GameSettingsAudio sound;
	public GameSettingsInput input;
	public GameSettingsGameplay gameplay;

	public virtual void OnAwake()
	{
		video = (GameSettingsVideo)GetComponent(typeof(GameSettingsVideo));
		sound = (GameSettingsAudio)GetComponent(typeof(GameSettingsAudio));
		input = (GameSettingsInput)GetComponent(typeof(GameSettingsInput));
		gameplay = (GameSettingsGameplay)GetComponent(typeof(GameSettingsGameplay));

		video.OnAwake();
		sound.OnAwake();
		input.OnAwake();
		gameplay.OnAwake();

		// Missing keys read back as 0 or false (e.g. master volume 0 and muted), so the first run
		// starts from the defaults instead.
		if (PlayerPrefs.HasKey(sound.masterVolumeKey)) Load();
		else Default();
	}

	public virtual void OnStart()
	{
		video.OnStart();
		sound.OnStart();
		input.OnStart();
		gameplay.OnStart();
	}

	public virtual void OnLevelLoad()
	{
		video.OnLevelLoad();
		// the audio section waits a frame for the new scene's widgets
		sound.StartCoroutine(sound.OnLevelLoad());
		input.OnLevelLoad();
		gameplay.OnLevelLoad();
	}

	public virtual void Load()
	{
		video.Load();
		sound.Load();
		input.Load();
		gameplay.Load();
	}

	public virtual void Save()
	{
		video.Save();
		sound.Save();
		input.Save();
		gameplay.Save();
	}

	public virtual void Default()
	{
		video.Default();
		sound.Default();
		input.Default();
		gameplay.Default();

		// Audio's setters store the volumes but not the enabled flags; video and input store
		// their own defaults (a video Save here would store the old resolution).
		sound.Save();
	}

	public virtual void ForceApply()
	{
		video.forceApply();
		sound.forceApply();
		input.forceApply();
		gameplay.forceApply();
	}
}
