// Scene builders: the loading screen, the intro pages and the loading sequencer.
using UnityEngine;

public static partial class Scenes
{
	static void BuildLoading()
	{
		GameObject root = Obj("UI Root (Loading)");
		Obj("LoadData", root).AddComponent<LoadData>();
		GameObject panel = Obj("Panel_Loading", root);
		Loading loading = panel.AddComponent<Loading>();
		loading.Foreground = Sprite(panel, "Foreground", "progress_bar");
		// The progress bar starts with no fill.
		loading.Foreground.fillAmount = 0;
		loading.Label_Progress = Label(panel, "Label_Progress");
		loading.Cursor = Obj("Cursor", panel, -150, -200).transform;
		loading.HintMessage = Label(panel, "HintMessage");
		// The spinner is the same NetworkFlowerRot that the home page's updating panel uses.
		Obj("Loading_Flower", panel).AddComponent<NetworkFlowerRot>();
	}

	static void BuildPageViews()
	{
		GameObject root = Obj("PageViews");
		GameObject camera = Obj("Camera_PageViews", root);
		camera.AddComponent<UICamera>();
		GameObject controller = Obj("Panel_Page_Controller", Obj("Anchor_Pages", camera));
		UIPageViewController pages = controller.AddComponent<UIPageViewController>();
		pages.Pages = Obj("Pages", controller);
		// The dots row sits at y -560 under the controller.
		pages.PageNumberView = Obj("PageNumbers", controller, 0, -560);
		// Four pages give Page_1 to Page_4 and dots Dot_1 to Dot_4; Views and PageNumbers share
		// the index, so page i pairs with dot i.
		int count = 4;
		pages.Views = new GameObject[count];
		pages.PageNumbers = new UISprite[count];
		for (int i = 0; i < count; i++)
		{
			pages.Views[i] = Obj("Page_" + (i + 1), pages.Pages);
			pages.Views[i].AddComponent<Item_Page>();
			pages.PageNumbers[i] = Sprite(pages.PageNumberView, "Dot_" + (i + 1), "dot");
		}
		// Only the last page, Page_4, gets the start button, which sends OnClick_GameStart to the
		// page controller.
		Button(pages.Views[count - 1], controller, "OnClick_GameStart");
	}

	/// <summary>
	/// The sequencer scene is only the Loading_Sequencer script and a rotating circle.
	/// </summary>
	static void BuildLoadingSequencer()
	{
		GameObject root = Obj("Loading_Sequencer");
		root.AddComponent<Loading_Sequencer>();
		Obj("Loading_Circle", root).AddComponent<Rotation>();
	}
}
