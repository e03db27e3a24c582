// Scene builder: the home page (tab bar, login, sign-in, web pages, services).
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the home page under one camera around the Redirection object home: the network, share
	/// and tab-bar delegates, the mask and nearly every button send to it, and its fields hold the
	/// panels it shows and hides.
	/// </summary>
	static void BuildHomepage()
	{
		GameObject root = Obj("UI Root (Homepage)");
		GameObject camera = Obj("Camera", root);
		GameObject home = Obj("Redirection", camera);
		Redirection r = home.AddComponent<Redirection>();
		r.homepage_camera = camera.AddComponent<UICamera>();

		// NetworkMedium and ShareTool sit on root but answer to home, so their results reach
		// Redirection.
		r.NetMedium = Obj("NetworkMedium", root).AddComponent<NetworkMedium>();
		r.NetMedium.delegateObject = home;
		r.Share_Tool = Obj("ShareTool", root).AddComponent<ShareTool>();
		r.Share_Tool.DelegateObject = home;
		Obj("GetAppMasks", root).AddComponent<GetAppMasks>();
		Obj("HeartBeat", root).AddComponent<HeartBeat>();
		r.Uni_Web_Tool = Obj("UniWebTool", root).AddComponent<UniWebTool>();
		AudiosController audios = Obj("AudiosController", root).AddComponent<AudiosController>();
		// The AudiosController object gets its own AudioSource, and the background plays from a
		// separate looping source on a child.
		audios.gameObject.AddComponent<AudioSource>();
		audios.audio_background = Obj("Audio_Background", audios.gameObject).AddComponent<AudioSource>();
		audios.audio_background.clip = new AudioClip("background", 60f);
		audios.audio_background.loop = true;

		// backgrounds; Tears scrolls on the field and hides while the mask panel is open
		r.Football_Field = Obj("Football_Field", camera);
		GameObject tears = Obj("Tears", r.Football_Field);
		tears.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		tears.AddComponent<Tears>();
		// The solid field starts inactive, while the field that carries Tears starts active.
		r.Football_Field_Solid = Obj("Football_Field_Solid", camera, active: false);
		r.Logo = Obj("Logo", camera);
		Animation logo = r.Logo.AddComponent<Animation>();
		logo.clip = new AnimationClip("logo", 2f);
		logo.playAutomatically = false;   // AnimationController starts it after its delay
		r.Logo.AddComponent<AnimationController>();
		r.Navigation_Bar = Obj("Navigation_Bar", camera, active: false);
		r.Label_Title = Label(r.Navigation_Bar, "Label_Title");

		r.HomePageView = Obj("HomePageView", camera);
		HomeButtonClick play = Add<HomeButtonClick>(r.HomePageView, "HomeButtonClick");
		play.FillLoop = Sprite(play.gameObject, "FillLoop");
		// The play button's fill starts empty.
		play.FillLoop.fillAmount = 0;
		play.gameObject.AddComponent<Reposition>();
		// The play area's ChangeScene is given the scene name Shooting.
		Add<ChangeScene>(r.HomePageView, "ChangeScene").SceneName = "Shooting";
		r.Bubble = Obj("Bubble", r.HomePageView);
		// The notice icon starts hidden, and a click on it calls OnClick_ShowBubble on home.
		r.NoticeIcon = Button(r.HomePageView, home, "OnClick_ShowBubble", active: false);
		r.Football = Obj("Football", r.HomePageView, active: false);

		// tab bar: UITabBarController wires each active child to Redirection.TabBarItemOnPress
		GameObject tabs = Obj("TabBars", camera);
		r.TabBarController = tabs.AddComponent<UITabBarController>();
		r.TabBarController.delegateObject = home;
		// Five items in this order. Sprite names are the lower-cased tab name, so LuckyDraw gives
		// bar_luckydraw and bar_luckydraw_pressed, and each sprite starts on the normal one.
		foreach (string bar in new[] { "Homepage", "Ranking", "LuckyDraw", "Rules", "Coupon" })
		{
			GameObject item = Obj("Bar_" + bar, tabs);
			UIButtonSprite states = item.AddComponent<UIButtonSprite>();
			states.normalSprite = "bar_" + bar.ToLower();
			states.pressedSprite = states.normalSprite + "_pressed";
			item.AddComponent<UISprite>().spriteName = states.normalSprite;
		}

		// login status
		r.LoginButton = Button(camera, home, "OnLoginClicked");
		r.LoginSuccessPanel = Obj("LoginSuccessPanel", camera, active: false);
		// The head texture is a child of a button that calls OnUserHeadClicked, and the field
		// keeps the texture's object, not the button.
		r.Texture_Head = Add<UITexture>(Button(r.LoginSuccessPanel, home, "OnUserHeadClicked"), "Texture_Head").gameObject;
		r.Label_User_Name = Label(r.LoginSuccessPanel, "Label_User_Name");
		r.Label_Total_Score = Label(r.LoginSuccessPanel, "Label_Total_Score");

		r.Panel_Ranking = Obj("Panel_Ranking", camera, active: false);
		r.Panel_LuckyDraw = Obj("Panel_LuckyDraw", camera, active: false);
		r.Panel_LuckyDraw_Bars = Obj("Panel_LuckyDraw_Bars", camera, active: false);

		// popups over the mask
		r.Panel_MaskView = Obj("Panel_MaskView", camera, active: false);
		// Only the target of the mask is set here; no method name is given.
		r.MaskEvent = r.Panel_MaskView.AddComponent<UIButtonMessage>();
		r.MaskEvent.target = home;
		r.Panel_MaskView.AddComponent<SetTears>().Tears = tears;
		r.PlatformPanel = Obj("PlatformPanel", camera, active: false);
		r.Label_Title_Plateform_Select = Label(r.PlatformPanel, "Label_Title_Plateform_Select");
		r.Sprites_icon = PlatformButtons(r.PlatformPanel, home);
		r.WarningLoginPanel = Obj("WarningLoginPanel", camera, active: false);
		// The warning panel reuses OnLoginClicked, the same handler as the header login button.
		Button(r.WarningLoginPanel, home, "OnLoginClicked");
		Button(r.WarningLoginPanel, home, "OnCancelClicked");
		r.LogoutPanel = Obj("LogoutPanel", camera, active: false);
		Button(r.LogoutPanel, home, "OnLogoutClicked");
		Button(r.LogoutPanel, home, "OnLogoutCanceled");
		r.Panel_SignIn = Obj("Panel_SignIn", camera, active: false);
		r.Label_Hint_Presented_Score = Label(r.Panel_SignIn, "Label_Hint_Presented_Score");
		r.Label_PickUp_Score = Label(r.Panel_SignIn, "Label_PickUp_Score");
		Button(r.Panel_SignIn, home, "OnSignInClicked");
		r.Panel_SignIn_Success = Obj("Panel_SignIn_Success", camera, active: false);
		r.Label_Presented_Score = Label(r.Panel_SignIn_Success, "Label_Presented_Score");
		Button(r.Panel_SignIn_Success, home, "OnOKClicked");
		Button(r.Panel_SignIn_Success, home, "OnInviteFriends");
		r.Panel_Updating = Obj("Panel_Updating", camera, active: false);
		Obj("Loading_Flower", r.Panel_Updating).AddComponent<NetworkFlowerRot>();
		r.AskQuitMsgbox = Obj("AskQuitMsgbox", camera, active: false);
		Obj("QuitGameMsgbox", r.AskQuitMsgbox).AddComponent<QuitGameMsgbox>();

		// NotifyObjects holds what the ranking and lucky-draw builders return, ranking first; the
		// lucky draw builder also gets the bars panel, the audio controller and the web tool.
		r.NotifyObjects = new[] {
			BuildRankingPanel(r.Panel_Ranking, home),
			BuildLuckyDrawPanel(r.Panel_LuckyDraw, r.Panel_LuckyDraw_Bars, home, audios, r.Uni_Web_Tool),
		};
		// The prize panels are built after the notify list, with the Redirection and the camera in
		// hand.
		BuildPrizePanels(r, camera);

		// debug buttons: Test's own ShareTool reports to it
		GameObject test = Obj("Test", camera);
		// Test has its own ShareTool whose answers go to Test, so they never reach home.
		ShareTool testTool = test.AddComponent<ShareTool>();
		testTool.DelegateObject = test;
		test.AddComponent<Test>().Share_Tool = testTool;
		Button(test, test, "Get");
		// testshow is given tttttt, an inactive object on the camera.
		Obj("testshow", camera).AddComponent<testshow>().tttttt = Obj("tttttt", camera, active: false);
	}
}
