using UnityEngine;

/// <summary>
/// Card tool tip of a character list; drawn at _panelDepth.
/// </summary>
public class CharacterCardToolTip : MonoBehaviour
{
	public int _panelDepth;
}
