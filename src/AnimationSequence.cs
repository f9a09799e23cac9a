using System;
using UnityEngine;

/// <summary>
/// Plays the named clip on this object and calls back once when it ends.
/// </summary>
public class AnimationSequence : MonoBehaviour
{
	private UnityEngine.Animation _animation;

	private Action<GameObject> _endCallback;

	public void PlaySequence(string sequenceName, Action<GameObject> endCallback)
	{
		_endCallback = endCallback;
		_animation = GetComponent<UnityEngine.Animation>();
		if (_animation == null)
		{
			_animation = gameObject.AddComponent<UnityEngine.Animation>();
		}
		_animation.Play(sequenceName);
	}

	private void Update()
	{
		if (_endCallback == null || _animation.isPlaying)
		{
			return;
		}
		Action<GameObject> endCallback = _endCallback;
		_endCallback = null;
		endCallback(gameObject);
	}
}
