// Scene builder: the shooting game on the scanned card, and its prefabs Football and item_head.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the AR shooting scene around GameController on main: the goal and field triggers, the
	/// keeper AI, the tracking handler, the network and share tools and almost every button send to
	/// main. ChangeGameInitialize shares the QC animation, the keeper, the field model and the scan
	/// and select pages.
	/// </summary>
	static void BuildShooting()
	{
		GameObject main = Obj("GameController");
		GameController game = main.AddComponent<GameController>();
		// Loads the Football prefab; Program's trigger and exit commands look for its clone by the
		// name Football(Clone).
		game.Football = (GameObject)Resources.Load("Football");

		GameObject camera = Obj("ARCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<QCARBehaviour>();
		camera.AddComponent<ComponentFactoryStarterBehaviour>();
		camera.transform.rotation = Quaternion.Euler(60, 0, 0);   // the phone held upright over the card
		// This is the object that Program's hold command turns, found by the name ARCamera.
		game.AR_Camera = camera;

		GameObject target = Obj("ImageTarget");
		target.AddComponent<ImageTargetBehaviour>();
		target.AddComponent<MeshRenderer>();
		target.AddComponent<MeshFilter>();
		target.AddComponent<TurnOffBehaviour>();
		// Tracking changes on the image target are reported to main.
		target.AddComponent<TrackableEventHandler>().DelegateObject = main;
		GameObject qc = Obj("QC", target);
		// QC and Scene are children of the target with their clips, and GameController and
		// ChangeGameInitialize share the same QC Animation.
		game.QCAnim = Clips(qc, "Take 001");
		GameObject scene = Obj("Scene", target);
		game.SceneAnim = Clips(scene, "GameStart", "SceneStart");

		GameObject keeper = Trigger("GoalKeeper", scene);
		keeper.AddComponent<Animator>();
		// The keeper's AI reports to main, while its Catch trigger reports to the keeper object
		// itself.
		game.SMYscript = keeper.AddComponent<AI_SMY>();
		game.SMYscript.NotifyObject = main;
		Trigger("Catch", keeper).AddComponent<Catch>().MessageObject = keeper;
		// The default head texture is named Head_Default and goes to both the keeper mesh and its
		// copy on the UI.
		game.Original_Head = new Texture { name = "Head_Default" };
		game.Role_Mesh_Original = Mesh("Role_Mesh_Original", keeper, game.Original_Head);
		// Goal and Field both call OnShootingFinished on main, one through ColliderSendMessage and
		// the other through ColliderExit.
		ColliderSendMessage goal = Trigger("Goal", scene).AddComponent<ColliderSendMessage>();
		goal.MessageObject = main;
		goal.FunctionName = "OnShootingFinished";
		ColliderExit field = Trigger("Field", scene).AddComponent<ColliderExit>();
		field.MessageObject = main;
		field.FunctionName = "OnShootingFinished";

		ChangeGameInitialize change = Obj("ChangeGameInitialize").AddComponent<ChangeGameInitialize>();
		change.QCAnim = game.QCAnim;
		change.GO_FootballPeople = keeper;
		change.GO_FootballModel = scene;

		game.NetMedium = Obj("NetworkMedium").AddComponent<NetworkMedium>();
		game.NetMedium.delegateObject = main;
		game.Share_Tool = Obj("ShareTool").AddComponent<ShareTool>();
		game.Share_Tool.DelegateObject = main;
		GameObject audios = Obj("AudiosController");
		audios.AddComponent<AudioSource>();
		game.Audios_Manager = audios.AddComponent<AudiosController>();
		// Six clips fixed in order, from linzi_touch to levelup_panel.
		game.Audios_Manager.audios = new[] { new AudioClip("linzi_touch", 0.5f), new AudioClip("countdown_end", 0.8f),
			new AudioClip("countdown_hit", 1.5f), new AudioClip("countdown_miss", 1.5f), new AudioClip("check_in", 2f), new AudioClip("levelup_panel", 2.5f) };

		GameObject ui = Obj("UI Root (Shooting)");
		// One scan panel is both GameController's ScanPanel and ChangeGameInitialize's scan page,
		// and it starts active.
		game.ScanPanel = change.GO_ScanPage = Obj("ScanPanel", ui);
		// KeepPortraitScreen goes on the camera, with the QC transform and the portrait label it
		// works on.
		KeepPortraitScreen portrait = camera.AddComponent<KeepPortraitScreen>();
		portrait.QC = qc.transform;
		portrait.Label_PortraitScreen = Obj("Label_PortraitScreen", ui);

		GameObject options = Obj("Shooting_Junggle", ui, false);
		// The options page is shared the same way; it starts hidden and reports to main through
		// Shooting_Junggle.
		game.OptionPanel = change.GO_SelectPage = options;
		options.AddComponent<Shooting_Junggle>().DelegateObj = main;
		// Shooting slides to 150 above the centre and Junggle to -150 below it.
		Option(options, "Button_Shooting", 150);
		Option(options, "Button_Junggle", -150);
		Button(options, main, "Back");
		game.NavigationBar = Obj("NavigationBar", ui, false);
		Button(game.NavigationBar, main, "Back");

		GameObject shooting = game.ShootingPanel = Obj("ShootingPanel", ui, false);
		// Start turns these two buttons' positions into the screen rects that a shot may not start in.
		game.LoginButton = Button(shooting, main, "OnLoginClicked");
		game.LoginButton.transform.localPosition = new Vector3(260, 580, 0);
		game.LoginSuccessPanel = Obj("LoginSuccessPanel", shooting, false);
		game.Texture_Head = Add<UITexture>(Button(game.LoginSuccessPanel, main, "OnUserHeadClicked"), "Texture_Head").gameObject;
		game.Label_User_Name = Label(game.LoginSuccessPanel, "Label_User_Name");
		game.Label_Total_Score = Label(shooting, "Label_Total_Score", "0");
		game.Label_Hit_Left = Label(shooting, "Label_Hit_Left", "10");
		game.Panel_ChangeHead = Obj("Panel_ChangeHead", shooting, false);
		game.ChangeHeadButton = Button(game.Panel_ChangeHead, main, "OnChangeHeadClicked");
		game.ChangeHeadButton.transform.localPosition = new Vector3(-260, -560, 0);
		// The UIButtonMessage that Button put on the change-head button is kept as
		// Event_ChangeHead.
		game.Event_ChangeHead = game.ChangeHeadButton.GetComponent<UIButtonMessage>();
		game.Label_Goal_Keeper = Label(game.Panel_ChangeHead, "Label_Goal_Keeper", "换守门员");

		game.WelcomePanel = Obj("WelcomePanel", ui, false);
		game.Label_Welcome = Label(game.WelcomePanel, "Label_Welcome");
		game.Reminder_Login = Obj("Reminder_Login", game.WelcomePanel);
		Button(game.WelcomePanel, main, "Shooting_Start");
		game.PowerPanel = Obj("PowerPanel", ui, false);
		game.PowerForce = Sprite(game.PowerPanel, "PowerForce");
		// The mask is built from its UIButtonMessage: it starts hidden, targets main and gets a
		// UIPanel kept as uipanel_maskview; MaskView is the same object.
		game.MaskEvent = Add<UIButtonMessage>(ui, "MaskView", false);
		game.MaskEvent.target = main;
		game.MaskView = game.MaskEvent.gameObject;
		game.uipanel_maskview = game.MaskView.AddComponent<UIPanel>();

		// The digits grow in turn; each tells GameController when done (it hides them, and "1" lets the shot go).
		game.Panel_Countdown = Obj("Panel_Countdown", ui, false);
		// The loop runs 3, 2, 1 and stores digit i at index i - 1. Each scale tween lasts 0.5 s
		// with a delay of 3 - i, so digit 3 starts at 0 s, 2 at 1 s and 1 at 2 s. On completion,
		// OnCountDownComplete on main gets the digit as text, "3" down to "1".
		game.Countdowns = new GameObject[3];
		for (int i = 3; i >= 1; i--)
		{
			GameObject digit = game.Countdowns[i - 1] = Obj("Countdown_" + i, game.Panel_Countdown);
			iTweenEvent grow = digit.AddComponent<iTweenEvent>();
			grow.type = iTweenEvent.TweenType.Scale;
			grow.Values = new Dictionary<string, object> { { "x", 1f }, { "y", 1f }, { "z", 1f }, { "time", 0.5f }, { "delay", 3f - i },
				{ "oncomplete", "OnCountDownComplete" }, { "oncompleteparams", i.ToString() }, { "oncompletetarget", main } };
		}
		// Countdown gets the same array as GameController.
		game.Panel_Countdown.AddComponent<Countdown>().Countdowns = game.Countdowns;

		game.Panel_EachShootingResult = Obj("Panel_EachShootingResult", ui, false);
		// The hit and miss boxes both start hidden inside the shared result panel.
		game.HitSuccessBox = Obj("HitSuccessBox", game.Panel_EachShootingResult, false);
		game.Label_Hit = Label(game.HitSuccessBox, "Label_Hit");
		game.HitFailedBox = Obj("HitFailedBox", game.Panel_EachShootingResult, false);
		game.Lable_Hit_Failed = Label(game.HitFailedBox, "Lable_Hit_Failed");
		game.BurgerPanel = Obj("BurgerPanel", ui, false);

		game.Panel_ShootingSuccess = Obj("Panel_ShootingSuccess", ui, false);
		GameObject box = Obj("MessageBox", game.Panel_ShootingSuccess);
		game.MessageBox = box.transform;
		game.Label_Message_Title = Label(box, "Label_Message_Title");
		game.Label_Lucky_Score = Label(box, "Label_Lucky_Score");
		// Panel_MessageBox starts hidden inside the message box, and the login and not-login
		// layouts in it both start active.
		game.Panel_MessageBox = Obj("Panel_MessageBox", box, false);
		game.Label_Count_Hit = Label(game.Panel_MessageBox, "Label_Count_Hit");
		game.Layout_Login = Obj("Layout_Login", game.Panel_MessageBox);
		game.Label_Total_Score_PlayTime = Label(game.Layout_Login, "Label_Total_Score_PlayTime");
		game.Layout_Not_Login = Obj("Layout_Not_Login", game.Panel_MessageBox);
		GameObject actions = Obj("ButtonAction", game.Panel_MessageBox);
		game.ButtonAction = actions.transform;
		// Both end buttons call OnGameEndButtonClicked, so only their names Button_Left and
		// Button_Right tell them apart; the fields hold the labels on them.
		game.Label_Message_Button_Left = Label(Button(actions, main, "OnGameEndButtonClicked", "Button_Left"), "Label_Message_Button_Left");
		game.Label_Message_Button_Right = Label(Button(actions, main, "OnGameEndButtonClicked", "Button_Right"), "Label_Message_Button_Right");
		game.Panel_ShareSuccess = Obj("Panel_ShareSuccess", box, false);
		game.Label_Score_Share_Result = Label(game.Panel_ShareSuccess, "Label_Score_Share_Result");
		Button(game.Panel_ShareSuccess, main, "OnShareOKClicked");

		game.PlatformPanel = Obj("PlatformPanel", ui, false);
		game.Label_Title_Plateform_Select = Label(game.PlatformPanel, "Label_Title_Plateform_Select");
		game.Sprites_icon = PlatformButtons(game.PlatformPanel, main);
		// Unlike the juggling scene, the platform panel here has a cancel button.
		Button(game.PlatformPanel, main, "OnCancelClicked");
		game.LogoutPanel = Obj("LogoutPanel", ui, false);
		Button(game.LogoutPanel, main, "OnLogoutClicked");
		Button(game.LogoutPanel, main, "OnLogoutCanceled");

		game.Copy_GoalKeeper = Obj("Copy_GoalKeeper", ui, false);
		// The UI copy of the keeper gets its own mesh with the same default face.
		game.Role_Mesh_Copy = Mesh("Role_Mesh_Copy", game.Copy_GoalKeeper, game.Original_Head);
		game.Options_ChangeHead = Obj("Options_ChangeHead", ui, false);
		Button(game.Options_ChangeHead, main, "OnClickConfirm_To_Change_Head");
		Button(game.Options_ChangeHead, main, "OnClickCancel_To_Default_Head");
		Button(game.Options_ChangeHead, main, "OnClickReset_To_Default_Head");
		// Only the friends' items go in here: closing the list destroys every child.
		game.Panel_FaceBook = Obj("Panel_FaceBook", ui);
		// The friends panel starts active with a scroll view, and its Facebook component reports
		// to main; each item_head row carries UIDragScrollView.
		game.Panel_FaceBook.AddComponent<UIScrollView>();
		game.Panel_FaceBook.AddComponent<Facebook>().DelegateObj = main;

		game.RankingPanel = Obj("RankingPanel", ui, false);
		GameObject over = game.OverFellowPanel = Obj("OverFellowPanel", game.RankingPanel, false);
		game.animator_levelup = Clips(over, "LevelUIAni_Update");
		// Clips only adds the clip; setting clip makes it the default, which a Play() call with no
		// name runs.
		game.animator_levelup.clip = game.animator_levelup["LevelUIAni_Update"].clip;
		game.Label_Cur_User_Name = Label(over, "Label_Cur_User_Name");
		game.Label_Score_CurUser = Label(over, "Label_Score_CurUser");
		game.Label_Cur_User_Rank = Label(over, "Label_Cur_User_Rank");
		game.Texture_Cur_User = Add<UITexture>(over, "Texture_Cur_User").gameObject;
		game.Label_Fellow_Name = Label(over, "Label_Fellow_Name");
		game.Label_Score_Fellow = Label(over, "Label_Score_Fellow");
		game.Label_Fellow_Rank = Label(over, "Label_Fellow_Rank");
		game.Texture_Fellow = Add<UITexture>(over, "Texture_Fellow").gameObject;
		Button(over, main, "OnShowRankingClicked");
		Button(over, main, "OnShareRankingClicked");
		// The ranking list here has one button, which goes on shooting.
		game.RankingList = RankingList(game.RankingPanel);
		Button(game.RankingList, main, "OnGoOnShootingClicked");

		// An Animation with one-second clips of these names.
		static Animation Clips(GameObject go, params string[] names)
		{
			// These static local helpers capture nothing from BuildShooting, and only
			// BuildShooting can call them.
			Animation animation = go.AddComponent<Animation>();
			foreach (string name in names)
				animation.AddClip(new AnimationClip(name, 1f), name);
			return animation;
		}

		static GameObject Trigger(string name, GameObject parent)
		{
			GameObject go = Obj(name, parent);
			go.AddComponent<Collider>();
			return go;
		}

		// The keeper's mesh: material 1 carries the face.
		static GameObject Mesh(string name, GameObject parent, Texture face)
		{
			GameObject go = Obj(name, parent);
			go.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = "Body" }, new Material { name = "Face", mainTexture = face } };
			return go;
		}

		// An option button sliding in to y (its move tween tells the options object when it ends).
		static void Option(GameObject parent, string name, float y)
		{
			GameObject button = Button(parent, parent, "OnOptionClicked", name);
			// Starts four times further out and tweens only y back, so Button_Shooting moves from
			// 600 to 150 in 0.5 s with x unchanged.
			button.transform.localPosition = new Vector3(0, 4 * y, 0);
			iTweenEvent slide = button.AddComponent<iTweenEvent>();
			// The button's own name is passed on completion, so the options object knows which
			// slide ended.
			slide.Values = new Dictionary<string, object> { { "y", y }, { "time", 0.5f }, { "oncomplete", "OnTweenComplete" },
				{ "oncompleteparams", name }, { "oncompletetarget", parent } };
		}
	}

	static GameObject BuildFootball()
	{
		GameObject ball = Obj("Football");
		ball.AddComponent<Rigidbody>().drag = 1f;   // a shot slows to a stop
		ball.AddComponent<Collider>();
		// The ball carries a Collider for the scene triggers and a particle emitter, and its
		// shadow is a child with FootBallShader.
		ball.AddComponent<ParticleEmitter>();
		Obj("Shadow", ball).AddComponent<FootBallShader>();
		return ball;
	}

	static GameObject BuildItemHead()
	{
		// One friend row for the friends list, with a head texture and a name label, draggable
		// within the scroll view.
		GameObject item = Obj("item_head");
		item.AddComponent<Item_Head>();
		item.AddComponent<UIDragScrollView>();
		Add<UITexture>(item, "Texture_Head");
		Label(item, "Label_Friend_Name");
		return item;
	}
}
