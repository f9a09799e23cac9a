using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// Does Unity's part: loads the title scene and runs frames of 0.1 s until another scene is active.
public static class Program
{
	public static int Main()
	{
		SceneManager.LoadScene("Title");
		for (int frame = 0; frame < 200 && SceneManager.GetActiveScene().name == "Title"; ++frame)
		{
			EngineLoop.Step(0.1f);
		}
		Console.WriteLine("Scene reached: " + SceneManager.GetActiveScene().name);
		return SceneManager.GetActiveScene().name == "Title" ? 1 : 0;
	}
}
