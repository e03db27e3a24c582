// The shooting game on the scanned card, with the keeper's face, sharing, sound, the AR components and
// the scene's part of login, logout, the return from juggling and the moving pictures, played from the
// start command through the host's commands.
using DataModels;
using UnityEngine;
using Vuforia;
using Xunit;

public class ShootingTests
{
	// The start command, then the shooting scene with the card found and its intro played.
	static Phone Open()
	{
		// Start with no scene runs the start command; after 7 s the shooting scene is loaded, the
		// card is found, and 7 s cover the intro.
		Phone phone = new Phone();
		phone.Start();
		phone.Do("wait 7", "load Shooting", "wait 0.5", "track found", "wait 7");
		CurrentUserObject.instance.maskObj.disable_burger = true;   // as the server's switch sets it: no burger panel by chance
		return phone;
	}

	// The shooting option, a login on the platform box's button if asked, then the welcome box's start.
	static string Ready(Phone phone, string login = null)
	{
		// The option's 1 s wait lets the platform box or the welcome box appear; the login is
		// clicked only when a platform is given.
		string log = phone.Do("click Button_Shooting", "wait 1");
		if (null != login)
			log += phone.Do("click OnLoginClicked", "click " + login, "wait 1");
		// The 1.2 s after the start lets the first shot be taken.
		return log + phone.Do("click Shooting_Start", "wait 1.2");
	}

	// One shot, settled, until the next may go (or the result box is due).
	static string Shot(Phone phone, string kind)
	{
		switch (kind)
		{
		case "goal":
			// A goal settles only after the ball stops, so this case waits 6 s, far longer than
			// the others.
			return phone.Do("shoot 0 300", "wait 0.3", "trigger Goal", "wait 6");
		case "catch":
			// A catch needs the keeper's trigger first, then the Catch trigger; 2.2 s let the next
			// shot go.
			return phone.Do("shoot 0 300", "wait 0.3", "trigger GoalKeeper", "trigger Catch", "wait 2.2");
		case "out":
			// A shot sideways ends when the ball leaves the Field trigger, which settles it as an
			// out.
			return phone.Do("shoot 300 300", "wait 0.3", "exit Field", "wait 2.2");
		default:
			// Any other kind is a downward drag, settled as a miss at once.
			return phone.Do("shoot 0 -50", "wait 2.2");
		}
	}

	static string Round(Phone phone, params string[] kinds)
	{
		string log = string.Empty;
		foreach (string kind in kinds)
			log += Shot(phone, kind);
		// The 3.2 s after the last shot let the result box come up.
		return log + phone.Do("wait 3.2");
	}

	static string Text(string name) => Phone.Find(name).GetComponent<UILabel>().text;

	/// <summary>
	/// GameObject.Find finds only active objects, so a hidden panel counts as not shown.
	/// </summary>
	static bool Shown(string name) => null != GameObject.Find(name);

	static GameController Game() => Phone.Find("GameController").GetComponent<GameController>();

	[Fact]
	public void A_round_of_ten_gives_the_goals_points_and_sends_them_to_the_server()
	{
		using Phone phone = Open();
		Assert.False(Shown("ScanPanel"));
		// The two options stand 150 above and 150 below the centre.
		Assert.Equal(150f, Phone.Find("Button_Shooting").transform.localPosition.y);
		Assert.Equal(-150f, Phone.Find("Button_Junggle").transform.localPosition.y);
		Ready(phone, "Platform_First");
		int before = CurrentUserObject.instance.userInfoObj.total_points;
		// Three goals out of ten, at 10 points each, make 30.
		string log = Round(phone, "goal", "catch", "goal", "out", "goal", "down", "down", "down", "down", "down");
		Assert.Contains("[audio] check_in", log);
		Assert.True(Shown("Panel_MessageBox"));
		Assert.Equal("3", Text("Label_Count_Hit"));
		Assert.Equal("30", Text("Label_Lucky_Score"));
		Assert.Equal((before + 30).ToString(), Text("Label_Total_Score_PlayTime"));
		// The left button sends the round's points to the server and then opens the ranking.
		log = phone.Do("click Button_Left", "wait 1.5");
		Assert.Contains("add points call back, total score: " + (before + 30), log);
		Assert.True(Shown("RankingPanel"));
	}

	[Fact]
	public void Points_that_fail_to_reach_the_server_are_sent_again_after_a_pause()
	{
		using Phone phone = Open();
		Ready(phone, "Platform_First");
		Round(phone, "goal", "down", "down", "down", "down", "down", "down", "down", "down", "down");
		phone.Network(false);
		string log = phone.Do("click Button_Left", "wait 2");
		// With the network off, the points are asked for only once in those 2 s.
		Assert.Single(log.Split('\n'), line => line == "DoAddPoints");
		phone.Network(true);
		// The second send comes after a pause within the next 4 s; the total is 10, the single
		// goal of the round.
		Assert.Contains("add points call back, total score: 10", phone.Do("wait 4"));
	}

	[Fact]
	public void A_guest_round_is_credited_by_a_login_from_the_result_box_and_dropped_if_it_is_cancelled()
	{
		using Phone phone = Open();
		Ready(phone, "Platform_First");
		// Logging out before the round makes it a guest's round.
		phone.Do("click OnUserHeadClicked", "click OnLogoutClicked", "wait 1");
		Round(phone, "goal", "down", "down", "down", "down", "down", "down", "down", "down", "down");
		// For a guest, the right button asks for a login; tapping the mask cancels it, and the
		// round's 10 points are dropped.
		phone.Do("click Button_Right", "click MaskView", "wait 1");
		Assert.Equal("0", Text("Label_Total_Score"));

		Round(phone, "goal", "goal", "down", "down", "down", "down", "down", "down", "down", "down");
		Assert.Equal("2", Text("Label_Count_Hit"));
		string log = phone.Do("click Button_Right", "click Platform_First", "wait 1");
		// Logging in from the result box credits the round's 20 points, from two goals.
		Assert.Contains("add points call back, total score: 20", log);
	}

	[Fact]
	public void The_keeper_dives_to_the_zone_of_the_3x3_grid_that_the_ball_enters()
	{
		using Phone phone = Open();
		Animator keeper = Phone.Find("GoalKeeper").GetComponent<Animator>();
		Transform ball = Phone.Find("Football(Clone)").transform;
		// Each case is x, y and the expected zone; zones count 1 to 3 in the low row (y 0.5), 4 to
		// 6 in the middle (y 1.1 to 1.2) and 7 to 9 at the top (y 1.48 and up), left to right. In
		// the low row -0.55 and 0.55 still fall in the middle column, and in the middle row 0.6
		// does too.
		float[,] cases = {
			{ -0.56f, 0.5f, 1 }, { -0.55f, 0.5f, 2 }, { 0.55f, 0.5f, 2 }, { 0.56f, 0.5f, 3 },
			{ 0f, 1.1f, 5 }, { -0.56f, 1.2f, 4 }, { 0.6f, 1.2f, 5 }, { 0.61f, 1.2f, 6 },
			{ 0f, 1.48f, 8 }, { -0.56f, 1.6f, 7 }, { 0.56f, 1.6f, 9 } };
		for (int i = 0; i < cases.GetLength(0); i++)
		{
			// The ball is set at z 5 and the keeper's trigger is sent, and then ShootDirection is
			// read from its Animator.
			ball.position = new Vector3(cases[i, 0], cases[i, 1], 5);
			phone.Do("trigger GoalKeeper");
			Assert.Equal((int)cases[i, 2], keeper.GetInteger("ShootDirection"));
		}
	}

	[Fact]
	public void A_downward_drag_is_settled_as_a_miss_at_once_while_the_card_is_tracked()
	{
		using Phone phone = Open();
		Ready(phone);
		// While the card is lost, a drag launches no ball and the shots left stay at 10.
		phone.Do("track lost", "shoot 0 -50", "wait 0.02");
		Assert.False(Shown("Football(Clone)"));
		Assert.Equal("10", Text("Label_Hit_Left"));
		// Once the card is found again, a downward drag counts as a miss within one 0.02 s step.
		string log = phone.Do("track found", "shoot 0 -50", "wait 0.02");
		Assert.Contains("[audio] countdown_miss", log);
		Assert.Equal("9", Text("Label_Hit_Left"));
		Assert.True(Shown("HitFailedBox"));
	}

	[Fact]
	public void A_goal_waits_for_the_ball_to_stop_a_catch_or_an_out_settles_at_once()
	{
		using Phone phone = Open();
		Ready(phone);
		phone.Do("shoot 0 300", "wait 0.3", "trigger Goal", "wait 1");
		// One second after the goal trigger the shot is still not settled, because the ball is
		// still rolling.
		Assert.Equal("10", Text("Label_Hit_Left"));
		phone.Do("wait 3");
		Assert.Equal("9", Text("Label_Hit_Left"));
		Assert.Equal("10", Text("Label_Total_Score"));

		// Leaving the field after a goal settles it at once, and it still counts as a goal, for
		// 20.
		phone.Do("wait 2.1", "shoot 0 300", "wait 0.3", "trigger Goal", "exit Field");
		Assert.Equal("8", Text("Label_Hit_Left"));
		Assert.Equal("20", Text("Label_Total_Score"));

		// A catch after the goal trigger settles at once and scores nothing; the ball ends up as a
		// child of the keeper.
		phone.Do("wait 2.1", "shoot 0 300", "wait 0.3", "trigger Goal", "trigger Catch", "wait 0.04");
		Assert.Equal("7", Text("Label_Hit_Left"));
		Assert.Equal("20", Text("Label_Total_Score"));
		Assert.Equal("GoalKeeper", Phone.Find("Football(Clone)").transform.parent.name);
	}

	[Fact]
	public void The_countdown_hides_its_digits_then_lets_the_next_shot_go()
	{
		using Phone phone = Open();
		phone.Do("click Button_Shooting", "wait 1");
		// Before the countdown has run, a drag plays no kick sound.
		Assert.DoesNotContain("[audio] linzi_touch", phone.Do("shoot 0 300", "wait 0.1"));
		phone.Do("send GameController CountDown", "wait 1.2");
		// After 1.2 s the countdown has moved past the digit 3 and shows 1.
		Assert.False(Shown("Countdown_3"));
		Assert.True(Shown("Countdown_1"));
		string log = phone.Do("wait 2");
		Assert.False(Shown("Panel_Countdown"));
		Assert.Contains("[audio] countdown_end", log);
		// After the countdown ends, a drag kicks again and plays its sound.
		Assert.Contains("[audio] linzi_touch", phone.Do("shoot 0 300", "wait 0.1"));
	}

	[Fact]
	public void Back_returns_to_the_options_then_to_the_home_page()
	{
		using Phone phone = Open();
		Ready(phone);
		phone.Do("click Back", "wait 1");
		Assert.True(Shown("Shooting_Junggle"));
		Assert.False(Shown("ShootingPanel"));
		// The second Back goes through the loading scene, with the home page named as the next
		// scene.
		Assert.Contains("[scene] Loading_Sequencer", phone.Do("click Back", "wait 1"));
		Assert.Equal("Homepage", LoadingSequencerObject.instance.seneName);
	}

	[Fact]
	public void Coming_back_from_juggling_skips_the_scan_page()
	{
		using Phone phone = new Phone();
		phone.Start();
		// The flag is set after the launch, and the shooting scene reads it and deletes it.
		PlayerPrefs.SetInt("FromDianQiuGame", 1);
		phone.Do("load Shooting", "wait 0.5");
		Assert.False(Shown("ScanPanel"));
		Assert.True(Shown("Shooting_Junggle"));
		Assert.False(PlayerPrefs.HasKey("FromDianQiuGame"));
	}

	[Fact]
	public void Login_shows_the_name_and_the_server_points_and_stops_its_timer()
	{
		using Phone phone = Open();
		Ready(phone);
		Shot(phone, "goal");
		Assert.Equal("10", Text("Label_Total_Score"));
		// Logging in mid-round replaces the local 10 points with the total from the server.
		string log = phone.Do("click OnLoginClicked", "click Platform_First", "wait 1");
		Assert.Contains("[sdk] showUser SinaWeibo", log);
		Assert.Equal("SinaWeibo Player", Text("Label_User_Name"));
		Assert.Equal(CurrentUserObject.instance.userInfoObj.total_points.ToString(), Text("Label_Total_Score"));
		Assert.False(Shown("OnLoginClicked"));
		// Eleven seconds later the player is still logged in and the login panel is still shown.
		phone.Do("wait 11");
		Assert.NotNull(CurrentUserObject.instance.userObj);
		Assert.True(Shown("LoginSuccessPanel"));
	}

	[Fact]
	public void Logout_clears_the_player_and_tells_the_server()
	{
		using Phone phone = Open();
		Ready(phone, "Platform_First");
		Shot(phone, "goal");
		Assert.Equal("10", Text("Label_Total_Score"));
		phone.Do("click OnUserHeadClicked");
		string log = phone.Do("click OnLogoutClicked", "wait 1");
		Assert.Contains("[sdk] removeAccount SinaWeibo", log);
		// Logging out both removes the account in the SDK and sends DoLoginOut to the server.
		Assert.Contains("DoLoginOut", log);
		Assert.True(Shown("OnLoginClicked"));
		Assert.False(Shown("LoginSuccessPanel"));
		Assert.Equal("0", Text("Label_Total_Score"));
		// The stored login flag is removed, so the next launch does not log in by itself.
		Assert.False(PlayerPrefs.HasKey("login_status"));
		Assert.Null(CurrentUserObject.instance.userInfoObj);
	}

	[Fact]
	public void A_friend_goes_on_the_keeper_cancel_returns_to_the_last_and_reset_to_the_default()
	{
		using Phone phone = Open();
		Ready(phone, "Platform_First");
		GameController game = Game();
		string log = phone.Do("click OnChangeHeadClicked", "wait 1");
		// Friends come 30 to a page, starting from page 0.
		Assert.Contains("[sdk] getFriends SinaWeibo page 0 size 30", log);
		Assert.Equal(30, game.Panel_FaceBook.transform.childCount);
		Assert.Contains("page 1 size 30", phone.Do("drag Item_Head_0 -200", "wait 1"));
		// Dragging the list up asks for page 1, which adds 15 more heads, making 45.
		Assert.Equal(45, game.Panel_FaceBook.transform.childCount);
		Texture face = Phone.Find("Item_Head_40").GetComponentInChildren<UITexture>().mainTexture;
		Assert.NotNull(face);
		// Item_Head_40 is the 41st friend; confirming puts that face on the keeper mesh's second
		// material and empties the list.
		phone.Do("click Item_Head_40", "click OnClickConfirm_To_Change_Head", "wait 1");
		Assert.Same(face, game.Role_Mesh_Original.renderer.materials[1].mainTexture);
		Assert.Equal("SinaWeibo Friend 41", Text("Label_Goal_Keeper"));
		Assert.Equal(0, game.Panel_FaceBook.transform.childCount);

		phone.Do("click OnChangeHeadClicked", "wait 1", "click Item_Head_3");
		// Clicking a head only shows that friend's name until it is confirmed.
		Assert.Equal("SinaWeibo Friend 4", Text("Label_Goal_Keeper"));
		phone.Do("click OnClickCancel_To_Default_Head", "wait 1");
		// Cancelling goes back to the last confirmed keeper, and the copy mesh has the same face.
		Assert.Equal("SinaWeibo Friend 41", Text("Label_Goal_Keeper"));
		Assert.Same(face, game.Role_Mesh_Copy.renderer.materials[1].mainTexture);

		// Reset followed by confirm brings back Original_Head and the default keeper label.
		phone.Do("click OnChangeHeadClicked", "wait 1", "click OnClickReset_To_Default_Head", "click OnClickConfirm_To_Change_Head");
		Assert.Equal("换守门员", Text("Label_Goal_Keeper"));
		Assert.Same(game.Original_Head, game.Role_Mesh_Original.renderer.materials[1].mainTexture);
	}

	[Fact]
	public void A_score_shared_earns_double_points_or_the_base_when_cancelled_and_a_ranking_is_shared()
	{
		using Phone phone = Open();
		Ready(phone, "Platform_Second");
		Round(phone, "goal", "down", "down", "down", "down", "down", "down", "down", "down", "down");
		// Sharing the round on the first platform doubles the single goal's 10 points to 20.
		string log = phone.Do("click Button_Right", "click Platform_First", "wait 1");
		Assert.Contains("[sdk] share WeChat: 完美的射门！", log);
		Assert.Contains("add points call back, total score: 20", log);
		Assert.Equal("双倍积分到手啦！", Text("Label_Message_Title"));
		Assert.Equal("20", Text("Label_Lucky_Score"));
		phone.Do("click OnShareOKClicked", "wait 1", "click OnGoOnShootingClicked", "wait 1", "click OnUserHeadClicked", "click OnLogoutClicked", "wait 1");

		phone.Do("click OnLoginClicked", "click Platform_First", "wait 1", "click Shooting_Start", "wait 1.2");
		Round(phone, "goal", "goal", "goal", "down", "down", "down", "down", "down", "down", "down");
		// When the host cancels the share, the round gets only its base 30, and the box title has
		// no doubling.
		cn.sharesdk.unity3d.AndroidUtils.HostCancelShare = true;
		log = phone.Do("click Button_Right", "click Platform_First", "wait 1");
		Assert.Contains("add points call back, total score: 30", log);
		Assert.Equal("积分到手啦！", Text("Label_Message_Title"));
		log = phone.Do("click OnShareOKClicked", "wait 1");
		Assert.Contains("[audio] levelup_panel", log);
		// The ranking shows the player who logged in on the second platform.
		Assert.Equal("RenRen Player", Text("Label_Fellow_Name"));
		log = phone.Do("click OnShareRankingClicked", "click Platform_First", "wait 1");
		Assert.Contains("[sdk] share WeChat: 哥玩的不是足球", log);
	}

	[Fact]
	public void A_share_left_pending_before_login_is_credited_after_it()
	{
		using Phone phone = Open();
		Ready(phone, "Platform_First");
		Round(phone, "goal", "down", "down", "down", "down", "down", "down", "down", "down", "down");
		// With the share left pending, the round's points are not credited during this session.
		string log = phone.Do("share lost", "click Button_Right", "click Platform_First", "wait 1");
		Assert.Contains("[sdk] share WeChat: ", log);
		Assert.DoesNotContain("add points call back", log);

		// the game started again: the stored login logs in and credits the doubled points
		Assert.Contains("points recovery call back, total score: 20", phone.Do("load Homepage", "wait 3"));
		Assert.False(PlayerPrefs.HasKey("s_p") || PlayerPrefs.HasKey("s_t"));
		phone.Do("click HomeButtonClick", "wait 3", "track found", "wait 7", "click Button_Shooting", "wait 1");
		// Back in the shooting scene, the server's total of 20 is shown.
		Assert.Equal("20", Text("Label_Total_Score"));
	}

	[Fact]
	public void Each_effect_plays_its_clip_and_returns_its_length()
	{
		using Phone phone = Open();
		string log = Ready(phone) + Shot(phone, "goal") + Shot(phone, "down");
		foreach (string clip in new[] { "linzi_touch", "countdown_hit", "countdown_end", "countdown_miss" })
			Assert.Contains("[audio] " + clip, log);
		// PlayAudio returns the clip's length, 2 s for check_in, and the clip shows in the log of
		// the next step.
		Assert.Equal(2f, Game().Audios_Manager.PlayAudio(SoundType.check_in));
		Assert.Contains("[audio] check_in", phone.Do());
	}

	[Fact]
	public void The_tracker_components_register_the_factory_and_strip_the_target()
	{
		using Phone phone = new Phone();
		phone.Start("Shooting");
		// The shooting scene registers the Vuforia factory when it starts.
		Assert.IsType<VuforiaBehaviourComponentFactory>(BehaviourComponentFactory.Instance);
		// The image target's MeshRenderer is removed, so the target itself is not drawn.
		Assert.Null(Phone.Find("ImageTarget").GetComponent<MeshRenderer>());
		GameObject masked = new GameObject("Masked"), plain = new GameObject("Plain");
		Material mask = new Material();
		masked.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(), new Material() };
		// The mask behaviour replaces every material on the renderer with its maskMaterial.
		BehaviourComponentFactory.Instance.AddMaskOutBehaviour(masked).maskMaterial = mask;
		plain.AddComponent<MeshRenderer>();
		Assert.IsType<TurnOffBehaviour>(BehaviourComponentFactory.Instance.AddTurnOffBehaviour(plain));
		// One 0.02 s step is enough for both behaviours to act.
		phone.Do("wait 0.02");
		Assert.All(masked.GetComponent<MeshRenderer>().sharedMaterials, m => Assert.Same(mask, m));
		Assert.Null(plain.GetComponent<MeshRenderer>());
		phone.Do("wait 1", "track found", "wait 0.02");
		// The scan panel closes as soon as the card is found.
		Assert.False(Shown("ScanPanel"));
	}

	[Fact]
	public void The_ball_casts_its_shadow_and_the_portrait_hint_shows_off_portrait()
	{
		using Phone phone = new Phone();
		phone.Start("Shooting");
		phone.Do("wait 0.5", "track found", "wait 1.5");
		Transform ball = Phone.Find("Football(Clone)").transform, shadow = Phone.Find("Shadow").transform;
		Assert.True(ball.position.y > 3);   // too high for a shadow
		// The shadow sits on the ground right below the ball, and its scale is zero while the ball
		// is above 3.
		Assert.Equal((ball.position.x, 0f, ball.position.z), (shadow.position.x, shadow.position.y, shadow.position.z));
		Assert.Equal(Vector3.zero, shadow.localScale);
		ball.position = new Vector3(0, 1.5f, 1);
		phone.Do("wait 0.02");
		Assert.True(ball.position.y > 0.3f);
		// Below 3 the shadow's scale is 1 - y / 3: a ball at y 1.5 gives 0.5.
		Assert.Equal(1 - ball.position.y / 3, shadow.localScale.x, 3);
		Assert.False(Shown("Label_PortraitScreen"));
		// Rolling the camera by 90 degrees brings up the portrait hint.
		Phone.Find("ARCamera").transform.rotation = Quaternion.Euler(60, 0, 90);
		phone.Do("wait 0.02");
		Assert.True(Shown("Label_PortraitScreen"));
	}
}
