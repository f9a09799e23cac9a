using UnityEngine;

/// <summary>
/// Root component of a scene: Start runs InitScene, then EnterScene.
/// </summary>
public class SceneBase : MonoBehaviour
{
	protected GameObject _root;

	private void Start()
	{
		_root = gameObject;
		InitScene();
		EnterScene();
	}

	public virtual void InitScene()
	{
	}

	public virtual void EnterScene()
	{
	}

	public virtual void InitSceneStart()
	{
	}

	public virtual void InitSceneEnd()
	{
	}

	public virtual void EnterSceneStart()
	{
	}

	public virtual void EnterSceneEnd()
	{
	}
}
