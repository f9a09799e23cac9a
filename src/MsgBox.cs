using UnityEngine;

/// <summary>
/// Message box with a text and a Yes button, plus No for MsgBox_Two. A click goes to the callback,
/// or closes the box when there is none.
/// </summary>
public class MsgBox : MonoSingleton<MsgBox>
{
	public enum MSGBOXTYPE
	{
		MsgBox_One,
		MsgBox_Two,
	}

	public delegate void PopupMessage(GameObject obj, UIButton btn);

	public GameObject Show(MSGBOXTYPE type, string message, PopupMessage callback = null, Define.PopupAnimation animation = Define.PopupAnimation.Open)
	{
		GameObject box = PopupManager.Instance.Show<UIPanel>(PopupManager.PopupType.MsgBox, animation, false).gameObject;
		box.transform.Find("Label").GetComponent<UILabel>().text = message;
		box.transform.Find("No").gameObject.SetActive(type == MSGBOXTYPE.MsgBox_Two);
		foreach (UIButton btn in box.GetComponentsInChildren<UIButton>(true))
		{
			UIButton button = btn;
			EventDelegate.Set(button.onClick, delegate
			{
				if (callback != null)
				{
					callback(box, button);
				}
				else
				{
					Close(box);
				}
			});
		}
		return box;
	}

	public GameObject Show(MSGBOXTYPE type, int stringId, PopupMessage callback)
	{
		return Show(type, TableManager.String(stringId), callback);
	}

	public void Close(GameObject obj)
	{
		PopupManager.Instance.Close(obj);
	}

	public void ChangeLabelButton(GameObject msgbox, int yesStringId, int noStringId)
	{
		msgbox.transform.Find("Yes/Label").GetComponent<UILabel>().text = TableManager.CommonString(yesStringId);
		msgbox.transform.Find("No/Label").GetComponent<UILabel>().text = TableManager.CommonString(noStringId);
	}
}
