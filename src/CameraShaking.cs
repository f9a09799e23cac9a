using UnityEngine;

/// <summary>
/// Shakes the camera for some seconds by up to a distance, then puts it back.
/// </summary>
public class CameraShaking : MonoBehaviour
{
	private float _time;

	private float _power;

	private Vector3 _origin;

	private System.Random _random = new System.Random();

	public void StartShaking(float time, float power)
	{
		if (_time <= 0f)
		{
			_origin = transform.localPosition;
		}
		_time = time;
		_power = power;
	}

	private void Update()
	{
		if (_time <= 0f)
		{
			return;
		}
		_time -= Time.deltaTime;
		if (_time <= 0f)
		{
			transform.localPosition = _origin;
			return;
		}
		float x = (float)(_random.NextDouble() * 2.0 - 1.0) * _power;
		float y = (float)(_random.NextDouble() * 2.0 - 1.0) * _power;
		transform.localPosition = _origin + new Vector3(x, y, 0f);
	}
}
