using Spine.Unity;
using UnityEngine;

/// <summary>
/// A character's or monster's Spine skeleton playing one animation.
/// </summary>
public class ObjectSpine : MonoBehaviour
{
	public enum Animation
	{
		idle,
	}

	public string _spineFolder;

	public string _spineData;

	public int _renderQValue;

	public void Init(string spineFolder, string spineData, Animation animation, UILabel label)
	{
		_spineFolder = spineFolder;
		_spineData = spineData;
		GetComponent<SkeletonAnimation>().state.SetAnimation(0, animation.ToString(), true);
	}

	public void SetRenderQValue(int value)
	{
		_renderQValue = value;
	}
}
