// Scene builder parts: the home page's ranking and lucky draw panels, its prize and contact
// panels, and the prefab item_ranking.
using UnityEngine;

public static partial class Scenes
{
	// Fills Panel_Ranking (made by BuildHomepage); returns the object that holds Ranking.
	static GameObject BuildRankingPanel(GameObject panel, GameObject redirection)
	{
		Ranking ranking = panel.AddComponent<Ranking>();
		ranking.DelegateObject = redirection;
		ranking.Panel_ScrollView = Obj("Panel_ScrollView", panel);
		ranking.Panel_ScrollView.AddComponent<UIPanel>();
		ranking.Panel_ScrollView.AddComponent<UIScrollView>();
		// The switch buttons pass themselves (named ...Global / ...Friend); the list's marks show which is on.
		ranking.Buttons_RankingList = new GameObject[2];
		string[] lists = { "Global", "Friend" };
		for (int i = 0; i < 2; i++)
		{
			GameObject button = Button(panel, panel, "OnRankignListSwitchButtonClicked", "Button_" + lists[i]);
			ranking.Buttons_RankingList[i] = Sprite(button, "Selected_" + lists[i], "tab_selected", i == 0).gameObject;
		}
		return panel;
	}

	// Fills Panel_LuckyDraw and Panel_LuckyDraw_Bars; returns the object that holds LuckyDraw.
	static GameObject BuildLuckyDrawPanel(GameObject panel, GameObject bars, GameObject redirection, AudiosController audios, UniWebTool web)
	{
		LuckyDraw draw = panel.AddComponent<LuckyDraw>();
		Redirection home = redirection.GetComponent<Redirection>();
		draw.DelegateObject = redirection;
		draw.Uni_Web_Tool = web;
		web.DelegateObject = panel;   // the only receiver of OnWebviewClose
		draw.Audios_Manager = audios;
		draw.Audio_Lucky_Draw_Background = new AudioClip("LuckyDraw_Background", 60f);
		audios.audios = new[] { new AudioClip("GAME_Not_Win", 2f), new AudioClip("GAME_Win", 3f) };
		// The mask and the points label are the home page's own.
		draw.Panel_MaskView = home.Panel_MaskView;
		draw.Label_Total_Score = home.Label_Total_Score;

		draw.Label_Week_Date = Label(panel, "Label_Week_Date");
		GameObject wheel = Obj("Luckywheel", panel);
		draw.Trans_Luckywheel = wheel.transform;
		draw.Labels_Prize = new UILabel[5];
		for (int i = 0; i < 5; i++)
			draw.Labels_Prize[i] = Label(wheel, "Label_Prize_" + (i + 1));
		draw.itweenEvt = wheel.AddComponent<iTweenEvent>();
		draw.itweenEvt.type = iTweenEvent.TweenType.Rotate;
		draw.itweenEvt.Values["time"] = 3f;
		draw.itweenEvt.Values["oncomplete"] = "OnLuckywheelRotationComplete";
		draw.itweenEvt.Values["oncompletetarget"] = panel;
		draw.BtnEvent = Button(panel, panel, "OnReadyGoClicked").GetComponent<UIButtonMessage>();
		Button(bars, panel, "OnLuckyDrawRulesClicked");
		Button(bars, panel, "OnLuckyContactListClicked");

		draw.UnLuckyMessageBox = Obj("UnLuckyMessageBox", panel, false);
		draw.Label_Unlucky_Message = Label(draw.UnLuckyMessageBox, "Label_Unlucky_Message");
		draw.Panel_LuckyDrawClosed = Obj("Panel_LuckyDrawClosed", panel, false);
		draw.Panel_Lucky_Contact = ContactForm(panel, panel, "OnCancelClicked", out draw.Label_Hint_Lucky_Text, out draw.Input_Contac_Info);
		draw.Panel_Submit_Success = Obj("Panel_Submit_Success", panel, false);
		draw.Label_Submit_Success = Label(draw.Panel_Submit_Success, "Label_Submit_Success");
		Button(draw.Panel_Submit_Success, panel, "OnOKClicked");
		Button(draw.Panel_Submit_Success, panel, "OnShareClicked");
		draw.Panel_ShareSuccess = Obj("Panel_ShareSuccess", panel, false);
		Button(draw.Panel_ShareSuccess, panel, "OnShareOKClicked");
		return panel;
	}

	// Makes Redirection's prize pickup and contact panels under parent and sets their fields.
	static void BuildPrizePanels(Redirection redirection, GameObject parent)
	{
		GameObject target = redirection.gameObject;
		redirection.Panel_Available_Prize = Obj("Panel_Available_Prize", parent, false);
		redirection.Label_Hint_Available_Prize = Label(redirection.Panel_Available_Prize, "Label_Hint_Available_Prize");
		Button(redirection.Panel_Available_Prize, target, "OnPickupPrizeClicked");
		redirection.Panel_Lucky_Contact = ContactForm(parent, target, "OnGiveupClicked", out redirection.Label_Hint_Lucky_Text, out redirection.Input_Contac_Info);
		redirection.Panel_Submit_Success = Obj("Panel_Submit_Success", parent, false);
		redirection.Label_Submit_Success = Label(redirection.Panel_Submit_Success, "Label_Submit_Success");
		Button(redirection.Panel_Submit_Success, target, "OnSubmitSuccessCallBackInfoClicked");
	}

	// The prize winner's contact form: hint, the e-mail or mobile field, submit and give-up buttons.
	static GameObject ContactForm(GameObject parent, GameObject target, string cancel, out UILabel hint, out UIInput input)
	{
		GameObject panel = Obj("Panel_Lucky_Contact", parent, false);
		hint = Label(panel, "Label_Hint_Lucky_Text");
		input = Add<UIInput>(panel, "Input_Contac_Info");
		input.label = Label(input.gameObject, "Label");
		Button(panel, target, "OnSubmitClicked");
		Button(panel, target, cancel);
		return panel;
	}

	static GameObject BuildItemRanking()
	{
		GameObject item = Obj("item_ranking");
		item.AddComponent<UIDragScrollView>();
		Add<UITexture>(item, "Texture_Fellow");
		Label(item, "Label_Ranking");
		Label(item, "Label_Fellow_Name");
		Label(item, "Label_Total_Score");
		return item;
	}
}
