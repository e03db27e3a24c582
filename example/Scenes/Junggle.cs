// Scene builder: the juggling game that watches the phone camera.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the juggling scene around JuggleController on Panel_Juggle (game): every button, the
	/// mask, the network and share tools send to game, and its fields hold the panels it toggles.
	/// </summary>
	static void BuildJunggle()
	{
		// The camera picture and the ball are in world units (the ball's y is read in them).
		MeshRenderer bg = Obj("BG").AddComponent<MeshRenderer>();
		// BG and, further down, FootBall have no parent, so they sit outside the UI root.
		bg.sharedMaterial = new Material();
		GameObject root = Obj("UI Root (Junggle)");
		GameObject game = Obj("Panel_Juggle", root);
		JuggleController juggle = game.AddComponent<JuggleController>();
		juggle.BG = bg;
		juggle.FootBall = Obj("FootBall").transform;
		// The score label starts at 0.
		juggle.Label_Total_Score = Label(game, "Label_Total_Score", "0");
		juggle.Sprite_Foot = Sprite(game, "Sprite_Foot");
		// Start and Restart begin hidden, while Back, built next, is shown.
		juggle.StartButton = Button(game, game, "JuggleStart", active: false);
		juggle.RestartButton = Button(game, game, "JuggleRestart", active: false);
		Button(game, game, "Back");

		// Login: the header button, the logged-in user and the logout box.
		juggle.LoginButton = Button(game, game, "OnLoginClicked");
		// The third argument false builds the panel inactive, as the named active: false does in
		// the other builders.
		juggle.LoginSuccessPanel = Obj("LoginSuccessPanel", game, false);
		juggle.Label_User_Name = Label(juggle.LoginSuccessPanel, "Label_User_Name");
		// The head texture lies inside a button that calls OnUserHeadClicked; the field keeps the
		// texture's object.
		juggle.Texture_Head = Add<UITexture>(Button(juggle.LoginSuccessPanel, game, "OnUserHeadClicked"), "Texture_Head").gameObject;
		juggle.LogoutPanel = Obj("LogoutPanel", game, false);
		Button(juggle.LogoutPanel, game, "OnLogoutClicked");
		Button(juggle.LogoutPanel, game, "OnLogoutCanceled");

		// The mask under the boxes; the script sets what a tap on it calls.
		juggle.MaskView = Obj("MaskView", game, false);
		juggle.MaskEvent = juggle.MaskView.AddComponent<UIButtonMessage>();
		juggle.MaskEvent.target = game;

		juggle.FailBox = Obj("FailBox", game, false);
		// The fail box holds two icons, fail and burger, and a text label.
		juggle.Icon_Fail = Obj("Icon_Fail", juggle.FailBox);
		juggle.Icon_Burger = Obj("Icon_Burger", juggle.FailBox);
		juggle.Label_Fail = Label(juggle.FailBox, "Label_Fail");
		Button(juggle.FailBox, game, "OnOKClicked");

		// The good and perfect boxes share the message box; Button_Left / Button_Right are named by the script.
		juggle.SuccessBox = Obj("SuccessBox", game, false);
		GameObject box = Obj("MessageBox", juggle.SuccessBox);
		juggle.MessageBox = box.transform;
		juggle.Label_Message_Title = Label(box, "Label_Message_Title");
		juggle.Label_Lucky_Score = Label(box, "Label_Lucky_Score");
		// The good and perfect layouts both start hidden inside the shared box; the field and the
		// local name are the same object.
		GameObject good = juggle.Layout_Score_Good = Obj("Layout_Score_Good", box, false);
		juggle.Juggle_Good_Login = Obj("Juggle_Good_Login", good);
		juggle.Label_GoodJob_Score = Label(juggle.Juggle_Good_Login, "Label_GoodJob_Score");
		juggle.Juggle_Good_Not_Login = Obj("Juggle_Good_Not_Login", good);
		// The labels are children of the buttons, so these fields reach the button text, not the
		// button.
		juggle.ButtonLabel_GoodJob_Left = Label(Button(good, game, "OnGameEndButtonClicked", "Button_Left"), "ButtonLabel_GoodJob_Left");
		juggle.ButtonLabel_GoodJob_Right = Label(Button(good, game, "OnGameEndButtonClicked", "Button_Right"), "ButtonLabel_GoodJob_Right");
		GameObject perfect = juggle.Layout_Score_Perfect = Obj("Layout_Score_Perfect", box, false);
		juggle.Juggle_Perfect_Login = Obj("Juggle_Perfect_Login", perfect);
		juggle.Label_Perfect_Score = Label(juggle.Juggle_Perfect_Login, "Label_Perfect_Score");
		juggle.Juggle_Perfect_Normal = Obj("Juggle_Perfect_Normal", perfect);
		// The perfect layout has three variants: logged in with a score, normal, and game closed.
		juggle.Juggle_Perfect_Game_Closed = Obj("Juggle_Perfect_Game_Closed", perfect);
		GameObject actions = Obj("ButtonAction", perfect);
		juggle.ButtonAction = actions.transform;
		juggle.ButtonLabel_Perfect_Left = Label(Button(actions, game, "OnGameEndButtonClicked", "Button_Left"), "ButtonLabel_Perfect_Left");
		juggle.ButtonLabel_Perfect_Right = Label(Button(actions, game, "OnGameEndButtonClicked", "Button_Right"), "ButtonLabel_Perfect_Right");
		// Share success is a child of the message box, so it can show only while SuccessBox is
		// active.
		juggle.Panel_ShareSuccess = Obj("Panel_ShareSuccess", box, false);
		juggle.Label_Score_Share_Result = Label(juggle.Panel_ShareSuccess, "Label_Score_Share_Result");
		Button(juggle.Panel_ShareSuccess, game, "OnShareOKClicked");

		// Platform choice: sign-in platforms for a guest, share targets once logged in.
		juggle.PlatformPanel = Obj("PlatformPanel", game, false);
		juggle.Label_Title_Plateform_Select = Label(juggle.PlatformPanel, "Label_Title_Plateform_Select");
		// The platform icons send to game, like the rest of the scene.
		juggle.Sprites_icon = PlatformButtons(juggle.PlatformPanel, game);

		// After the points reached the server: the player overtaking a fellow, or the ranking.
		juggle.RankingPanel = Obj("RankingPanel", game, false);
		// OverFellowPanel starts hidden inside the hidden RankingPanel, so showing it needs both
		// turned on.
		juggle.OverFellowPanel = Obj("OverFellowPanel", juggle.RankingPanel, false);
		GameObject over = juggle.OverFellowPanel;
		juggle.Label_Cur_User_Name = Label(over, "Label_Cur_User_Name");
		juggle.Label_Score_CurUser = Label(over, "Label_Score_CurUser");
		juggle.Label_Cur_User_Rank = Label(over, "Label_Cur_User_Rank");
		juggle.Texture_Cur_User = Add<UITexture>(over, "Texture_Cur_User").gameObject;
		juggle.Label_Fellow_Name = Label(over, "Label_Fellow_Name");
		juggle.Label_Score_Fellow = Label(over, "Label_Score_Fellow");
		juggle.Label_Fellow_Rank = Label(over, "Label_Fellow_Rank");
		juggle.Texture_Fellow = Add<UITexture>(over, "Texture_Fellow").gameObject;
		Button(over, game, "OnShowRankingClicked");
		Button(over, game, "OnShareRankingClicked");
		// The ranking list gets two buttons: go on kicking, or switch game.
		juggle.RankingList = RankingList(juggle.RankingPanel);
		Button(juggle.RankingList, game, "OnGoOnJuggleKickClicked");
		Button(juggle.RankingList, game, "OnSwitchGameClicked");

		// The network and share tools sit on root, not on game, yet report to game.
		NetworkMedium net = Obj("NetworkMedium", root).AddComponent<NetworkMedium>();
		net.delegateObject = game;
		juggle.NetMedium = net;
		ShareTool share = Obj("ShareTool", root).AddComponent<ShareTool>();
		share.DelegateObject = game;
		juggle.Share_Tool = share;
		GameObject audios = Obj("AudiosController", root);
		// The plain AudioSource goes on first, beside AudiosController on the same object.
		audios.AddComponent<AudioSource>();
		juggle.Audios_Manager = audios.AddComponent<AudiosController>();
		// Four clips fixed in this order: kick success, game start, game end, juggle over.
		juggle.Audios_Manager.audios = new[] {
			new AudioClip("Juggle_KickSuccess", 0.5f), new AudioClip("Juggle_GameStart", 1.5f),
			new AudioClip("Game_End", 2f), new AudioClip("Juggle_Over", 2.5f) };
	}
}
