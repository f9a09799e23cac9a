using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneDirector : MonoSingleton<SceneDirector>
{
	public enum LoadingType
	{
		Fade,
		FadeEffect,
	}

	public void InitSceneDirector()
	{
	}

	/// <summary>
	/// A click on any button under root calls target's method of that name with the button; the
	/// method may be private.
	/// </summary>
	public static void BuildButtonMessage(GameObject root, MonoBehaviour target, string methodName)
	{
		MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		foreach (UIButton btn in root.GetComponentsInChildren<UIButton>(true))
		{
			UIButton button = btn;
			EventDelegate.Set(button.onClick, delegate { method.Invoke(target, new object[] { button }); });
		}
	}

	public static void ChangeScene(string sceneName, LoadingType loadingType)
	{
		SceneManager.LoadScene(sceneName);
	}
}
