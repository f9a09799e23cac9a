/*
 * On Awake, passes the popup object, this popup and the name Message to
 * SceneDirector.BuildButtonMessage; subclasses override Message, and the base Message does
 * nothing. A subclass that overrides Awake must call base.Awake to keep that call.
 */
using UnityEngine;

public class PopupBase : MonoBehaviour
{
	protected virtual void Awake()
	{
		SceneDirector.BuildButtonMessage(gameObject, this, "Message");
	}

	public virtual void Message(UIButton btn)
	{
	}
}
