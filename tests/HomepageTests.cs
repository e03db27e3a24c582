// The home page, login and the game's services, the scene switches, the moving pictures, the debug
// buttons and the SDK's static calls, through the host's commands.
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;
using cn.sharesdk.unity3d;
using DataModels;
using Interface;
using UnityEngine;
using Xunit;

public class HomepageTests
{
	/// <summary>
	/// Looked up anew on each use, because loading Homepage again builds new objects and a
	/// Redirection held from before is no longer the one on screen.
	/// </summary>
	static Redirection Home => Phone.Find("Redirection").GetComponent<Redirection>();

	/// <summary>
	/// A tab's sprite name gains _pressed while that tab is selected and loses it when another tab
	/// is chosen.
	/// </summary>
	static string Sprite(string bar) => Phone.Find(bar).GetComponent<UISprite>().spriteName;

	// A new player signs in with the first platform (SinaWeibo).
	static string LogIn(Phone phone)
	{
		phone.Start("Homepage");
		// The second of waiting lets the SDK's answer arrive and the user's name and score reach
		// the page; the log of the three commands is returned.
		return phone.Do("click OnLoginClicked", "click Platform_First", "wait 1");
	}

	[Fact]
	public void Tabs_show_their_pages_the_bubble_times_out_and_back_asks_to_quit()
	{
		using var phone = new Phone();
		phone.Start("Homepage");
		Redirection r = Home;
		// The home tab starts out selected.
		Assert.Equal("bar_homepage_pressed", Sprite("Bar_Homepage"));

		// A panel tab hides the logo, shows its own panel, sets the title and moves the pressed
		// sprite from the home tab to itself.
		phone.Do("click Bar_Ranking");
		Assert.True(r.Panel_Ranking.activeSelf);
		Assert.False(r.Logo.activeSelf);
		Assert.Equal("排行榜", r.Label_Title.text);
		Assert.Equal("bar_ranking_pressed", Sprite("Bar_Ranking"));
		Assert.Equal("bar_homepage", Sprite("Bar_Homepage"));

		phone.Do("click Bar_LuckyDraw");
		Assert.True(r.Panel_LuckyDraw.activeSelf && r.Panel_LuckyDraw_Bars.activeSelf);
		Assert.False(r.Panel_Ranking.activeSelf);

		// The rules and coupon tabs open a web page instead of a panel, and the host logs the url
		// it opened.
		Assert.Contains("[web] open http://m.football.example/football/rules.html", phone.Do("click Bar_Rules"));
		Assert.True(r.Navigation_Bar.activeSelf);
		Assert.Equal("活动规则", r.Label_Title.text);
		Assert.False(r.Panel_LuckyDraw.activeSelf || r.LoginButton.activeSelf);
		Assert.Contains("[web] open http://m.football.example/football/coupon.html", phone.Do("click Bar_Coupon"));
		Assert.Equal("优惠券", r.Label_Title.text);

		// Going back home hides the web view and brings back the logo, the home view and the login
		// button.
		Assert.Contains("[web] hide", phone.Do("click Bar_Homepage"));
		Assert.True(r.Logo.activeSelf && r.HomePageView.activeSelf && r.LoginButton.activeSelf);
		Assert.False(r.Navigation_Bar.activeSelf);

		// the bubble stays ten seconds; its icon brings it back for ten more
		Assert.True(r.Bubble.activeSelf);
		phone.Do("wait 10");
		Assert.False(r.Bubble.activeSelf);
		Assert.True(r.Football.activeSelf);
		// Nine seconds after the icon is clicked the bubble is still up and its icon is hidden;
		// 1.1 more makes 10.1, past the ten seconds, and it closes.
		phone.Do("click OnClick_ShowBubble", "wait 9");
		Assert.True(r.Bubble.activeSelf);
		Assert.False(r.NoticeIcon.activeSelf);
		phone.Do("wait 1.1");
		Assert.False(r.Bubble.activeSelf);

		// The back key opens the quit dialog instead of quitting at once.
		phone.Do("key escape");
		Assert.True(r.AskQuitMsgbox.activeSelf);
		// Confirming prints [quit] and sets Host.Quitting.
		Assert.Contains("[quit]", phone.Do("click QuitGameMsgbox"));
		Assert.True(Host.Quitting);
	}

	[Fact]
	public void The_servers_switches_land_in_the_masks_at_start()
	{
		// Each server switch maps to one mask: Pass to enable_prize, FootballHamburgerMark to
		// disable_burger, SharCopywritingMark to disable_share_copywriting and LotteryMark to
		// disable_lucky_draw.
		using var phone = new Phone(new GameServer.Settings { Pass = 1, FootballHamburgerMark = 1, SharCopywritingMark = 1, LotteryMark = 1 });
		phone.Start("Homepage");
		// A tenth of a second lets the masks request come back before they are read.
		phone.Do("wait 0.1");
		MaskObject masks = CurrentUserObject.instance.maskObj;
		Assert.True(masks.enable_prize && masks.disable_burger && masks.disable_share_copywriting && masks.disable_lucky_draw);
	}

	[Fact]
	public void A_new_player_logs_in_and_a_stored_login_logs_in_again_after_two_seconds()
	{
		using var phone = new Phone();
		phone.Start("Homepage");
		Redirection r = Home;
		phone.Do("click OnLoginClicked");
		// The login button opens the platform list over a mask panel.
		Assert.True(r.PlatformPanel.activeSelf && r.Panel_MaskView.activeSelf);
		Assert.Equal("选择社交平台登录", r.Label_Title_Plateform_Select.text);
		// The first platform is SinaWeibo, and choosing it asks the SDK for that user.
		Assert.Contains("[sdk] showUser SinaWeibo", phone.Do("click Platform_First"));
		phone.Do("wait 1");
		Assert.Equal("SinaWeibo Player", r.Label_User_Name.text);
		Assert.Equal("0", r.Label_Total_Score.text);
		Assert.True(r.LoginSuccessPanel.activeSelf);
		Assert.False(r.LoginButton.activeSelf || r.PlatformPanel.activeSelf || r.Panel_MaskView.activeSelf);
		// The platform is stored as sina, the key that a later start reads to log in again by
		// itself.
		Assert.Equal("sina", PlayerPrefs.GetString("login_platform"));
		Assert.NotEmpty(TORMENEX_Football_Interface.current_token);

		// After 1.8 seconds the stored login is still waiting: the updating panel is up and the
		// home camera is off.
		phone.Do("load Homepage", "wait 1.8");
		r = Home;
		Assert.True(r.Panel_Updating.activeSelf);
		Assert.False(r.homepage_camera.enabled);
		// Another 0.3 seconds makes 2.1, past the two-second delay, so the SDK is asked for the
		// user again.
		Assert.Contains("[sdk] showUser SinaWeibo", phone.Do("wait 0.3"));
		phone.Do("wait 0.5");
		Assert.False(r.Panel_Updating.activeSelf);
		Assert.True(r.homepage_camera.enabled && r.LoginSuccessPanel.activeSelf);
		Assert.Equal("SinaWeibo Player", r.Label_User_Name.text);
	}

	[Fact]
	public void Logout_clears_the_player_tells_the_server_and_forgets_the_stored_login()
	{
		using var phone = new Phone();
		LogIn(phone);
		Redirection r = Home;
		// Clicking the player's head opens the logout panel.
		phone.Do("click OnUserHeadClicked");
		Assert.True(r.LogoutPanel.activeSelf);
		string log = phone.Do("click OnLogoutClicked", "wait 0.1");
		Assert.Contains("[sdk] removeAccount SinaWeibo", log);
		// The server's reply to the logout is logged as an empty object.
		Assert.Contains("data:->{}", log);
		Assert.Equal("0", r.Label_Total_Score.text);
		Assert.True(r.LoginButton.activeSelf);
		Assert.False(r.LoginSuccessPanel.activeSelf || r.LogoutPanel.activeSelf);
		// All three stored login keys are removed, so the next start shows the login button again.
		Assert.False(PlayerPrefs.HasKey("login_status") || PlayerPrefs.HasKey("selected_platform") || PlayerPrefs.HasKey("login_platform"));
		Assert.Null(CurrentUserObject.instance.userInfoObj);
	}

	[Fact]
	public void Friends_are_synced_and_the_days_sign_in_adds_ten_points_a_friend()
	{
		using var phone = new Phone();
		string log = LogIn(phone);
		// Friends are fetched from the SDK in pages of 30, page 0 first, and then sent to the
		// server.
		Assert.Contains("[sdk] getFriends SinaWeibo page 0 size 30", log);
		Assert.Contains("[sdk] getFriends SinaWeibo page 1 size 30", log);
		Assert.Contains("DoSynFriends", log);

		phone.Do("load Homepage", "wait 3");
		Redirection r = Home;
		Assert.True(r.Panel_SignIn.activeSelf);
		// 45 friends at ten points each give the 450 points offered.
		Assert.Contains("45个好友", r.Label_Hint_Presented_Score.text);
		Assert.Equal("450", r.Label_PickUp_Score.text);
		phone.Do("click OnSignInClicked", "wait 0.5");
		Assert.True(r.Panel_SignIn_Success.activeSelf);
		Assert.Equal("450", r.Label_Presented_Score.text);
		Assert.Equal("450", r.Label_Total_Score.text);
		phone.Do("click OnOKClicked");
		Assert.False(r.Panel_SignIn_Success.activeSelf || r.Panel_MaskView.activeSelf);
	}

	[Fact]
	public void The_token_is_renewed_every_half_hour_and_when_the_hour_changed_in_the_background()
	{
		using var phone = new Phone();
		LogIn(phone);
		// Gives the player 30 points, so the later login can be checked to be the same player.
		Phone.Find("NetworkMedium").GetComponent<NetworkMedium>().DoAddPoints(2, 30);
		string first = TORMENEX_Football_Interface.current_token;
		// 1790 seconds is just under half an hour (1800), so the token must not have changed yet.
		phone.Do("wait 1790");
		Assert.Equal(first, TORMENEX_Football_Interface.current_token);
		// Eleven more seconds makes 1801, past the half hour, and the login runs again.
		Assert.Contains("DoLogin", phone.Do("wait 11"));
		string second = TORMENEX_Football_Interface.current_token;
		Assert.NotEqual(first, second);
		Assert.Contains(second, TORMENEX_Football_Interface.URL_Login_Out());
		// the same player logged in again
		Assert.Equal(30, CurrentUserObject.instance.userInfoObj.total_points);

		// the phone was put away in another hour than now
		phone.Do("pause");
		HeartBeat beat = Phone.Find("HeartBeat").GetComponent<HeartBeat>();
		// The hour stored when the app was paused is private, so it is set by reflection to the
		// next hour, wrapping 23 to 0, so that on resume the hour differs.
		FieldInfo hour = typeof(HeartBeat).GetField("inactive_hour", BindingFlags.Instance | BindingFlags.NonPublic);
		hour.SetValue(beat, (System.DateTime.Now.Hour + 1) % 24);
		Assert.Contains("update token", phone.Do("resume", "wait 0.1"));
		Assert.NotEqual(second, TORMENEX_Football_Interface.current_token);
	}

	[Fact]
	public void The_login_timer_stops_once_the_sdk_answers()
	{
		using var phone = new Phone();
		LogIn(phone);
		// Ten seconds after the SDK answered, the user object is still there, so the login timer
		// has stopped acting.
		phone.Do("wait 10");
		Assert.NotNull(CurrentUserObject.instance.userObj);
	}

	[Fact]
	public void A_non_zero_error_code_reaches_DidFailWithError_with_that_code()
	{
		using var phone = new Phone();
		LogIn(phone);
		// With a token the server does not know, the logout request comes back with error code
		// 1001.
		TORMENEX_Football_Interface.current_token = "stale";
		string log = phone.Do("click OnUserHeadClicked", "click OnLogoutClicked", "wait 0.1");
		// once from the request helper, once from NetworkMedium.DidFailWithError
		Assert.Equal(2, Regex.Matches(log, "error code: 1001").Count);
	}

	[Fact]
	public void A_share_that_does_not_succeed_leaves_the_home_page_as_it_was()
	{
		using var phone = new Phone();
		LogIn(phone);
		Redirection r = Home;
		// The second notified object carries the LuckyDraw component whose share-success panel is
		// checked below.
		LuckyDraw draw = r.NotifyObjects[1].GetComponent<LuckyDraw>();
		// The message names the Redirection object, its method and a string argument, and opens
		// the share platforms.
		phone.Do("click Bar_LuckyDraw", "send Redirection ShowSharePanel 足球");
		Assert.True(r.PlatformPanel.activeSelf);
		// Makes the SDK's next share not succeed.
		AndroidUtils.HostCancelShare = true;
		// In the share list the first platform is WeChat, not SinaWeibo as in the login list.
		Assert.Contains("[sdk] share WeChat: ", phone.Do("click Platform_First"));
		string log = phone.Do("wait 0.1");
		Assert.DoesNotContain("分享成功", log);
		// Mask and platform list close, and the lucky draw panel stays as it was.
		Assert.False(r.Panel_MaskView.activeSelf || r.PlatformPanel.activeSelf);
		Assert.False(draw.Panel_ShareSuccess.activeSelf);
		Assert.True(r.Panel_LuckyDraw.activeSelf);
	}

	[Fact]
	public void Buttons_open_their_scenes_and_the_play_button_fills_in_two_seconds()
	{
		using var phone = new Phone();
		phone.Start("Homepage");
		// This button opens Shooting directly, without the sequencer.
		Assert.Contains("[scene] Shooting", phone.Do("click ChangeScene"));

		phone.Do("load Homepage", "click HomeButtonClick", "wait 1");
		// One second into the two-second fill the button is about half full.
		Assert.InRange(Phone.Find("FillLoop").GetComponent<UISprite>().fillAmount, 0.45f, 0.55f);
		string log = phone.Do("wait 1.1");
		// At 2.1 seconds the fill is complete and the sequencer scene opens, with Shooting as its
		// target.
		Assert.Contains("[scene] Loading_Sequencer", log);
		Assert.Equal("Shooting", LoadingSequencerObject.instance.seneName);
	}

	[Fact]
	public void The_home_pages_pictures_move()
	{
		using var phone = new Phone();
		phone.Start("Homepage");
		Redirection r = Home;
		GameObject tears = Phone.Find("Tears");
		// The play button sits at a fixed height of 80.
		Assert.Equal(80f, Phone.Find("HomeButtonClick").transform.localPosition.y);

		// the logo waits four seconds, loops, and resumes where it was recorded
		AnimationState logo = r.Logo.GetComponent<Animation>()["logo"];
		// At 3.9 seconds the four-second wait is not over, so the logo is still.
		phone.Do("wait 3.9");
		Assert.False(r.Logo.GetComponent<Animation>().isPlaying);
		// The logo starts at four seconds and plays at speed 0.1, so 5.1 seconds of play puts its
		// time near 0.51 when the frame is recorded.
		phone.Do("wait 5.2", "send Logo Record_Last_Frame");
		float at = logo.time;
		Assert.InRange(at, 0.4f, 0.6f);
		// Leaving the home page stops the logo by setting its speed to 0.
		phone.Do("click Bar_Rules", "wait 2");
		Assert.Equal(0f, logo.speed);
		phone.Do("click Bar_Homepage");
		// Coming back restores speed 0.1 and the recorded time.
		Assert.Equal(0.1f, logo.speed);
		Assert.InRange(logo.time, at - 0.01f, at + 0.01f);

		// the texture scrolls, and hides while the mask panel is open
		Assert.True(tears.renderer.material.GetTextureOffset("_MainTex").y > 4f);
		// The login button opens the mask panel, and the scrolling picture hides while it is open.
		phone.Do("click OnLoginClicked");
		Assert.False(tears.activeSelf);
		phone.Do("click Panel_MaskView");
		Assert.True(tears.activeSelf);

		// the spinner turns while a stored login updates
		PlayerPrefs.SetInt("login_status", 1);
		phone.Do("load Homepage", "wait 0.5");
		// The spinner turns steadily while the stored login runs, so after half a second its angle
		// falls in a narrow band.
		Assert.InRange(Phone.Find("Loading_Flower").transform.localEulerAngles.z, 195f, 215f);
	}

	[Fact]
	public void The_debug_buttons_ask_the_sdk_and_show_their_object()
	{
		using var phone = new Phone();
		phone.Start("Homepage");
		// The debug button asks the SDK for the user, and the message fed in afterwards reaches
		// the debug object's share handler with the text success.
		string log = phone.Do("click Get", "wait 0.1", "send Test OnShareComplete success");
		Assert.Contains("[sdk] showUser SinaWeibo", log);
		Assert.Contains("share error: success", log);
		Assert.Contains("user info: SinaWeibo Player image url : http://avatar.example/sinaweibo/sinaweibo-player.jpg", log);
		// The debug buttons only log; they never set the current user.
		Assert.Null(CurrentUserObject.instance.userObj);
		// Sending the message shows the object named tttttt.
		phone.Do("send testshow calltestshow");
		Assert.True(Phone.Find("tttttt").activeSelf);
	}

	[Fact]
	public void The_sdks_static_calls_reach_the_sdk()
	{
		using var phone = new Phone();
		phone.Start("Homepage");
		ResponseState authorized = ResponseState.Fail, shared = ResponseState.Fail;
		Hashtable friends = null;
		// Every static SDK call below logs one [sdk] line, and the answers reach their callbacks
		// during the wait.
		ShareSDK.setCallbackObjectName("ShareTool");
		ShareSDK.open("key");
		ShareSDK.setPlatformConfig(PlatformType.QQ, new Hashtable());
		ShareSDK.authorize(PlatformType.QQ, (state, data) => authorized = state);
		Assert.True(ShareSDK.hasAuthorized(PlatformType.QQ) && ShareSDK.isValid(PlatformType.QQ));
		ShareSDK.getFriends(PlatformType.QQ, 1, 30, (state, data) => friends = data);
		ShareSDK.shareContent(PlatformType.WeChat, new Hashtable { { "content", "hi" } }, (state, data) => shared = state);
		// A one-key share logs a share line for each platform in the array.
		ShareSDK.oneKeyShareContent(new[] { PlatformType.QQ, PlatformType.SinaWeibo }, new Hashtable { { "content", "both" } }, null);
		ShareSDK.showShareView(PlatformType.QQ, new Hashtable { { "content", "view" } }, null);
		// Cancelling an authorization logs removeAccount for that platform.
		ShareSDK.cancelAuthorie(PlatformType.QQ);
		ShareSDK.close();
		string log = phone.Do("wait 0.1");
		foreach (string line in new[] { "setGameObject ShareTool", "initSDK key", "setPlatformConfig QQ", "authorize QQ", "isValid QQ",
			"getFriends QQ page 1 size 30", "share WeChat: hi", "share QQ: both", "share SinaWeibo: both", "share QQ: view", "removeAccount QQ", "stopSDK" })
			Assert.Contains("[sdk] " + line, log);
		Assert.Equal(ResponseState.Success, authorized);
		Assert.Equal(ResponseState.Success, shared);
		// Page 1 of size 30 holds 15 users.
		Assert.Equal(15, ((ArrayList)friends["users"]).Count);
	}
}
