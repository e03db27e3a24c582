/*
 * Drives a prize-wheel screen. On enable it fetches the prize list for logged-in users, and a Go
 * click checks login, points and a disable flag before it spins the wheel to a default angle and
 * requests a draw. Every request reports back through the same IBack callbacks, so request_item
 * must be set before each request and LoadingDidFinished switches on it. A win re-aims the tween
 * at the prize sector; when the rotation completes, a loss shows a timed message and a win opens a
 * form whose phone or email entry is posted, or discarded on cancel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataModels;
using NetWork;
using Interface;

public class LuckyDraw : MonoBehaviour, IBack {
	public GameObject DelegateObject;
	
	public UIButtonMessage BtnEvent;
	public UILabel Label_Week_Date;
	public UILabel[] Labels_Prize;
	public GameObject Panel_MaskView;
	public GameObject Panel_LuckyDrawClosed;//暂停抽奖
	
	public UniWebTool Uni_Web_Tool;
	
	public AudiosController Audios_Manager;
	public AudioClip Audio_Lucky_Draw_Background;
	
	public Transform Trans_Luckywheel;
	public iTweenEvent itweenEvt;
	
	public GameObject Panel_Lucky_Contact;
	public UILabel Label_Hint_Lucky_Text;
	
	public GameObject Label_Notice_About_AppleCompany;
	
	public GameObject UnLuckyMessageBox;
	public UILabel Label_Unlucky_Message;
	
	public UILabel Label_Total_Score;
	
	public UILabel Label_Submit_Success;
	public UIInput Input_Contac_Info;
	public GameObject Panel_Submit_Success;
	public GameObject Panel_ShareSuccess;
	
	public GameObject Prize_Mask;
	
	public GameObject Network_Error_Box;
	
	/// <summary>
	/// Angle the wheel is put back to before each spin and on disable, so every tween starts from
	/// zero.
	/// </summary>
	private Vector3 default_rotation_luckywheel = Vector3.zero;
	/// <summary>
	/// End angle of a plain spin: 1620 is four full turns plus 180 degrees, and prize sectors add
	/// to it.
	/// </summary>
	private float default_rotation_z = 1620f;
	/// <summary>
	/// Kept as object and handed to the network helper as the request's result target; it is read
	/// back with an as cast only after the finish callback.
	/// </summary>
	private object available_prizes = new PrizesObject();
	private object luckyDraw = new LuckyDrawObject();
	/// <summary>
	/// Tells the shared callbacks which request is in flight; set it before every Do call.
	/// </summary>
	private RequestItem request_item = RequestItem.FetchAvailablePrize;
	/// <summary>
	/// Cost of one draw in points; it is checked before the spin and subtracted locally once the
	/// draw request finishes.
	/// </summary>
	private int paid_score = 100;
	
	public GameObject Tags;
	
	void Start() {
		// On screens taller than 960 the Tags group is raised by 100 times one minus its y scale,
		// so a scale of 0.9 moves it up 10 units.
		if (Screen.height>960 && null!=Tags) {
			const float scale_factor = 100f;
			float currentScale = Tags.transform.localScale.y;
			Tags.transform.localPosition = Tags.transform.localPosition + new Vector3(0.0f, scale_factor*(1f-currentScale), 0f);
		}
		if (null!=Label_Notice_About_AppleCompany) {
			Label_Notice_About_AppleCompany.SetActive(false);
		}
	}
	
	void OnEnable() {
		// With no network the error box is shown and the rest is skipped, including the music and
		// the analytics event.
		if (!NetworkReachable()) {
			return;
		}
		
		// The prize list stays cached across enables; it is fetched only for a logged-in user and
		// only when it is missing or empty.
		if (PlayerPrefs.GetInt("login_status")!=0) {
			PrizesObject tmp_objs = available_prizes as PrizesObject;
			if (null==tmp_objs.list_prize || tmp_objs.list_prize.Count<=0) {//need an update.
				request_item = RequestItem.FetchAvailablePrize;
				DoAvailablePrize();
			}
		}
		
		if (null!=Audio_Lucky_Draw_Background && Audios_Manager) {
			Audios_Manager.SetBackgroundAudio(Audio_Lucky_Draw_Background);
		}
		
		YumSendCount.YumSendMesg("抽奖界面PV");
	}
	
	/// <summary>
	/// Puts the screen back to its start state so the next open begins with an unturned wheel, no
	/// result and an active Go button.
	/// </summary>
	void OnDisable() {
		ToolObject.StopActivityIndicator();
		
		if (null!=Trans_Luckywheel) {
			Trans_Luckywheel.localEulerAngles = default_rotation_luckywheel;
		}
		
		LuckyDrawObject tmp_objs = luckyDraw as LuckyDrawObject;
		tmp_objs.Reset();
		
		if (null!=Audio_Lucky_Draw_Background && Audios_Manager) {
			Audios_Manager.ResetBackgroundAudio();
		}
		
		if (null!=UnLuckyMessageBox) {
			UnLuckyMessageBox.SetActive(false);
		}
		
		SetLuckyWheelEnabled(true);
	}
	
	/// <summary>
	/// Checks run in order: login, then enough points, then the server's disable flag, then
	/// network; each failed check returns before the Go button is disabled.
	/// </summary>
	public void OnReadyGoClicked() {
		Debug.Log("OnReadyGoClicked");
		
		YumSendCount.YumSendMesg("开始抽奖");
		
		if (PlayerPrefs.GetInt("login_status")==0) {
			if (null!=DelegateObject) {
				DelegateObject.SendMessage("ShowWarningPanel", null, SendMessageOptions.DontRequireReceiver);
			}
			return;
		}
		
		UserInfoObject tmp_objs = CurrentUserObject.instance.userInfoObj;
		if (null==tmp_objs || tmp_objs.total_points<paid_score) {
			StartCoroutine(ShowUnluckyMessage(false));
			return;
		}
		
		MaskObject mask_objs = CurrentUserObject.instance.maskObj;
		if (null!=mask_objs && mask_objs.disable_lucky_draw) {
			StartCoroutine(ShowLuckyDrawClosedMessage());
			return;
		}
		
		if (!NetworkReachable()) {
			return;
		}
		
		// The spin starts before the result arrives: RotateLuckyWheel plays the default angle now,
		// and a winning result re-aims the tween later.
		if (itweenEvt) {
			itweenEvt.enabled = true;
		}
		
		SetLuckyWheelEnabled(false);
		RotateLuckyWheel();
		
		request_item = RequestItem.DoLuckyDraw;
		DoLuckyDraw();
	}
	
	public void OnLuckyContactListClicked() {
		if (!NetworkReachable()) {
			return;
		}
		
		string url = "http://m.promo.example/football/winning.html";
		// Web view sizes are fractions of the screen height; on a 1136-pixel screen they come to
		// 136 and 113.
		int area_height = (int)(0.12f * Screen.height);
    	int area_razioon = 0;
    	int container_height = (int)(0.1f * Screen.height);
    	int padding_bottom = 0;
		// The mask stays up behind the web view until OnWebviewClose hides it.
		SetMaskViewEnabled();
		Uni_Web_Tool.Open(url, area_height, area_razioon, container_height, padding_bottom);
		
		YumSendCount.YumSendMesg("中奖名单-PV");
	}
	
	public void OnLuckyDrawRulesClicked() {
		if (!NetworkReachable()) {
			return;
		}
		
		string url = "http://m.promo.example/football/draw-rules.html";
		int area_height = (int)(0.21f * Screen.height);
    	int area_razioon = 0;
    	int container_height = (int)(0.2f * Screen.height);
    	int padding_bottom = 0;
		SetMaskViewEnabled();
		Uni_Web_Tool.Open(url, area_height, area_razioon, container_height, padding_bottom);
		
		YumSendCount.YumSendMesg("抽奖规则-PV");
	}
	
	/// <summary>
	/// Closing the form without submitting tells the server to discard the prize;
	/// LoadingDidFinished does nothing with that reply.
	/// </summary>
	public void OnCancelClicked() {
		SetLuckyContactPanelEnabled(false);
		SetMaskViewEnabled(false);
		SetLuckyWheelEnabled();
		
		request_item = RequestItem.DoDiscardPrize;
		DoDiscardPrize();
	}
	
	public void OnSubmitClicked() {
		if (!Input_Contac_Info) {
			return;
		}
		
		LuckyDrawObject tmp_objs = luckyDraw as LuckyDrawObject;
		
		string entered_text = Input_Contac_Info.label.text;
		
		// Trophy 5 is the phone-credit prize and asks for a mobile number; every other prize asks
		// for an email.
		bool is_telephone = (5==tmp_objs.trophy);
		bool invalid = is_telephone ? !ToolObject.Check_Mobile(entered_text) : !ToolObject.Check_Email(entered_text);
		
		if (invalid) {
			// A bad entry is replaced by an error text in the label and nothing is sent, so the
			// form stays open.
			Input_Contac_Info.label.text = "您的输入有误，请重新输入！";
		}
		else {
			if (!NetworkReachable()) {
				return;
			}
			
			request_item = RequestItem.DoLuckyContact;
			// Exactly one of the two contact fields is filled and the other is sent empty.
			DoLuckyContact(is_telephone ? string.Empty : entered_text, is_telephone ? entered_text : string.Empty);
			
			YumSendCount.YumSendMesg("抽奖-提交信息成功");
		}
	}
	
	public void OnOKClicked() {
		SetSubmitSuccessPanelEnabled(false);
		SetMaskViewEnabled(false);
		SetLuckyWheelEnabled();
	}
	
	public void OnShareClicked() {
		if (!NetworkReachable()) {
			return;
		}
		
		SetSubmitSuccessPanelEnabled(false);
		SetMaskViewEnabled(false);
		SetLuckyWheelEnabled();
		
		LuckyDrawObject tmp_lucky_objs = luckyDraw as LuckyDrawObject;
		PrizesObject tmp_objs = available_prizes as PrizesObject;
		
		List<PrizeObject> list_prizes = tmp_objs.list_prize;
		// Trophies are numbered from 1, so trophy 3 reads list_prize[2]; this needs a loaded prize
		// list.
		PrizeObject curPrize = list_prizes[tmp_lucky_objs.trophy-1];
		
		if (null!=DelegateObject) {
			DelegateObject.SendMessage("ShowSharePanel", curPrize.prize_name, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnShareOKClicked() {
		SetShareSuccessPanelEnabled(false);
		SetMaskViewEnabled(false);
	}
	
	void SetKeyboardType(bool emailType=true) {
		if (!Input_Contac_Info) {
			return;
		}
		
		if (emailType) {
			Input_Contac_Info.keyboardType=UIInput.KeyboardType.EmailAddress;
		}
		else {
			Input_Contac_Info.keyboardType=UIInput.KeyboardType.NumberPad;
		}
	}
	
	void ResetInputField(string default_text) {
		if (Input_Contac_Info) {
			// Grey placeholder colour (184 of 255 per channel) together with the prompt text.
			Input_Contac_Info.label.color = new Color(184 / 255.0f, 184 / 255.0f, 184 / 255.0f);
			Input_Contac_Info.label.text = default_text;
		}
	}
	
	void SetLuckyContactPanelEnabled(bool enabled=true) {
		if (null!=Panel_Lucky_Contact) {
			Panel_Lucky_Contact.SetActive(enabled);
		}
		
		// Closing clears the typed value, the label and the hint so the next winner starts with an
		// empty form.
		if (!enabled) {
			if (Input_Contac_Info) {
				Input_Contac_Info.label.text = string.Empty;
				Input_Contac_Info.value = string.Empty;
			}
			
			if (Label_Hint_Lucky_Text) {
				Label_Hint_Lucky_Text.text = string.Empty;
			}
		}
		else {
			LuckyDrawObject lucky_objs = luckyDraw as LuckyDrawObject;
			// With no prize the panel is still activated but its text is left as it was.
			if (lucky_objs.trophy==0) {
				return;
			}
			
			string display_text_hint = string.Empty;
			string display_text_default = string.Empty;
			
			PrizesObject tmp_objs = available_prizes as PrizesObject;
			List<PrizeObject> list_prizes = tmp_objs.list_prize;
			PrizeObject curPrize = list_prizes[lucky_objs.trophy-1];
			if (lucky_objs.trophy==5) {
				// The hint uses NGUI colour markup; the phone prize has a fixed text and other
				// prizes take their name from the list.
				display_text_hint = "[3b2500]恭喜您抽中[f6a700] ¥20[-] 话费，请正确填写\r\n手机号码，以便我们及时为您充值。[-]";
				display_text_default = "请输入您的手机号码";
			}
			else {
				display_text_hint = "[3b2500]恭喜您抽中[f6a700] " + curPrize.prize_name + "[-]，请正确填写\r\n电子邮箱地址，以便我们通知您领奖。[-]";
				display_text_default = "请输入您的电子邮箱地址";
			}
			
			if (Label_Hint_Lucky_Text) {
				Label_Hint_Lucky_Text.text = display_text_hint;
			}
			
			ResetInputField(display_text_default);
		}
	}
	
	void RotateLuckyWheel() {
		if (null!=Trans_Luckywheel) {
			Trans_Luckywheel.localEulerAngles = default_rotation_luckywheel;
		}
		
		// Plays the tween to the default end angle, with no sector offset.
		SetLuckyWheelResult(true);
	}
	
	void OnLuckywheelRotationComplete() {
		LuckyDrawObject tmp_objs = luckyDraw as LuckyDrawObject;
		// Trophy 0 means no prize: a losing sound and a timed message; any other trophy opens the
		// contact form behind the mask.
		PlayAudio((tmp_objs.trophy==0) ? SoundType.GAME_Not_Win : SoundType.GAME_Win);
		YumSendCount.YumSendMesg((tmp_objs.trophy==0) ? "抽奖-未中奖" : "抽奖-中奖");
		
		if (tmp_objs.trophy==0) {
			StartCoroutine(ShowUnluckyMessage(true));
		}
		else {
			SetMaskViewEnabled();
			SetKeyboardType((tmp_objs.trophy==5) ? false : true);
			SetLuckyContactPanelEnabled();
		}
	}
	
	void SetMaskViewEnabled(bool enabled=true) {
		if (null!=Panel_MaskView) {
			Panel_MaskView.SetActive(enabled);
		}
	}
	
	void SetPrizes() {
		// Returns when there are no prize labels; otherwise only the week and day label is filled,
		// e.g. week 3 gives "第3周：" followed by the day on a new line.
		if (null==Labels_Prize || Labels_Prize.Length<=0) {
			return;
		}
		
		PrizesObject tmp_objs = available_prizes as PrizesObject;
		if (Label_Week_Date) {
			Label_Week_Date.text = string.Concat("第", tmp_objs.current_week, "周：\r\n", tmp_objs.current_day);
		}
	}
	
	void SetLuckyWheelEnabled(bool enabled=true) {
		if (BtnEvent) {
			// Disables the Go button by clearing the function name it calls on click; an empty
			// name makes clicks do nothing.
			BtnEvent.functionName = enabled ? "OnReadyGoClicked" : string.Empty;
		}
	}
	
	void SetLuckyWheelResult(bool default_rotation=false) {
		if (null==itweenEvt) {
			return;
		}
		
		float end_z = default_rotation_z;
		if (!default_rotation) {
			LuckyDrawObject lucky_objs = luckyDraw as LuckyDrawObject;
			
			float child_z = 0f;
			// Sector offsets: trophies 1, 2 and 3 give 180, 240 and 300 degrees, while 4 and 5
			// skip one slot and give 420 and 480; anything else adds 0.
			switch(lucky_objs.trophy) {
			case 1:
			case 2:
			case 3:
				child_z = 180+60*(lucky_objs.trophy-1);
				break;
			case 4:
			case 5:
				child_z = 180+60*(lucky_objs.trophy);
				break;
			default:
				break;
			}
			
			end_z += child_z;
		}
		
		// Trophy 2, for example, sets the tween's z target to 1620 + 240 = 1860.
		itweenEvt.Values["z"] = end_z;
		itweenEvt.Play();
	}
	
	void SetLeftScoreLabel(int score) {
		if (Label_Total_Score) {
			Label_Total_Score.text = score.ToString();
		}
	}
	
	IEnumerator ShowUnluckyMessage(bool unlucky=true) {
		// A loss takes a random message tagged draw_not_win from the shared hint store; false
		// means not enough points and shows a fixed text.
		string unlucky_text = unlucky ? HintMessageObject.instance.RandomMessageWithTag("draw_not_win") : "亲，积分不够了，\r\n继续努力获取积分吧~";
		if (Label_Unlucky_Message) {
			Label_Unlucky_Message.text = unlucky_text;
		}
		
		if (null!=UnLuckyMessageBox) {
			UnLuckyMessageBox.SetActive(true);
		}
		
		// The box stays for three seconds and the Go button is then enabled again.
		yield return new WaitForSeconds(3f);
		
		if (null!=UnLuckyMessageBox) {
			UnLuckyMessageBox.SetActive(false);
		}
		
		SetLuckyWheelEnabled();
	}
	
	IEnumerator ShowLuckyDrawClosedMessage() {
		if (null==Panel_LuckyDrawClosed) {
			// The Go button was never disabled on this path, so leaving early needs no re-enable.
			yield break;
		}
		
		SetMaskViewEnabled();
		Panel_LuckyDrawClosed.SetActive(true);
		yield return new WaitForSeconds(3f);
		Panel_LuckyDrawClosed.SetActive(false);
		SetMaskViewEnabled(false);
		
		SetLuckyWheelEnabled();
	}
	
	void SetSubmitResult(bool success=true) {
		if (success) {
			SetSubmitSuccessPanelEnabled();
		}
	}
	
	void SetSubmitSuccessPanelEnabled(bool enabled=true) {
		if (null!=Panel_Submit_Success) {
			Panel_Submit_Success.SetActive(enabled);
		}
		
		if (null==Label_Submit_Success) {
			return;
		}
		
		string submit_success_text = string.Empty;
		// Closing empties the label; opening picks the phone-credit or email notice by trophy.
		if (enabled) {
			LuckyDrawObject lucky_objs = luckyDraw as LuckyDrawObject;
			if (lucky_objs.trophy==5) {
				submit_success_text = "主办方将在1个月内，为该手机号码充入\r\n20元话费，请您留意查看话费余额。";
			}
			else {
				submit_success_text = "主办方将在10个工作日内，通过电子邮件\r\n的方式通知获奖者，请您留意查看。";
			}
		}
		Label_Submit_Success.text = submit_success_text;
	}
	
	void SetShareSuccessPanelEnabled(bool enabled=true) {
		if (null!=Panel_ShareSuccess) {
			Panel_ShareSuccess.SetActive(enabled);
		}
	}
	
	void DoAvailablePrize() {
		Debug.Log("DoAvailablePrize");
		PrizesObject tmp_objs = available_prizes as PrizesObject;
		
		List<PrizeObject> list_objs = tmp_objs.list_prize;
		// The list is cleared first, so a fetch that fails leaves it empty and the next OnEnable
		// fetches again.
		if (null!=list_objs) {
			list_objs.Clear();
		}
		
		StartCoroutine(NetworkHelper.GetDataFromURL(TORMENEX_Football_Interface.URL_Available_Prize(), FormatModelObject.ObjectType.AvailablePrize, available_prizes, null, this));
	}
	
	void DoLuckyDraw() {
		Debug.Log("DoLuckyDraw");
		LuckyDrawObject lucky_objs = luckyDraw as LuckyDrawObject;
		// The old result is cleared before the request fills in the new one.
		lucky_objs.Reset();
		
		StartCoroutine(NetworkHelper.GetDataFromURL(TORMENEX_Football_Interface.URL_LuckyDraw(), FormatModelObject.ObjectType.LuckyDraw, luckyDraw, null, this));
	}
	
	void DoDiscardPrize() {
		Debug.Log("DoDiscardPrize");
		
		// No result object is passed, so only the finish or failure callback matters.
		StartCoroutine(NetworkHelper.GetDataFromURL(TORMENEX_Football_Interface.URL_Discard_Prize(), FormatModelObject.ObjectType.UnHandled, null, null, this));
	}
	
	void DoLuckyContact(string email, string telephone) {
		Debug.Log("DoLuckyContact");
		
		StartCoroutine(NetworkHelper.PostJSONDataToURL(TORMENEX_Football_Interface.URL_LuckyContact(), TORMENEX_Football_Interface.LuckyContact(email, telephone), FormatModelObject.ObjectType.UnHandled, null, null, this));
	}
	
	public void DidFailWithError (string error)
	{
		Debug.Log("error code: "+error);
		ToolObject.StopActivityIndicator();
		// The contact form stays open with the entry, to be sent again.
		if (request_item==RequestItem.DoLuckyContact) {
			// Other failed requests only stop the activity indicator.
			ShowNetworkErrorMessage();
		}
	}

	public void LoadingDidFinished ()
	{
		Debug.Log("LoadingDidFinished");
		ToolObject.StopActivityIndicator();
		
		switch(request_item) {
		case RequestItem.FetchAvailablePrize:
			SetPrizes();
			SetLuckyWheelEnabled();
			break;
		case RequestItem.DoLuckyDraw:
			LuckyDrawObject lucky_objs = luckyDraw as LuckyDrawObject;
			Debug.Log("lucky_draw result: "+lucky_objs.trophy);
			
			// Points are subtracted locally, not read from the reply: 350 points become 250 after
			// a draw.
			CurrentUserObject.instance.userInfoObj.total_points -= paid_score;
			SetLeftScoreLabel(CurrentUserObject.instance.userInfoObj.total_points);
			
			// On a loss the default-angle tween is left to finish, and the rotation-complete
			// handler then shows the losing message.
			if (lucky_objs.trophy==0) {
				return;
			}
			
			SetLuckyWheelResult();
			break;
		case RequestItem.DoDiscardPrize:
			break;
		case RequestItem.DoLuckyContact:
			SetLuckyContactPanelEnabled(false);
			SetSubmitResult();
			break;
		default:
			break;
		}
	}
	
	public void OnWebviewClose() {
		SetMaskViewEnabled(false);
	}
	
	public void LoginFinished() {
		// Refetches the prizes after a login, since OnEnable skipped the fetch while logged out.
		request_item = RequestItem.FetchAvailablePrize;
		DoAvailablePrize();
	}
	
	public void ShareFinished() {
		// Shows the share-success panel over the mask; OnShareOKClicked hides both.
		SetMaskViewEnabled();
		
		SetShareSuccessPanelEnabled();
	}
	
	public void Logout() {
	
	}
	
	void PlayAudio(SoundType sound_type){
		if (Audios_Manager) {
			Audios_Manager.PlayAudio(sound_type, true);
		}
	}
	
	bool NetworkReachable() {
		bool reachable = ToolObject.NetworkReachable();
		// On false the error box is already shown, so callers only need to return.
		if (!reachable) {
			ShowNetworkErrorMessage();
		}
		return reachable;
	}
	
	void ShowNetworkErrorMessage() {
		if (null!=Network_Error_Box) {
			Network_Error_Box.SetActive(true);
		}
	}
}
