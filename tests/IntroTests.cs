// The loading screen, the intro pages and the scene switch through the sequencer.
using System.Text.Json;
using DataModels;
using UnityEngine;
using Xunit;

public class IntroTests
{
	/// <summary>
	/// The current page's dot turns this green, and the other dots turn the orange below.
	/// </summary>
	static readonly Color Green = new Color(36.0f / 255.0f, 193.0f / 255.0f, 6.0f / 255.0f, 1.0f);
	static readonly Color Orange = new Color(1.0f, 148.0f / 255.0f, 0.0f / 255.0f, 1.0f);

	static string[] LoadHints()
	{
		// The hints come from the same message.json that the loading screen reads, an array of
		// objects under load, each with a value string.
		string json = System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "StreamingAssets", "message.json"));
		JsonElement load = JsonDocument.Parse(json).RootElement.GetProperty("load");
		string[] hints = new string[load.GetArrayLength()];
		for (int i = 0; i < hints.Length; i++)
			hints[i] = load[i].GetProperty("value").GetString();
		return hints;
	}

	[Fact]
	public void Loading_runs_its_bar_with_a_hint_then_opens_the_intro_once()
	{
		using Phone phone = new Phone();
		phone.Start();
		// Three seconds in, the bar and the percentage stand near the middle.
		phone.Do("wait 3");
		string progress = Phone.Find("Label_Progress").GetComponent<UILabel>().text;
		int percent = int.Parse(progress.Replace("Loading", "").Replace("%", "").Trim());
		Assert.InRange(percent, 40, 60);
		Assert.Contains(Phone.Find("HintMessage").GetComponent<UILabel>().text, LoadHints());
		Assert.InRange(Phone.Find("Foreground").GetComponent<UISprite>().fillAmount, 0.4f, 0.6f);
		// The intro opens after 5.5 seconds and before 6.5.
		Assert.DoesNotContain("[scene] PageViews", phone.Do("wait 2.5"));
		Assert.Contains("[scene] PageViews", phone.Do("wait 1"));
		// The loading screen's root is gone once the intro has opened.
		Assert.Null(GameObject.Find("UI Root (Loading)"));
		Assert.NotNull(GameObject.Find("PageViews"));

		// Once the intro has been seen, loading goes to the home page instead.
		PlayerPrefs.SetInt("load_once", 1);
		Assert.Contains("[scene] Homepage", phone.Do("load Loading", "wait 7"));
	}

	[Fact]
	public void A_drag_turns_one_page_and_the_last_page_opens_the_home_page()
	{
		using Phone phone = new Phone();
		phone.Start("PageViews");
		Transform pages = Phone.Find("Pages").transform;
		// A drag of 4 is too short to turn a page.
		phone.Do("drag Page_1 4", "wait 0.5");
		Assert.Equal(0f, pages.localPosition.x);
		// Dragging toward the first page while on it goes nowhere.
		phone.Do("drag Page_1 100", "wait 0.5");
		Assert.Equal(0f, pages.localPosition.x);

		// A drag of -100 moves the pages exactly one screen width, 720 by default, to the left.
		phone.Do("drag Page_1 -100", "wait 0.5");
		Assert.Equal(-Screen.width, pages.localPosition.x, 1);
		Assert.Equal(Green, Phone.Find("Dot_2").GetComponent<UISprite>().color);
		Assert.Equal(Orange, Phone.Find("Dot_1").GetComponent<UISprite>().color);
		Assert.NotNull(Phone.Find("PageNumbers"));

		// Pages 2 and 3 turn as well, leaving the pages at -3 × 720 = -2160, the last page.
		phone.Do("drag Page_2 -100", "wait 0.5", "drag Page_3 -100", "wait 0.5");
		Assert.Equal(-3 * Screen.width, pages.localPosition.x, 1);
		// The dots are removed on the last page.
		Assert.Null(GameObject.Find("PageNumbers"));
		phone.Do("drag Page_4 -100", "wait 0.5");   // no page after the last
		Assert.Equal(-3 * Screen.width, pages.localPosition.x, 1);
		// Turning pages does not mark the intro as seen; only the start button below does.
		Assert.Equal(0, PlayerPrefs.GetInt("load_once"));
		Assert.Contains("[scene] Homepage", phone.Do("click OnClick_GameStart"));
		Assert.Equal(1, PlayerPrefs.GetInt("load_once"));
	}

	[Fact]
	public void The_sequencer_opens_the_scene_it_was_given()
	{
		using Phone phone = new Phone();
		phone.Start("Homepage");
		LoadingSequencerObject.instance.seneName = "Shooting";
		Assert.Contains("[scene] Shooting", phone.Do("load Loading_Sequencer", "wait 0.5"));
	}
}
