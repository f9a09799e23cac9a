/*
 * Runs the Title scene in the engine harness and follows its timed startup. Services start and
 * language and strings load first. Then the logo plays with a Skip button, and the scene switches
 * to Login. On a mobile device a storage permission box can come in between. Each test sets
 * platform, editor and stored options before loading the scene and checks state at fixed points of
 * simulated time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TitleSceneTests : EngineTest
{
	private static GameObject Root()
	{
		// The logo and Skip objects live under the main camera's parent, not under the camera.
		return Camera.main.transform.parent.gameObject;
	}

	private static UIPanel OpenMsgBox()
	{
		return Open<UIPanel>(PopupManager.PopupType.MsgBox);
	}

	[Fact]
	public void OffDeviceStartsServicesThenShowsLogoAndGoesToLogin()
	{
		SceneManager.LoadScene("Title");
		Run(0.5f);
		// By 0.5 seconds services are initialized but the language is still Unknown. It becomes
		// Korean 0.1 seconds later, with strings loaded.
		Assert.Single(EngineLoop.Log, "AnalyticsIntegration.LogFirstTimeExperience splash_complete");
		Assert.Contains("CrashReportIntegration.Initialize", EngineLoop.Log);
		Assert.Contains("AnalyticsIntegration.Initialize", EngineLoop.Log);
		Assert.Equal(Option.Language.Unknown, Option.GetLanguage());
		Run(0.1f);
		Assert.Equal(Option.Language.Korean, Option.GetLanguage());
		Assert.NotEqual("", TableManager.CommonString(100023));
		Run(0.3f);
		Assert.True(Root().transform.Find("Logo_Jpn").gameObject.activeSelf);
		Assert.Contains("Animation.Play Logo_Jpn", EngineLoop.Log);
		Assert.False(Root().transform.Find("Skip").gameObject.activeSelf);
		// At 1.8 seconds the scene is still Title, and by 2.0 it has moved to Login.
		Run(0.9f);
		Assert.Equal("Title", SceneManager.GetActiveScene().name);
		Run(0.2f);
		Assert.Equal("Login", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void SkipAppearsWhileTheLogoPlaysAndItsClickGoesToLogin()
	{
		SceneManager.LoadScene("Title");
		// At 1.1 seconds Skip is visible and clicking it switches to Login at once.
		Run(1.1f);
		Assert.True(Root().transform.Find("Skip").gameObject.activeSelf);
		Assert.Equal("Title", SceneManager.GetActiveScene().name);
		Click(Root().transform, "Skip");
		Assert.Equal("Login", SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData(true, Option.Language.English, Option.Language.English)]
	[InlineData(false, Option.Language.English, Option.Language.Japanese)]
	public void LanguageFollowsEditorAndStoredChoice(bool isEditor, Option.Language stored, Option.Language expected)
	{
		// In the editor the stored English is kept; outside it the language comes out Japanese
		// regardless.
		Application.isEditor = isEditor;
		Option.SetLanguage(stored);
		SceneManager.LoadScene("Title");
		Run(0.6f);
		Assert.Equal(expected, Option.GetLanguage());
	}

	[Theory]
	[InlineData(true, "READ_EXTERNAL_STORAGE is Success")]
	[InlineData(false, "READ_EXTERNAL_STORAGE id Not")]
	public void OnDeviceAsksForStorageThenRequestsItAndGoesToLogin(bool allow, string answer)
	{
		Application.isMobilePlatform = true;
		Application.isEditor = false;
		UniAndroidPermission._allowRequest = allow;
		SceneManager.LoadScene("Title");
		Run(0.5f);
		Assert.Contains("TitleScene.RegisterPush", EngineLoop.Log);
		UIPanel box = OpenMsgBox();
		Assert.Equal(TableManager.CommonString(100023), Label(box, "Label"));
		Assert.Equal(TableManager.CommonString(100012), Label(box, "Yes/Label"));
		Assert.Equal(TableManager.CommonString(100011), Label(box, "No/Label"));
		// The box shows only a Yes button, and no time passing moves the scene on until it is
		// clicked.
		Assert.False(box.transform.Find("No").gameObject.activeSelf);
		Run(1f);
		Assert.Equal("Title", SceneManager.GetActiveScene().name);
		Click(box, "Yes");
		Run(0.2f);
		Assert.True(OpenMsgBox() == null);
		// Answering stores Read_Permission as TRUE whether the request is allowed or refused, and
		// the logged reply tells the two apart.
		Assert.Equal("TRUE", Option.GetOption(Option.OptionType.Read_Permission, "FALSE"));
		Assert.Contains(answer, EngineLoop.Log);
		Run(1.5f);
		Assert.Equal("Login", SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData(true, "FALSE")]
	[InlineData(false, "TRUE")]
	public void OnDeviceWithPermissionOrAnswerGoesToLoginWithoutAsking(bool granted, string stored)
	{
		Application.isMobilePlatform = true;
		if (granted)
		{
			UniAndroidPermission._granted.Add(AndroidPermission.READ_EXTERNAL_STORAGE);
		}
		Option.SetOption(Option.OptionType.Read_Permission, stored);
		SceneManager.LoadScene("Title");
		Run(0.5f);
		Assert.True(OpenMsgBox() == null);
		// Either an existing grant or a stored TRUE skips the box, and the option ends up TRUE in
		// both cases.
		Assert.Equal("TRUE", Option.GetOption(Option.OptionType.Read_Permission, "FALSE"));
		Run(1.5f);
		Assert.Equal("Login", SceneManager.GetActiveScene().name);
	}
}
