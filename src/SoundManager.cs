public class SoundManager : MonoSingleton<SoundManager>
{
	// The sounds are missing art: there is nothing to load.
	public void LoadSound()
	{
	}
}
