// Nothing in this part starts a scenario, so there is none to remove.
public class Scenario
{
	public static void RemoveScenario()
	{
	}
}
