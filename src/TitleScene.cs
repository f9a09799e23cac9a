/*
 * Runs the title scene's startup. InitScene sets up shared services, resets the ranking popups and
 * routes button presses to Message, then hands control to PushHandlerDelegate once push
 * registration answers on mobile, or after half a second elsewhere. From there a chain of timed
 * Invoke calls sets the language, checks storage permission on mobile and starts the logo
 * animation, which ends in a change to the Login scene. Invoke finds these methods by string name,
 * so renaming any of them breaks the chain without a compile error.
 */
using UnityEngine;



public class TitleScene : SceneBase {

	/// <summary>
	/// Per instance, so the first-time analytics event fires only on this object's first InitScene.
	/// </summary>
	private bool _isFirst = true;

	override public void InitScene()
	{
		SceneDirector.Instance.InitSceneDirector();
		Log.Normal("TitleScene.InitSceneDirector");

		Camera.main.backgroundColor = Color.white;

		InitSceneStart();
		Log.Normal("TitleScene.InitSceneStart");

		CrashReportIntegration.Instance.Initialize();
		Log.Normal("TitleScene.CrashReportIntegration");

		AnalyticsIntegration.Instance.Initialize();
		Log.Normal("TitleScene.AnalyticsIntegration");

		SoundManager.Instance.LoadSound();
		Log.Normal("TitleScene.SoundManager");

		PopupIncomeRanking.ResetUpdate();
		Log.Normal("TitleScene.PopupIncomeRanking");

		PopupGuildRanking.ResetUpdate();
		Log.Normal("TitleScene.PopupGuildRanking");

		PopupLevelRanking.ResetUpdate();
		Log.Normal("TitleScene.PopupLevelRanking");

		PopupGuildFacilitySupportRanking.ResetUpdate();
		Log.Normal("TitleScene.PopupGuildFacilitySupportRanking");

        Global.Instance.Init();
		Log.Normal("TitleScene.Global");

		if(_isFirst) {
			_isFirst = false;
			AnalyticsIntegration.Instance.LogFirstTimeExperience("splash_complete");
			Log.Normal("TitleScene.LogFirstTimeExperience");
		}

		// Button presses under _root arrive at Message by name, which is how Skip works.
		SceneDirector.BuildButtonMessage(_root, this, "Message");
		Log.Normal("TitleScene.BuildButtonMessage");

		if(Application.isMobilePlatform) {
			// The rest of the startup chain waits on this callback.
			PushHandler.Instance.RegisterPush(PushHandlerDelegate);
			Log.Normal("TitleScene.RegisterPush");
		} else {
			Invoke("PushHandlerDelegate", 0.5f);
		}

		Tutorial.RemoveTutorial();
		Scenario.RemoveScenario();

		InitSceneEnd();
		Log.Normal("TitleScene.InitSceneEnd");
		
	}
	
	
	override public void EnterScene()
	{
		EnterSceneStart();
		
		EnterSceneEnd();
		
	}


	void StartLogo()
	{
		GameObject panel_Logo = _root.transform.Find("Logo_Jpn").gameObject;
        panel_Logo.SetActive(true);

		// Skip appears 0.2 seconds into the logo; either pressing it or the animation finishing
		// reaches EndLogo.
		Invoke("ShowSkip", 0.2f);

		AnimationSequence animSequence = panel_Logo.AddComponent<AnimationSequence>();
		animSequence.PlaySequence("Logo_Jpn", EndLogo);
	}

	void EndLogo(GameObject obj)
	{
		SceneDirector.ChangeScene("Login", SceneDirector.LoadingType.Fade);
	}

	void Message(UIButton btn)
	{
		if(btn.gameObject.name.Equals("Skip")) {
			EndLogo(null);
		}
	}

	void MoveLoginScene()
	{
		Log.Normal("TitleScene.MoveLoginScene - 1");
		Invoke("StartLogo", 0.1f);
		Log.Normal("TitleScene.MoveLoginScene - 2");
	}

	void ShowSkip()
	{
		_root.transform.Find("Skip").gameObject.SetActive(true);
	}

	void InitLanguage()
	{
		Log.Normal("TitleScene.InitLanguage - 1");
		Option.Language lang = Option.GetLanguage();
		Log.Normal("TitleScene.InitLanguage - 2");
		
		// In the editor, only an Unknown language is replaced, with Korean. On other platforms
		// Japanese is always set, whatever was saved.
		if(Application.isEditor)
		{
			Log.Normal("TitleScene.InitLanguage - 3");
			if(lang == Option.Language.Unknown)
			{
				Log.Normal("TitleScene.InitLanguage - 4");

				lang = Option.Language.Korean;
				Option.SetLanguage(lang);
			}
			
		}
		else
		{
			Log.Normal("TitleScene.InitLanguage - 5");
					Log.Normal("TitleScene.InitLanguage - 8");
					lang = Option.Language.Japanese;
				Option.SetLanguage(lang);
		}

		Log.Normal("TitleScene.InitLanguage - 10");
		// Runs after the language is set, so the common strings load for that language.
		TableManager.Instance.LoadCommonLanguage();
		Log.Normal("TitleScene.InitLanguage - 11");
	}

	void PushHandlerDelegate()
	{
		Log.Normal("TitleScene.PushHandlerDelegate - 1");
		InitLanguage();

		if(Application.isMobilePlatform) {
			Invoke("InitNaverSDK", 0.2f);
		} else {
			Invoke("MoveLoginScene", 0.2f);
		}

		Log.Normal("TitleScene.PushHandlerDelegate - 2");
	}

	void InitNaverSDK()
	{
		Log.Normal("TitleScene.InitNaverSDK - 1");
		Invoke("CheckPermission", 0.2f);
		Log.Normal("TitleScene.InitNaverSDK - 2");
	}

	void CheckPermission()
	{
        string permission = Option.GetOption(Option.OptionType.Read_Permission, "FALSE");
		// The flag is stored as the text "TRUE" or "FALSE" and is missing until first set; once
		// "TRUE", the check is skipped.
		if(permission.Equals("FALSE"))
		{
			if(UniAndroidPermission.IsPermitted(AndroidPermission.READ_EXTERNAL_STORAGE) != true)
			{
                GameObject msgbox = MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_One, TableManager.CommonString(100023), callbackRequestPermission);
				MsgBox.Instance.ChangeLabelButton(msgbox, 100012, 100011);
				// Stops the chain here, and it resumes only through callbackRequestPermission.
				return;
			}
			Option.SetOption(Option.OptionType.Read_Permission, "TRUE");
		}
		Invoke("MoveLoginScene", 0.2f);
	}
    void callbackRequestPermission(GameObject obj, UIButton btn)
	{
		Invoke("RequestPremission", 0.2f);
		MsgBox.Instance.Close(obj);
	}

    void RequestPremission()
	{
		// The flag is set before the answer comes, so the prompt is shown at most once. The scene
		// moves on whether the request is granted or denied.
		Option.SetOption(Option.OptionType.Read_Permission, "TRUE");
        UniAndroidPermission.RequestPremission (AndroidPermission.READ_EXTERNAL_STORAGE, delegate {
            //승인됐을 때
            Log.Normal("READ_EXTERNAL_STORAGE is Success");
        }, delegate {
            //승인받지 못했을 때
            Log.Normal("READ_EXTERNAL_STORAGE id Not");
        });
	
		Invoke("MoveLoginScene", 0.2f);
	}

	override public void InitSceneStart()
	{
		base.InitSceneStart();
	}
	override public void InitSceneEnd()
	{
		base.InitSceneEnd();
	}
	override public void EnterSceneStart()
	{
		base.EnterSceneStart();
	}
	override public void EnterSceneEnd()
	{
		base.EnterSceneEnd();
	}
}
