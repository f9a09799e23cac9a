// Nothing in this part starts a tutorial, so there is none to remove.
public class Tutorial
{
	public static void RemoveTutorial()
	{
	}
}
