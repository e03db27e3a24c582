// The ranking, the prize pickup and the lucky draw (with its music) on the home page, and the checks
// of their forms, message boxes and paging.
using System.Linq;
using System.Text.Json;
using DataModels;
using UnityEngine;
using Xunit;

public class RankingDrawTests
{
	/// <summary>
	/// The name the logged-in player is listed under; the rankings expect it after every player
	/// that SignUp made, since it has fewer points than all of them.
	/// </summary>
	const string Player = "SinaWeibo Player";

	// A player who logged in on an earlier launch (Sina Weibo): the home page logs in again 2 s after it opens.
	static Phone LoggedIn(GameServer.Settings settings = null, params string[] earlier)
	{
		// SignUp runs before the login flags are set, and it clears userInfoObj at its end, so the
		// signed-up players cannot pass for the logged-in one.
		Phone phone = new Phone(settings);
		phone.Start("Homepage");
		SignUp(phone, earlier);
		PlayerPrefs.SetInt("login_status", 1);
		PlayerPrefs.SetInt("selected_platform", 0);
		// The second load of the home page reads the two flags just set, so that its delayed login
		// runs; "wait 3" covers the 2 s delay and the reply.
		phone.Do("load Homepage", "wait 3");
		return phone;
	}

	// Earlier players, each logged in and given 1000, 995, 990, ... points through the game's NetworkMedium:
	// "Friend N" is the player's Sina Weibo friend N as the SDK lists them, "Other N" a RenRen user.
	static void SignUp(Phone phone, params string[] names)
	{
		// A NetworkMedium on its own GameObject named SignUp, apart from the home page's one that
		// Earn finds by name.
		NetworkMedium medium = new GameObject("SignUp").AddComponent<NetworkMedium>();
		for (int i = 0; i < names.Length; i++)
		{
			bool friend = names[i].StartsWith("Friend");
			// The id keeps the part after the first space, so "Friend 3" gives
			// "sinaweibo-friend-3" and "Other 2" gives "renren-other-2"; a name with no space
			// throws at index 1.
			string id = (friend ? "sinaweibo-friend-" : "renren-other-") + names[i].Split(' ')[1];
			// request_item is set before each call, because one medium carries the login and then
			// the points for every player.
			medium.request_item = RequestItem.DoLogin;
			medium.DoLogin(friend ? 1 : 3, id, names[i], "http://avatar.example/" + id + ".jpg");
			// Each 0.1 s wait lets the reply arrive before the medium is used again.
			phone.Do("wait 0.1");
			medium.request_item = RequestItem.DoAddPoints;
			// Points fall by 5 with each name: i = 0 gives 1000 and i = 7 gives 965, so the
			// rankings keep the order the names were given in.
			medium.DoAddPoints(2, 1000 - 5 * i);
			phone.Do("wait 0.1");
		}
		// Without this, the last player signed up would stay the current user.
		CurrentUserObject.instance.userInfoObj = null;
	}

	// Points the logged-in player earns before a draw, through the home page's NetworkMedium.
	static void Earn(Phone phone, int points)
	{
		// Unlike SignUp, Earn goes through the home page's own medium, so the points land on the
		// player who is logged in.
		NetworkMedium medium = Phone.Find("NetworkMedium").GetComponent<NetworkMedium>();
		medium.request_item = RequestItem.DoPontsRecovery;
		medium.DoAddPoints(2, points);
		// The 0.5 s wait lets the new total come back before the next step reads it.
		phone.Do("wait 0.5");
	}

	// The rows of the ranking list as "position name".
	static string[] Rows()
	{
		Transform list = Phone.Find("Panel_ScrollView").transform;
		// Rows follow the child order of Panel_ScrollView and not the rows' drawn positions, each
		// read as "Label_Ranking Label_Fellow_Name".
		return Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i))
			.Select(row => Text(row, "Label_Ranking") + " " + Text(row, "Label_Fellow_Name")).ToArray();
	}

	static string Text(Transform row, string label)
	{
		// If a row has no label of that name, the lookup fails with an exception rather than
		// returning an empty string.
		return row.FindChild(label).GetComponent<UILabel>().text;
	}

	static bool Shown(string name)
	{
		// FindObjectsOfType sees only active objects, so a hidden panel counts as not shown.
		return Object.FindObjectsOfType<Transform>().Any(t => t.name == name);
	}

	static string Label(string path)
	{
		return Phone.Find(path).GetComponent<UILabel>().text;
	}

	static float WheelZ()
	{
		// The angle is folded into [0, 360): -120 gives (-120 + 360) % 360 = 240, and 2040 gives
		// 240.
		return (Phone.Find("Luckywheel").transform.localEulerAngles.z % 360 + 360) % 360;
	}

	[Fact]
	public void Ranking_asks_for_login_then_lists_both_rankings_page_by_page()
	{
		using Phone phone = new Phone();
		phone.Start("Homepage");
		SignUp(phone, "Friend 1", "Other 1", "Friend 2", "Other 2", "Friend 3", "Other 3", "Friend 4", "Other 4", "Friend 5", "Friend 6");
		// Without a login, the ranking shows only the login warning and builds no rows.
		phone.Do("wait 1", "click Bar_Ranking", "wait 1");
		Assert.True(Shown("WarningLoginPanel"));
		Assert.Empty(Rows());

		// Logging in from the warning loads the first page, which holds six rows.
		phone.Do("click WarningLoginPanel/OnLoginClicked", "click Platform_First", "wait 2");
		Assert.Equal(new[] { "1 Friend 1", "2 Other 1", "3 Friend 2", "4 Other 2", "5 Friend 3", "6 Other 3" }, Rows());
		// Dragging the sixth row up asks for the next page, which is added after the first six;
		// with ten others, the player comes 11th.
		phone.Do("drag item_ranking_6 -200", "wait 1");
		Assert.Equal(new[] { "7 Friend 4", "8 Other 4", "9 Friend 5", "10 Friend 6", "11 " + Player }, Rows().Skip(6));

		// The friend tab lists only the "Friend N" players, so the player comes 7th there.
		phone.Do("click Button_Friend", "wait 1");
		Assert.True(Shown("Selected_Friend") && !Shown("Selected_Global"));
		Assert.Equal(new[] { "1 Friend 1", "2 Friend 2", "3 Friend 3", "4 Friend 4", "5 Friend 5", "6 Friend 6" }, Rows());
		phone.Do("drag item_ranking_2 -200", "wait 1");
		Assert.Equal("7 " + Player, Rows().Last());
	}

	[Fact]
	public void Second_page_rows_are_named_and_placed_from_position_7_on()
	{
		using Phone phone = LoggedIn(null, "Friend 1", "Other 1", "Friend 2", "Other 2", "Friend 3", "Other 3", "Friend 4", "Other 4");
		phone.Do("click Bar_Ranking", "wait 1");
		phone.Network(false);
		// The first drag's request fails; the assertions below check that only the second drag's
		// page was added, once.
		phone.Do("drag item_ranking_3 -200", "wait 1");   // the page's request fails; a later drag asks again
		phone.Network(true);
		phone.Do("drag item_ranking_3 -200", "wait 1");
		Transform list = Phone.Find("Panel_ScrollView").transform;
		// Eight earlier players plus the player make nine rows, named item_ranking_1 to
		// item_ranking_9.
		Assert.Equal(9, list.childCount);
		for (int i = 0; i < 9; i++)
		{
			Transform row = list.GetChild(i);
			Assert.Equal("item_ranking_" + (i + 1), row.name);
			// The rows stand 120 apart, from y 230 down: the ninth row is at 230 - 120 * 8 = -610,
			// and all of them at z -1.
			Assert.Equal(new Vector3(0, 230 - 120 * i, -1), row.localPosition);
			Assert.Equal((i + 1).ToString(), Text(row, "Label_Ranking"));
		}
		Assert.Equal("Other 4", Text(list.GetChild(7), "Label_Fellow_Name"));
		// Child 7 is the eighth name signed up, so it has 1000 - 5 * 7 = 965 points.
		Assert.Equal("965", Text(list.GetChild(7), "Label_Total_Score"));
		// The player's own row gets its avatar texture loaded.
		Assert.NotNull(list.GetChild(8).GetComponentInChildren<UITexture>().mainTexture);
	}

	[Fact]
	public void An_unclaimed_prize_at_auto_login_is_picked_up_by_email()
	{
		using Phone phone = LoggedIn(new GameServer.Settings { Seed = 1 });
		// 100 points are enough for a spin; the test with 99 below shows the box that refuses it.
		Earn(phone, 100);
		phone.Do("click Bar_LuckyDraw", "wait 1", "click OnReadyGoClicked", "wait 4");
		Assert.Contains("球衣", Label("Label_Hint_Lucky_Text"));   // won; the form is left unanswered

		// Loading the home page again runs the login again, and that login finds the prize that is
		// still unclaimed.
		phone.Do("load Homepage", "wait 3");
		Assert.Equal("您有奖品球衣尚未领取，\r\n点击确定领取。", Label("Label_Hint_Available_Prize"));
		phone.Do("click OnPickupPrizeClicked");
		Assert.Equal(UIInput.KeyboardType.EmailAddress, Phone.Find("Input_Contac_Info").GetComponent<UIInput>().keyboardType);
		Assert.Equal("请输入您的电子邮箱地址", Label("Input_Contac_Info/Label"));
		phone.Network(false);
		// With the network off the submit fails, and the address stays in the field.
		phone.Do("input Input_Contac_Info fan@mail.example", "click OnSubmitClicked", "wait 1");
		Assert.Equal("fan@mail.example", Label("Input_Contac_Info/Label"));   // the form stays, to send again
		phone.Network(true);
		string log = phone.Do("click OnSubmitClicked", "wait 1");
		// "data:->" in the log marks a request that was sent; other tests assert that it is
		// absent.
		Assert.Contains("data:->", log);
		Assert.False(Shown("Panel_Lucky_Contact"));
		Assert.StartsWith("主办方将在10个工作日内", Label("Label_Submit_Success"));

		phone.Do("click OnSubmitSuccessCallBackInfoClicked", "load Homepage", "wait 3");
		// After a successful pickup, the next login reports no prize waiting.
		Assert.False(CurrentUserObject.instance.userInfoObj.enabled_prize);
	}

	[Fact]
	public void Pickup_form_refuses_a_wrong_mobile_without_a_request_and_give_up_discards_the_prize()
	{
		using Phone phone = LoggedIn(new GameServer.Settings { Seed = 0 });
		Earn(phone, 100);
		phone.Do("click Bar_LuckyDraw", "wait 1", "click OnReadyGoClicked", "wait 4", "load Homepage", "wait 3", "click OnPickupPrizeClicked");
		Assert.Equal(UIInput.KeyboardType.NumberPad, Phone.Find("Input_Contac_Info").GetComponent<UIInput>().keyboardType);
		// Ten digits are refused on the phone itself: no request is logged.
		string log = phone.Do("input Input_Contac_Info 1380013800", "click OnSubmitClicked", "wait 1");
		Assert.DoesNotContain("data:->", log);
		Assert.Equal("您的输入有误，请重新输入！", Label("Input_Contac_Info/Label"));

		// Giving up also clears the prize at the next login.
		phone.Do("click OnGiveupClicked", "wait 1", "load Homepage", "wait 3");
		Assert.False(CurrentUserObject.instance.userInfoObj.enabled_prize);
	}

	[Fact]
	public void Lucky_draw_shows_the_week_spins_to_the_server_result_and_plays_its_music()
	{
		using Phone phone = new Phone(new GameServer.Settings { Seed = 6 });   // no win, then prize 4
		// Both flags are set before Start, so the launch reads them; the two waits cover the
		// launch and the login.
		PlayerPrefs.SetInt("load_once", 1);
		PlayerPrefs.SetInt("login_status", 1);
		phone.Start();
		phone.Do("wait 7", "wait 3");
		Earn(phone, 200);
		// Opening the draw page changes the music to the draw's own track.
		string log = phone.Do("click Bar_LuckyDraw", "wait 1");
		Assert.Contains("[audio] LuckyDraw_Background", log);
		Assert.Matches(@"^第\d+周：\r\n星期.$", Label("Label_Week_Date"));
		Assert.Contains("[web] open http://m.promo.example/football/draw-rules.html", phone.Do("click OnLuckyDrawRulesClicked"));
		Assert.Contains("[web] open http://m.promo.example/football/winning.html", phone.Do("click OnLuckyContactListClicked"));
		Assert.True(Shown("Panel_MaskView"));
		// The web view's Close message takes the mask view away again.
		phone.Do("send UniWebTool Close");
		Assert.False(Shown("Panel_MaskView"));

		log = phone.Do("click OnReadyGoClicked", "wait 4");
		Assert.Contains("[audio] GAME_Not_Win", log);
		// A spin with no win stops the wheel at 180 degrees.
		Assert.Equal(180f, WheelZ(), 1);
		// The no-win message is one of the draw_not_win values in StreamingAssets/message.json, so
		// any of them is accepted.
		string[] hints = JsonDocument.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "StreamingAssets", "message.json")))
			.RootElement.GetProperty("draw_not_win").EnumerateArray().Select(e => e.GetProperty("value").GetString()).ToArray();
		Assert.Contains(Label("Label_Unlucky_Message"), hints);
		// The shown total is 100 after the spin, down from the 200 earned.
		Assert.Equal("100", Label("LoginSuccessPanel/Label_Total_Score"));

		// The 3 s wait lets the unlucky box close before the second spin.
		log = phone.Do("wait 3", "click OnReadyGoClicked", "wait 4");
		Assert.Contains("[audio] GAME_Win", log);
		Assert.Equal(240f, WheelZ(), 1);   // 1620 + 180 + 60 * 4
		Assert.Contains("球队围巾", Label("Panel_LuckyDraw/Panel_Lucky_Contact/Label_Hint_Lucky_Text"));
		// Going back to the home page plays its background music again.
		Assert.Contains("[audio] background", phone.Do("click Bar_Homepage"));
	}

	[Fact]
	public void Lucky_draw_form_refuses_a_wrong_email_without_a_request_and_keeps_one_that_could_not_be_sent()
	{
		using Phone phone = LoggedIn(new GameServer.Settings { Seed = 1 });
		Earn(phone, 100);
		phone.Do("click Bar_LuckyDraw", "wait 1", "click OnReadyGoClicked", "wait 4");
		// An address without "@" is refused on the phone itself: no request, and the form stays
		// open with the error text.
		string log = phone.Do("input Input_Contac_Info fan.mail.example", "click OnSubmitClicked", "wait 1");
		Assert.DoesNotContain("data:->", log);
		Assert.True(Shown("Panel_Lucky_Contact"));
		Assert.Equal("您的输入有误，请重新输入！", Label("Input_Contac_Info/Label"));

		phone.Network(false);
		// A failed send keeps the address, so pressing submit again sends it once the network is
		// back.
		phone.Do("input Input_Contac_Info fan@mail.example", "click OnSubmitClicked", "wait 1");
		Assert.Equal("fan@mail.example", Label("Input_Contac_Info/Label"));
		phone.Network(true);
		phone.Do("click OnSubmitClicked", "wait 1");
		Assert.False(Shown("Panel_Lucky_Contact"));
		Assert.StartsWith("主办方将在10个工作日内", Label("Panel_LuckyDraw/Panel_Submit_Success/Label_Submit_Success"));
	}

	[Fact]
	public void Too_few_points_show_the_message_box_without_a_request()
	{
		using Phone phone = LoggedIn();
		// 99 points is one short of the 100 that the other tests spin with.
		Earn(phone, 99);
		phone.Do("click Bar_LuckyDraw", "wait 1");
		Assert.DoesNotContain("data:->", phone.Do("click OnReadyGoClicked", "wait 1"));
		Assert.Equal("亲，积分不够了，\r\n继续努力获取积分吧~", Label("UnLuckyMessageBox/Label_Unlucky_Message"));
		// The message box closes by itself within 2 s.
		phone.Do("wait 2");
		Assert.False(Shown("UnLuckyMessageBox"));
	}

	[Fact]
	public void The_closed_draw_switch_refuses_the_spin_without_a_request()
	{
		using Phone phone = LoggedIn(new GameServer.Settings { LotteryMark = 1 });
		Earn(phone, 100);
		phone.Do("click Bar_LuckyDraw", "wait 1");
		Assert.DoesNotContain("data:->", phone.Do("click OnReadyGoClicked", "wait 1"));
		Assert.True(Shown("Panel_LuckyDrawClosed"));
		phone.Do("wait 2");
		Assert.False(Shown("Panel_LuckyDrawClosed"));
		// A refused spin leaves the points as they were.
		Assert.Equal(100, CurrentUserObject.instance.userInfoObj.total_points);
	}
}
