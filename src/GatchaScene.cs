/*
 * On scene init, adds a CameraShaking component to the main camera and keeps it in a static field
 * that other code reaches without a reference to the scene.
 */
using UnityEngine;

public class GatchaScene : SceneBase
{
	public static CameraShaking _shaking;

	public override void InitScene()
	{
		_shaking = Camera.main.gameObject.AddComponent<CameraShaking>();
	}
}
