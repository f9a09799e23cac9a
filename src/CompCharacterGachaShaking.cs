/// <summary>
/// Starts a short scene shake if the scene has a shaker, then removes this component after one
/// second.
/// </summary>
public class CompCharacterGachaShaking : UnityEngine.MonoBehaviour
{
	private void Start()
	{
		if (GatchaScene._shaking == null)
		{
			return;
		}
		GatchaScene._shaking.StartShaking(0.2f, 20f);
		base.Invoke("DestorySelf", 1f);
	}

	private void DestorySelf()
	{
		UnityEngine.Object.Destroy(this);
	}
}
