// The few helpers the scene builders share: named objects, labels, sprites and buttons, made the
// way the scripts expect to find them (scene files are not written; each builder makes its scene).
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("Loading", BuildLoading);
		Host.RegisterScene("PageViews", BuildPageViews);
		Host.RegisterScene("Loading_Sequencer", BuildLoadingSequencer);
		Host.RegisterScene("Homepage", BuildHomepage);
		Host.RegisterScene("Shooting", BuildShooting);
		Host.RegisterScene("Junggle", BuildJunggle);
		Host.RegisterPrefab("item_ranking", BuildItemRanking);
		Host.RegisterPrefab("item_head", BuildItemHead);
		Host.RegisterPrefab("Football", BuildFootball);
	}

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (null != parent)
			go.transform.parent = parent.transform;
		if (!active)
			go.SetActive(false);
		return go;
	}

	static GameObject Obj(string name, GameObject parent, float x, float y, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	static UILabel Label(GameObject parent, string name, string text = "", bool active = true)
	{
		UILabel label = Add<UILabel>(parent, name, active);
		label.text = text;
		return label;
	}

	static UISprite Sprite(GameObject parent, string name, string sprite = "", bool active = true)
	{
		UISprite ui = Add<UISprite>(parent, name, active);
		ui.spriteName = sprite;
		return ui;
	}

	// The platform choice's buttons: sign-in platforms for a guest, share targets once logged in.
	static UISprite[] PlatformButtons(GameObject panel, GameObject target)
	{
		string[] names = { "Platform_First", "Platform_Second", "Platform_Third" };
		UISprite[] icons = new UISprite[names.Length];
		for (int i = 0; i < names.Length; i++)
			icons[i] = Button(panel, target, "OnPlatformSelected", names[i]).AddComponent<UISprite>();
		return icons;
	}

	// A game scene's ranking list, hidden: the game's Ranking over its scroll view.
	static GameObject RankingList(GameObject panel)
	{
		GameObject list = Obj("RankingList", panel, false);
		Ranking ranking = list.AddComponent<Ranking>();
		ranking.Panel_ScrollView = Obj("Panel_ScrollView", list);
		ranking.Panel_ScrollView.AddComponent<UIScrollView>();
		return list;
	}

	// A button named after the method it calls on target (with itself as the argument).
	static GameObject Button(GameObject parent, GameObject target, string function, string name = null, bool active = true)
	{
		UIButtonMessage message = Add<UIButtonMessage>(parent, name ?? function, active);
		message.target = target;
		message.functionName = function;
		return message.gameObject;
	}
}
