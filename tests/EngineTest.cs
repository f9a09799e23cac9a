using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a clean engine; Click and Run do what a player and Unity do.
public abstract class EngineTest : IDisposable
{
	protected GameServer _server;

	protected EngineTest()
	{
		EngineLoop.Reset();
		Global.Instance.Init();
	}

	public virtual void Dispose()
	{
		if (_server != null)
		{
			_server.Stop();
		}
	}

	// The server of EnvironmentConfig, serving files from a fresh folder.
	protected string StartServer()
	{
		string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(folder);
		_server = new GameServer(Global.Instance.GetEnvironmentConfig("SERVER_URL"), folder);
		_server.Start();
		return folder;
	}

	protected static void Click(Component parent, string path)
	{
		parent.transform.Find(path).gameObject.SendMessage("OnClick");
	}

	protected static void Run(float seconds)
	{
		for (int frame = (int)Math.Round(seconds / 0.1f); frame > 0; --frame)
		{
			EngineLoop.Step(0.1f);
		}
	}

	// Frames with real time between them, long enough for a queued request to reach the server.
	protected static void Wait()
	{
		for (int i = 0; i < 30; i++)
		{
			EngineLoop.Step(0.1f);
			System.Threading.Thread.Sleep(10);
		}
	}

	protected static T Show<T>(PopupManager.PopupType type)
	{
		return PopupManager.Instance.Show<T>(type, Define.PopupAnimation.Open, true);
	}

	protected static T Open<T>(PopupManager.PopupType type) where T : class
	{
		return PopupManager.Instance.GetPopupScript<T>(type);
	}

	// Steps frames until the condition holds, waiting for real HTTP as well.
	protected static void RunUntil(Func<bool> condition)
	{
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!condition() && DateTime.Now < end)
		{
			EngineLoop.Step(0.1f);
			System.Threading.Thread.Sleep(10);
		}
		Assert.True(condition());
	}

	protected static string Label(Component parent, string path)
	{
		return parent.transform.Find(path).GetComponent<UILabel>().text;
	}

	// A tiny PNG of the given size.
	protected static byte[] Png(int width, int height)
	{
		byte[] png = new byte[33];
		new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 }.CopyTo(png, 0);
		png[16] = (byte)(width >> 24); png[17] = (byte)(width >> 16); png[18] = (byte)(width >> 8); png[19] = (byte)width;
		png[20] = (byte)(height >> 24); png[21] = (byte)(height >> 16); png[22] = (byte)(height >> 8); png[23] = (byte)height;
		return png;
	}
}
