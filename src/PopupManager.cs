using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens popups from Prefab/Popup/&lt;type&gt; under the scene's popup root, each above the open ones.
/// </summary>
public class PopupManager : MonoSingleton<PopupManager>
{
	public enum PopupType
	{
		Shop,
		ShopGatcha,
		ShopGatchaConfirm,
		ShopGatchaProbability,
		WebView,
		CharacterInfo,
		CharacterGet,
		CharacterGetFx,
		Character10GachaResult,
		Mail,
		CharacterCombine,
		CharacterEnchantItem,
		CharacterGachaResult,
		QuickShopList,
		MsgBox,
	}

	private GameObject _popupRoot;

	private List<KeyValuePair<PopupType, GameObject>> _openList = new List<KeyValuePair<PopupType, GameObject>>();

	public T Show<T>(PopupType type, Define.PopupAnimation animation, bool flag)
	{
		if (_popupRoot == null)
		{
			_popupRoot = new GameObject("PopupRoot");
		}
		RemoveOpen(null);
		GameObject popup = NGUITools.AddChild(_popupRoot, ResManager.GetObject("Prefab/Popup/", type.ToString()));
		popup.GetComponent<UIPanel>().depth = (_openList.Count + 1) * 10;
		_openList.Add(new KeyValuePair<PopupType, GameObject>(type, popup));
		return popup.GetComponent<T>();
	}

	/// <summary>
	/// The script of the last open popup of that type, or null.
	/// </summary>
	public T GetPopupScript<T>(PopupType type) where T : class
	{
		for (int i = _openList.Count - 1; i >= 0; --i)
		{
			if (_openList[i].Key == type && _openList[i].Value != null)
			{
				return _openList[i].Value.GetComponent<T>();
			}
		}
		return null;
	}

	public void Close(GameObject popup, Define.PopupAnimation animation = Define.PopupAnimation.Close)
	{
		RemoveOpen(popup);
		Destroy(popup);
	}

	// Drops that popup from the open list; null drops the destroyed ones.
	private void RemoveOpen(GameObject popup)
	{
		for (int i = _openList.Count - 1; i >= 0; --i)
		{
			if (_openList[i].Value == popup)
			{
				_openList.RemoveAt(i);
			}
		}
	}
}
