using UnityEngine;

/// <summary>
/// Keeps this object's render queue at the target widget's plus an offset; nothing is rendered
/// here, so there is no queue to keep.
/// </summary>
public class TargetRenderQChanger : MonoBehaviour
{
	public void SetTarget(UIWidget target, int offset)
	{
	}
}
