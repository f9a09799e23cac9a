using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoSingleton<SoundManager>
{
	private Dictionary<string, AudioClip> _soundList = new Dictionary<string, AudioClip>();

	public void LoadSound()
	{
		foreach (AudioClip clip in Resources.LoadAll<AudioClip>("Sound"))
		{
			_soundList[clip.name] = clip;
		}
	}
}
