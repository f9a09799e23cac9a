/*
 * Keeps one message box, created on first use and kept across scene loads, with two labels, Top
 * and Center, each shown for its own time. AddMsg sets a label's text, shows it and restarts its
 * timer. Update counts each running timer down by frame time and hides the label when the timer
 * runs out.
 */
using UnityEngine;

/// <summary>
/// A short message shown in the Top or Center label for some seconds.
/// </summary>
public class InstanceMsg : MonoBehaviour
{
	public enum Position
	{
		Top,
		Center,
	}

	private static InstanceMsg _instance;

	/// <summary>
	/// One remaining time for each Position, indexed by the enum's value, so the length must equal
	/// the number of Position members.
	/// </summary>
	private float[] _remainTime = new float[2];

	public static InstanceMsg Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject obj = Instantiate(ResManager.GetObject("Prefab/Object/", "InstanceMsg"));
				DontDestroyOnLoad(obj);
				_instance = obj.GetComponent<InstanceMsg>();
			}
			return _instance;
		}
	}

	public void AddMsg(string message, Position position, float time = 1f)
	{
		// The label is the child named exactly as the enum member, "Top" or "Center".
		UILabel label = transform.Find(position.ToString()).GetComponent<UILabel>();
		label.text = message;
		label.gameObject.SetActive(true);
		_remainTime[(int)position] = time;
	}

	public void AddMsg(int stringId, Position position, float time)
	{
		AddMsg(TableManager.String(stringId), position, time);
	}

	private void Update()
	{
		for (int i = 0; i < _remainTime.Length; ++i)
		{
			// A message added with a time of 0 or less is never counted down, so its label stays
			// shown until another AddMsg gives it a positive time.
			if (_remainTime[i] <= 0f)
			{
				continue;
			}
			_remainTime[i] -= Time.deltaTime;
			if (_remainTime[i] <= 0f)
			{
				transform.Find(((Position)i).ToString()).gameObject.SetActive(false);
			}
		}
	}
}
