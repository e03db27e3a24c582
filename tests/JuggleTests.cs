// The juggling game (JuggleController) on the Junggle scene, played through the host's
// commands: the camera picture's changes kick the ball while it is low.
using System;
using DataModels;
using UnityEngine;
using Xunit;

public class JuggleTests
{
	static float BallY => Phone.Find("FootBall").transform.position.y;

	static string Text(string name) => Phone.Find(name).GetComponent<UILabel>().text;

	static bool Shown(string name)
	{
		// Find may throw for a name that is absent, so an exception counts as not shown, just as
		// null does.
		try
		{
			return null != Phone.Find(name);
		}
		catch (Exception)
		{
			return false;
		}
	}

	// Waits, a tenth of a second at a time, as a player watching the ball would; returns the log.
	static string Until(Phone phone, Func<bool> done)
	{
		string log = string.Empty;
		// Gives up after 200 steps, 20 seconds of play, and the assertion that follows then fails.
		for (int i = 0; i < 200 && !done(); i++)
			log += phone.Do("wait 0.1");
		Assert.True(done());
		return log;
	}

	// The ball goes up, comes back down into reach, and the foot passes through the camera picture.
	static string KickWhenLow(Phone phone)
	{
		// Waiting first for the rise and then for the fall makes the kick land on the way down, in
		// reach of the foot.
		Until(phone, () => BallY > 2);
		Until(phone, () => BallY < 0.3f);
		return phone.Do("kick");
	}

	// The Junggle scene with the camera running long enough for the start button.
	static Phone Open()
	{
		var phone = new Phone();
		phone.Start("Junggle");
		// The start button shows after about three seconds of camera; at 2.5 seconds it is still
		// hidden.
		phone.Do("wait 3.1");
		return phone;
	}

	/// <summary>
	/// Zero kicks ends in the fail box, 2 in the good box and 49 in the perfect box; with the
	/// start's kick 49 shows 50.
	/// </summary>
	[Theory]
	[InlineData(0, "FailBox", "OnOKClicked")]
	[InlineData(2, "Layout_Score_Good", "Button_Left")]
	[InlineData(49, "Layout_Score_Perfect", "Button_Left")]
	public void A_round_ends_in_the_box_for_its_kicks(int kicks, string box, string dismiss)
	{
		using var phone = new Phone();
		phone.Start("Junggle");
		phone.Do("wait 2.5");
		Assert.False(Shown("JuggleStart"));
		WebCamTexture camera = (WebCamTexture)Phone.Find("BG").GetComponent<MeshRenderer>().material.mainTexture;
		Assert.True(camera.isPlaying);
		// The extra 0.6 seconds brings the camera past the point where the start button shows.
		phone.Do("wait 0.6");

		Assert.Contains("[audio] Juggle_GameStart", phone.Do("click JuggleStart"));
		for (int i = 0; i < kicks; i++)
			Assert.Contains("[audio] Juggle_KickSuccess", KickWhenLow(phone));
		Assert.Contains("[audio] Game_End", Until(phone, () => BallY <= -1));
		Assert.True(Shown(box));
		if (kicks > 0)
		{
			// the start's own kick counts too
			Assert.Equal((kicks + 1).ToString(), Text("Label_Lucky_Score"));
			// 49 kicks or more shows Perfect!, fewer shows the encouragement text.
			Assert.Equal(kicks >= 49 ? "Perfect!" : "每个球神都是从颠球练起的！", Text("Label_Message_Title"));
		}
		else
			Assert.True(Shown("Icon_Fail") ^ Shown("Icon_Burger"));

		// Closing the result box brings up the restart button.
		phone.Do("click " + dismiss, "wait 0.4");
		Assert.True(Shown("JuggleRestart"));
	}

	[Fact]
	public void A_logged_in_players_kicks_reach_the_server_as_points()
	{
		// A player can log in from the juggling scene itself.
		using var phone = Open();
		string log = phone.Do("click OnLoginClicked", "click Platform_First", "wait 0.1");
		Assert.Contains("[sdk] showUser SinaWeibo", log);
		Assert.Equal("SinaWeibo Player", Text("Label_User_Name"));
		Assert.False(Shown("OnLoginClicked"));

		phone.Do("click JuggleStart");
		for (int i = 0; i < 3; i++)
			KickWhenLow(phone);
		Until(phone, () => Shown("Layout_Score_Good"));
		Assert.Equal("确定", Text("ButtonLabel_GoodJob_Left"));
		log = phone.Do("click Button_Left", "wait 1.1");
		// Three kicks and the start's kick make the 4 points added on the server.
		Assert.Contains("add points call back, total score: 4", log);
		Assert.Equal(4, CurrentUserObject.instance.userInfoObj.total_points);
		Assert.Equal("4", Text("Label_Total_Score"));
		Assert.True(Shown("RankingList"));
		Transform row = Phone.Find("Panel_ScrollView").transform.GetChild(0);
		Assert.Equal("SinaWeibo Player", row.FindChild("Label_Fellow_Name").GetComponent<UILabel>().text);
		Assert.Equal("4", row.FindChild("Label_Total_Score").GetComponent<UILabel>().text);

		// the next round goes on from the server's total
		phone.Do("click OnGoOnJuggleKickClicked", "wait 0.4", "click JuggleRestart");
		Assert.Equal("5", Text("Label_Total_Score"));
	}

	[Fact]
	public void A_kick_while_the_ball_is_high_counts_nothing()
	{
		using var phone = Open();
		phone.Do("click JuggleStart");
		// Above 2.9 the ball has peaked; once back under 2 it is falling but still out of reach.
		Until(phone, () => BallY > 2.9f);
		Until(phone, () => BallY < 2);
		string log = phone.Do("kick");
		Assert.DoesNotContain("Juggle_KickSuccess", log);
		// Only the start's own kick has been counted.
		Assert.Equal("1", Text("Label_Total_Score"));
		Until(phone, () => BallY < 0.3f);
		Assert.Contains("[audio] Juggle_KickSuccess", phone.Do("kick"));
		Assert.Equal("2", Text("Label_Total_Score"));
	}

	[Fact]
	public void The_score_label_shows_the_kicks_counted_and_a_guests_restart_starts_it_over()
	{
		using var phone = Open();
		// Before the start the label shows 0.
		Assert.Equal("0", Text("Label_Total_Score"));
		phone.Do("click JuggleStart");
		for (int i = 2; i <= 4; i++)
		{
			KickWhenLow(phone);
			Assert.Equal(i.ToString(), Text("Label_Total_Score"));
		}
		Until(phone, () => Shown("Layout_Score_Good"));
		phone.Do("click Button_Left", "wait 0.4");
		// For a player who is not logged in, dismissing the result resets the label to 0.
		Assert.Equal("0", Text("Label_Total_Score"));
		phone.Do("click JuggleRestart");
		// The restart's own kick counts 1 again.
		Assert.Equal("1", Text("Label_Total_Score"));
	}

	[Fact]
	public void Back_returns_to_shooting_with_its_scan_page_skipped()
	{
		using var phone = Open();
		WebCamTexture camera = (WebCamTexture)Phone.Find("BG").GetComponent<MeshRenderer>().material.mainTexture;
		// Back stops the camera, marks the return in FromDianQiuGame and sends the sequencer to
		// Shooting.
		Assert.Contains("[scene] Loading_Sequencer", phone.Do("click Back"));
		Assert.False(camera.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("FromDianQiuGame"));
		Assert.Equal("Shooting", LoadingSequencerObject.instance.seneName);
		Assert.Contains("[scene] Shooting", phone.Do("wait 0.1"));
		ChangeGameInitialize change = UnityEngine.Object.FindObjectsOfType<ChangeGameInitialize>()[0];
		// Shooting reads the mark and opens on its select page, skipping the scan page.
		Assert.False(change.GO_ScanPage.activeSelf);
		Assert.True(change.GO_SelectPage.activeSelf);

		phone.Do("load Junggle");
		// Back also works straight after the scene loads.
		Assert.Contains("[scene] Loading_Sequencer", phone.Do("click Back"));   // at once, before the camera runs
	}
}
