using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TitleSceneTests : EngineTest
{
	private static GameObject Root()
	{
		return Camera.main.transform.parent.gameObject;
	}

	private static UIPanel OpenMsgBox()
	{
		return PopupManager.Instance.GetPopupScript<UIPanel>(PopupManager.PopupType.MsgBox);
	}

	[Fact]
	public void OffDeviceStartsServicesThenShowsLogoAndGoesToLogin()
	{
		SceneManager.LoadScene("Title");
		Run(0.5f);
		Assert.Single(EngineLoop.Log, line => line.Contains("splash_complete"));
		Assert.Contains("CrashReportIntegration.Initialize", EngineLoop.Log);
		Assert.Contains("AnalyticsIntegration.Initialize", EngineLoop.Log);
		Assert.Equal(Option.Language.Unknown, Option.GetLanguage());
		Run(0.1f);
		Assert.Equal(Option.Language.Korean, Option.GetLanguage());
		Assert.NotEqual("", TableManager.CommonString(100023));
		Run(0.3f);
		Assert.True(Root().transform.Find("Logo_Jpn").gameObject.activeSelf);
		Assert.False(Root().transform.Find("Skip").gameObject.activeSelf);
		Run(0.1f);
		Assert.Equal("Login", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void SkipAppearsWhileTheLogoPlaysAndItsClickGoesToLogin()
	{
		SceneManager.LoadScene("Title");
		Run(0.9f);
		GameObject logo = Root().transform.Find("Logo_Jpn").gameObject;
		// A logo longer than one frame: its sequence is held.
		logo.GetComponent<AnimationSequence>().enabled = false;
		Run(0.2f);
		Assert.True(Root().transform.Find("Skip").gameObject.activeSelf);
		Assert.Equal("Title", SceneManager.GetActiveScene().name);
		Click(Root().transform, "Skip");
		Assert.Equal("Login", SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData(true, Option.Language.Unknown, Option.Language.Korean)]
	[InlineData(true, Option.Language.English, Option.Language.English)]
	[InlineData(false, Option.Language.English, Option.Language.Japanese)]
	public void LanguageFollowsEditorAndStoredChoice(bool isEditor, Option.Language stored, Option.Language expected)
	{
		Application.isEditor = isEditor;
		Option.SetLanguage(stored);
		SceneManager.LoadScene("Title");
		Run(0.6f);
		Assert.Equal(expected, Option.GetLanguage());
	}

	[Fact]
	public void OnDeviceAsksForStorageThenRequestsItAndGoesToLogin()
	{
		Application.isMobilePlatform = true;
		Application.isEditor = false;
		SceneManager.LoadScene("Title");
		Run(0.5f);
		Assert.Contains("TitleScene.RegisterPush", EngineLoop.Log);
		UIPanel box = OpenMsgBox();
		Assert.Equal(TableManager.CommonString(100023), Label(box, "Label"));
		Assert.Equal(TableManager.CommonString(100012), Label(box, "Yes/Label"));
		Assert.Equal(TableManager.CommonString(100011), Label(box, "No/Label"));
		Assert.False(box.transform.Find("No").gameObject.activeSelf);
		Run(1f);
		Assert.Equal("Title", SceneManager.GetActiveScene().name);
		Click(box, "Yes");
		Run(0.2f);
		Assert.True(OpenMsgBox() == null);
		Assert.Equal("TRUE", Option.GetOption(Option.OptionType.Read_Permission, "FALSE"));
		Assert.True(UniAndroidPermission.IsPermitted(AndroidPermission.READ_EXTERNAL_STORAGE));
		Run(0.4f);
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
		Assert.Equal("TRUE", Option.GetOption(Option.OptionType.Read_Permission, "FALSE"));
		Run(0.4f);
		Assert.Equal("Login", SceneManager.GetActiveScene().name);
	}
}
