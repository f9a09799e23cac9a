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

	public void Init(string spineFolder, string spineData, Animation animation, UILabel label)
	{
		GetComponent<SkeletonAnimation>().state.SetAnimation(0, animation.ToString(), true);
	}

	public void SetRenderQValue(int value)
	{
	}
}
