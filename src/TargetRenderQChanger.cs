using UnityEngine;

/// <summary>
/// Keeps this object's render queue at the target widget's plus an offset.
/// </summary>
public class TargetRenderQChanger : MonoBehaviour
{
	public UIWidget _target;

	public int _offset;

	public void SetTarget(UIWidget target, int offset)
	{
		_target = target;
		_offset = offset;
	}
}
