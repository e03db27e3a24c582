// The helper calls of ToolObject, FormatObject and the request class.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using FormatModelObject;
using Interface;
using NetWork;
using UnityEngine;
using Xunit;

public class HelperTests
{
	/// <summary>
	/// Sequential layout keeps the fields in declared order, so Marshal.SizeOf gives 12 bytes: 4
	/// for the int, 4 for the float, 1 for the byte, then padding to the 4-byte alignment.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	struct Sample
	{
		public int id;
		public float score;
		public byte flag;
	}

	[Fact]
	public void Checks_take_good_entries_and_refuse_wrong_ones()
	{
		// Hyphens, dots, underscores and a plus sign in the part before the at sign, and a hyphen
		// in the domain, all pass.
		Assert.True(ToolObject.Check_Email("abc-8._+def@19d-8.example"));
		Assert.False(ToolObject.Check_Email("no at sign here"));
		// Eleven digits pass; the ten-digit number below fails.
		Assert.True(ToolObject.Check_Mobile("13500000000"));
		Assert.False(ToolObject.Check_Mobile("1350000000"));
		// An area code, a hyphen and eight digits pass; five bare digits do not.
		Assert.True(ToolObject.Check_Tel("010-12345678"));
		Assert.False(ToolObject.Check_Tel("12345"));
		// A null address gives false instead of throwing.
		Assert.False(ToolObject.Check_Email(null));
	}

	[Fact]
	public void RandomValue_stays_within_its_bounds_and_reaches_both()
	{
		bool low = false, high = false;
		// If the draws are spread evenly over 3, 4 and 5, the chance that either end never appears
		// in 2000 draws is about (2/3)^2000, so a failure here points at the bounds rather than
		// bad luck.
		for (int i = 0; i < 2000; i++)
		{
			int value = ToolObject.RandomValue(3, 5);
			Assert.InRange(value, 3, 5);
			low |= value == 3;
			high |= value == 5;
		}
		Assert.True(low && high);
	}

	[Fact]
	public void MathRound_rounds_half_up()
	{
		Assert.Equal(3m, ToolObject.MathRound(2.5m));
		Assert.Equal(2m, ToolObject.MathRound(2.4m));
		// -2.5 gives -2, so halves go toward positive infinity rather than away from zero.
		Assert.Equal(-2m, ToolObject.MathRound(-2.5m));
	}

	[Fact]
	public void FillKeepingRatio_covers_the_rect()
	{
		// Both x and y are pinned exactly and z stays 1, so any change to the scaling rule shows
		// up here.
		Assert.Equal(new Vector3(200, 200, 1), ToolObject.FillKeepingRatio(200, 100, new Vector2(100, 100)));
		Assert.Equal(new Vector3(200, 400, 1), ToolObject.FillKeepingRatio(100, 400, new Vector2(50, 100)));
	}

	[Fact]
	public void A_struct_goes_to_bytes_and_back()
	{
		Sample sample = new Sample { id = 42, score = 1.5f, flag = 7 };
		// A struct turns into its raw bytes, as many as Marshal.SizeOf gives, and
		// FormatObj<Sample> reads the same bytes back into an equal value.
		byte[] bytes = FormatObject.ParseObject(sample);
		Assert.Equal(Marshal.SizeOf(typeof(Sample)), bytes.Length);
		Assert.Equal(sample, (Sample)FormatObject.FormatObj<Sample>(bytes));
		// The string overload gives the string's UTF-8 bytes.
		Assert.Equal("hint", Encoding.UTF8.GetString(FormatObject.ParseObject("hint")));
	}

	[Fact]
	public void Hint_messages_parse_from_a_list_reply()
	{
		// The list must already exist, since the parse adds to it through the ref argument; no
		// AdditionalObject is needed for a hint reply.
		object list = new List<object>();
		AdditionalObject none = null;
		Assert.True(FormatObject.ParseObject(ObjectType.Hint, ref list, ref none, "{\"all_message\":[{\"load\":[{\"value\":\"go\"}]}]}"));
		// Each element of all_message becomes a dictionary from its key, here load, to the value
		// strings of the objects in that key's array.
		Dictionary<string, List<string>> messages = (Dictionary<string, List<string>>)((List<object>)list)[0];
		Assert.Equal(new[] { "go" }, messages["load"]);
	}

	/// <summary>
	/// Records which callback ran: "finished" on success, otherwise the error text it was given.
	/// </summary>
	sealed class Back : IBack
	{
		public string Result;
		public void LoadingDidFinished() { Result = "finished"; }
		public void DidFailWithError(string error) { Result = error; }
	}

	[Fact]
	public void A_reply_that_is_not_json_is_reported_as_a_failure()
	{
		using Phone phone = new Phone();
		Back back = new Back();
		// The notice image's reply is not JSON, so with ObjectType.UnHandled the helper has
		// nothing to parse and reports failure.
		IEnumerator request = NetworkHelper.GetDataFromURL("https://game-server.example/service/notice.png", ObjectType.UnHandled, null, null, back);
		// Drives the request to its end by hand, without the host's frame loop, and ignores
		// whatever it yields.
		while (request.MoveNext()) { }
		// The failure reaches DidFailWithError with the code -1.
		Assert.Equal("-1", back.Result);
	}

	[Fact]
	public void The_login_body_and_urls_carry_what_they_were_given()
	{
		Hashtable device = new Hashtable();
		device.Add("model", "phone");
		device.Add("osId", 1);
		// The arguments land as platform id 3, user id u7, nickname, image url and the device
		// table, which is written out as a nested object.
		byte[] body = TORMENEX_Football_Interface.Login(3, "u7", "小明", "http://avatar.example/u7.jpg", device);
		JsonElement json = JsonDocument.Parse(body).RootElement;
		Assert.Equal("u7", json.GetProperty("socialUserId").GetString());
		Assert.Equal("小明", json.GetProperty("socialNickName").GetString());
		Assert.Equal(3, json.GetProperty("socialPlatformId").GetInt32());
		Assert.Equal("http://avatar.example/u7.jpg", json.GetProperty("imgUrl").GetString());
		Assert.Equal("phone", json.GetProperty("device").GetProperty("model").GetString());
		Assert.Equal(1, json.GetProperty("device").GetProperty("osId").GetInt32());
		// An empty device table leaves the device property out entirely, rather than writing an
		// empty object.
		Assert.False(JsonDocument.Parse(TORMENEX_Football_Interface.Login(1, "u", "n", "i", new Hashtable())).RootElement.TryGetProperty("device", out _));

		// The token is static and shared by every test, so it is set here and cleared again once
		// these checks are done.
		TORMENEX_Football_Interface.current_token = "tok";
		// The last argument goes into rankTypeId, and the token into currentToken.
		Assert.EndsWith("rank!view.action?currentToken=tok&rankTypeId=2&index=6&length=6", TORMENEX_Football_Interface.URL_Ranking(6, 6, 2));
		// The body carries the current token beside the points, 70 here.
		JsonElement points = JsonDocument.Parse(TORMENEX_Football_Interface.AddPoints(2, 70)).RootElement;
		Assert.Equal("tok", points.GetProperty("currentToken").GetString());
		Assert.Equal(70, points.GetProperty("points").GetInt32());
		TORMENEX_Football_Interface.current_token = string.Empty;

		// every call to the server goes over TLS
		foreach (string url in new[] { TORMENEX_Football_Interface.URL_Login_In(), TORMENEX_Football_Interface.URL_Login_Out(),
			TORMENEX_Football_Interface.URL_Ranking(0, 6, 1), TORMENEX_Football_Interface.URL_AddPoints(), TORMENEX_Football_Interface.URL_LuckyDraw(),
			TORMENEX_Football_Interface.URL_Discard_Prize(), TORMENEX_Football_Interface.URL_Available_Prize(),
			TORMENEX_Football_Interface.URL_LuckyContact(), TORMENEX_Football_Interface.URL_SynFriends(), TORMENEX_Football_Interface.URL_GetMasks() })
			Assert.StartsWith("https://game-server.example/service/", url);
	}
}
