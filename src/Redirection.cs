/*
 * Runs the home screen of the football game: tab navigation between home, ranking, lucky draw and
 * embedded web pages, plus social login, sharing, the daily sign-in bonus and prize claims. Login
 * starts from a platform button or runs on its own from the PlayerPrefs keys "login_status" and
 * "selected_platform". It fetches the social user through Share_Tool and passes it to NetMedium,
 * and then LoginComplete picks a popup and starts a paged friend-list sync. Every popup sits over
 * Panel_MaskView, whose tap handler SetMaskViewEnabled switches. request_item records which prize
 * request is pending, so DidFailWithError and LoadingDidFinished can react to it.
 */
using UnityEngine;
using System.Collections;
using DataModels;
using System.Collections.Generic;
using NetWork;
using cn.sharesdk.unity3d;

public class Redirection : MonoBehaviour, IBack
{
	public UITabBarController TabBarController;
	public GameObject Bubble;
	/// <summary>
	/// Taken from Bubble in Start; stays null when Bubble is unassigned or has no tween, and
	/// OnClick_ShowBubble then skips that animation.
	/// </summary>
	TweenScale tween_scale_bubble;
	TweenPosition tween_position_bubble;
	public GameObject NoticeIcon;
	public GameObject Football;
	public GameObject TabBars;
	public GameObject TabBars_Copy;
	public UniWebTool Uni_Web_Tool;
	public UILabel Label_Title;
	public GameObject Logo;
	public GameObject HomePageView;
	public GameObject Football_Field;
	public GameObject Navigation_Bar;
	public GameObject Football_Field_Solid;
	public GameObject AskQuitMsgbox;
	// rankings
	public GameObject Panel_Ranking;
	// lucky draw
	public GameObject Panel_LuckyDraw;
	public GameObject Panel_LuckyDraw_Bars;
	// panel mask
	public GameObject Panel_MaskView;
	public UIButtonMessage MaskEvent;
	public UIPanel uipanel_maskview;
	// warning box
	public GameObject WarningLoginPanel;
	// platform box
	public GameObject SharePanel;
	public GameObject PlatformPanel;
	public UISprite[] Sprites_icon;
	public UILabel Label_Title_Plateform_Select;
	// notify other ojects
	public GameObject[] NotifyObjects;
	// login button
	public GameObject LoginButton;
	// logined panel
	public GameObject LoginSuccessPanel;
	public UILabel Label_User_Name;
	public GameObject Texture_Head;
	// logout panel
	public GameObject LogoutPanel;
	// sign in panel
	public GameObject Panel_SignIn;
	// sign in successful panel
	public GameObject Panel_SignIn_Success;
	public UILabel Label_Hint_Presented_Score;
	public UILabel Label_PickUp_Score;
	public UILabel Label_Presented_Score;
	// available prize panel
	public GameObject Panel_Available_Prize;
	// lucky contact panel
	public GameObject Panel_Lucky_Contact;
	public UILabel Label_Hint_Lucky_Text;
	public UILabel Label_Hint_Available_Prize;
	public UILabel Label_Submit_Success;
	public UIInput Input_Contac_Info;
	public GameObject Panel_Submit_Success;
	// total score
	public UILabel Label_Total_Score;
	// forcus play card
	public GameObject Tips_Forcus_Playcard;
	// network error
	public GameObject Network_Error_Box;
	// share tool
	public ShareTool Share_Tool;
	/// <summary>
	/// Never read in the shown code.
	/// </summary>
	bool share_big_prize;

	public NetworkMedium NetMedium;

	public UICamera homepage_camera;
	/// <summary>
	/// Set before an automatic login. It tells OnGetUserInfoComplete to turn the camera back on and
	/// hide the updating panel, and tells LoginComplete to show the prize or sign-in popup.
	/// </summary>
	bool auto_login;

	public GameObject Panel_Updating;

	// request item
	RequestItem request_item = RequestItem.None;
	/// <summary>
	/// Chooses the share text in OnPlatformSelected and whether OnShareComplete sends
	/// ShareFinished. It is set before Popup_SharePanel and never reset, so a later share reuses
	/// the last value.
	/// </summary>
	ShareType shareType = ShareType.None;
	/// <summary>
	/// Prize name from the most recent ShowSharePanel call, pasted into the Win share text.
	/// </summary>
	string prize_name = string.Empty;
	/// <summary>
	/// Collects friend records across pages of the friend-list paging; created in GetFriendList and
	/// released once the last page is sent.
	/// </summary>
	ArrayList friends;

	/// <summary>
	/// Day of month and hour when the app was last paused (or when it woke). OnApplicationPause
	/// compares them on resume.
	/// </summary>
	int inactive_day;
	int inactive_hour;

	void Awake()
	{
		inactive_day = System.DateTime.Now.Day;
		inactive_hour = System.DateTime.Now.Hour;
	}

	void Start ()
	{
		Screen.sleepTimeout = 0;
		// Only screens taller than 960 pixels move the share panel down by 28 units and pin the
		// ranking panel at (0, 60, 0).
		if (Screen.height > 960) {
			Vector3 pos = Vector3.zero;
			if (null != TabBars) {
				pos = TabBars.transform.localPosition;
				TabBars.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
			}
			if (null != TabBars_Copy) {
				TabBars_Copy.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
			}
			if (null != SharePanel) {
				Vector3 origin_pos = SharePanel.transform.localPosition;
				SharePanel.transform.localPosition = new Vector3(origin_pos.x, origin_pos.y - 28.0f, origin_pos.z);
			}
			if (null != Panel_Ranking) {
				Panel_Ranking.transform.localPosition = new Vector3(0, 60, 0);
			}
		}
		if (null != Bubble) {
			// Cached so OnClick_ShowBubble can rewind and replay the bubble's scale and position
			// tweens.
			tween_scale_bubble = Bubble.GetComponent<TweenScale>();
			tween_position_bubble = Bubble.GetComponent<TweenPosition>();
		}
		// Started by name so that StopCoroutine("AnimStaysFixedTime") in OnClick_ShowBubble can
		// cancel it; Unity only stops coroutines by string when they were started by string.
		StartCoroutine("AnimStaysFixedTime");

		// With no network the screen stays logged out and no automatic login is tried;
		// NetworkReachable has already shown the error box.
		if (!NetworkReachable())
			return;

		int login_status = PlayerPrefs.GetInt("login_status");
		// A nonzero stored status means the user was logged in last time. The home camera is
		// disabled, which also turns off the Escape check in Update, and the updating panel covers
		// the screen until OnGetUserInfoComplete restores both.
		if (login_status != 0) {
			if(homepage_camera)
				homepage_camera.enabled = false;
			SetUpdatingPanelEnabled ();
			auto_login = true;
			StartCoroutine(Auto_Login());
		}
	}

	void Update ()
	{
		// Escape (the back key) asks about quitting only while the home camera is active, so it
		// does nothing during the automatic login.
		if(homepage_camera.enabled && Input.GetKeyUp(KeyCode.Escape)) {
			AskQuitMsgbox.SetActive(true);
		}
	}

	void OnDisable ()
	{
		if(Uni_Web_Tool)
			Uni_Web_Tool.Close();
		if(friends != null) {
			friends.Clear();
			friends = null;
		}
	}

	#region Common
	public void OnClick_Play(GameObject obj)
	{
		YumSendCount.YumSendMesg("打开摄像头");
		// Closes the embedded web page before loading the Shooting scene, so it does not stay over
		// the next scene.
		Uni_Web_Tool.Close();
		Application.LoadLevel("Shooting");
	}

	public void OnClick_ShowBubble(GameObject obj)
	{
		// Cancels the running hide timer, so the bubble gets a full 10 seconds again instead of
		// the time left over from an earlier start.
		StopCoroutine("AnimStaysFixedTime");
		if(null != obj) {
			obj.SetActive(false);
		}
		if(tween_scale_bubble) {
			tween_scale_bubble.ResetToBeginning();
			tween_scale_bubble.PlayForward();
		}
		if(tween_position_bubble) {
			tween_position_bubble.ResetToBeginning();
			tween_position_bubble.PlayForward();
		}
		if(null != Bubble) {
			Bubble.SetActive(true);
			StartCoroutine("AnimStaysFixedTime");
		}
	}
	#endregion

	#region Login and Logout
	public void ShowWarningPanel()
	{
		SetMaskViewEnabled(true);
		SetWarningLoginPanelEnabled(true);
	}

	public void ShowSharePanel(string prize)
	{
		// Stores the prize and the Win type so that OnPlatformSelected builds the prize share text
		// once a platform is picked.
		prize_name = prize;
		shareType = ShareType.Win;
		Popup_SharePanel();
	}

	public void OnLoginClicked(GameObject obj)
	{
		// NetWork support
		if (!NetworkReachable())
			return;

		if(null == obj)
			return;
		
		SetWarningLoginPanelEnabled(false);
		// The second argument false makes a tap on the mask call OnShareCanceld, so the share
		// panel opened next can be dismissed by tapping outside it.
		SetMaskViewEnabled(true, false);
		Popup_SharePanel();
	}

	public void OnCancelClicked(GameObject obj)
	{
		SetWarningLoginPanelEnabled(false);
		SetMaskViewEnabled(false, true);

		// When the warning is cancelled while the ranking panel is open, the view goes back to the
		// home tab and the tab bar highlights it.
		if(Panel_Ranking.active == true) {
			TabBarItemOnPress("Bar_Homepage");
			if(TabBarController) {
				TabBarController.SetHomepageItemHighlighted();
			}
		}
	}

	public void OnShareCanceld()
	{
		SetSharePanelEnabled(false);
		SetMaskViewEnabled(false, true);
	}

	public void OnSignInClicked()
	{
		// NetWork support
		if (!NetworkReachable())
			return;
		
		SetSignInPanelEnabled(false);
		SignIn();
	}
	
	public void OnOKClicked()
	{
		SetMaskViewEnabled(false, true);
		SetSignInSuccessPanelEnabled(false);
	}
	
	public void OnInviteFriends()
	{
		// NetWork support
		if (!NetworkReachable())
			return;
		
		SetMaskViewEnabled(false, true);
		SetSignInSuccessPanelEnabled(false);
		
		shareType = ShareType.InviteFriend;
		Popup_SharePanel();
	}

	public void OnPickupPrizeClicked()
	{
		UserInfoObject userInfo = CurrentUserObject.instance.userInfoObj;
		if(null == userInfo)
			return;
		
		SetMaskViewEnabled(true, true);
		SetAvailablePrizePanelEnabled(false);
		// Prizes whose name contains this marker are claimed with a mobile number, so the keyboard
		// becomes a number pad; every other prize gets an email keyboard.
		if(userInfo.prize_name.Contains("话费")) {			
			SetKeyboardType(false);
		} else {
			SetKeyboardType();
		}
		SetLuckyContactPanelEnabled(true);
	}
	
	public void OnSubmitSuccessCallBackInfoClicked()
	{
		SetSubmitSuccessPanelEnabled(false);
		
		UserInfoObject userInfo = CurrentUserObject.instance.userInfoObj;
		// After a prize is claimed, the flow moves on to the daily sign-in bonus only on the first
		// login of the day with at least one friend; otherwise the mask closes and the chain ends
		// here.
		if(!userInfo.first_login_today || userInfo.friend_count <= 0) {
			SetMaskViewEnabled(false, true);
			return;
		}
		SetSignInLabel();
		SetPickupScoreLabel();
		SetSignInPanelEnabled();
	}
	
	public void OnUserHeadClicked()
	{
		SetMaskViewEnabled(true, true);
		SetLogoutPanelEnabled(true);
	}
	
	public void OnLogoutCanceled(GameObject obj)
	{
		SetMaskViewEnabled(false, true);
		SetLogoutPanelEnabled(false);
	}
	
	public void OnLogoutClicked(GameObject obj)
	{
		// change view right now
		SetTotalScoreLabel(0);
		SetLogoutPanelEnabled(false);
		if(null != LoginSuccessPanel) {
			LoginSuccessPanel.SetActive(false);
		}
		if(null != LoginButton) {
			LoginButton.SetActive(true);
		}
		
		SetMaskViewEnabled(false, true);
		
		// notify register ui to handle
		for(int i = 0; i < NotifyObjects.Length; i++) {
			// DontRequireReceiver lets objects without a Logout method be listed in NotifyObjects
			// without errors. Every entry must still be non-null.
			NotifyObjects[i].SendMessage("Logout", SendMessageOptions.DontRequireReceiver);
		}
		// network
        Logout();
	}

	public void OnPlatformSelected(GameObject obj)
	{
		// A logged-in user may choose Platform_First or Platform_Second, which map to WeChat or
		// WechatMoments. If Share_Tool reports that platform as not valid, the method returns with
		// the panel and mask left as they are.
		PlatformType platform = PlatformType.SinaWeibo;
		UserInfoObject userInfo = CurrentUserObject.instance.userInfoObj;
		if(null != userInfo) {
			if(obj.name.Contains("Platform_First") || obj.name.Contains("Platform_Second")) {
				if(obj.name.Contains("Platform_First")) {
					platform = PlatformType.WeChat;
				} else {
					platform = PlatformType.WechatMoments;
				}
				if(Share_Tool && !Share_Tool.IsValid(platform)) {
					return;
				}
			}
		}
		// Default arguments keep the mask shown but clear its tap handler, so the mask cannot
		// cancel the login or share that is now starting.
		SetMaskViewEnabled();

		string log = string.Empty;
		// First
		if(obj.name.Contains("Platform_First")) {
			if(null == userInfo) {
				platform = PlatformType.SinaWeibo;
				log = "登录界面-新浪微博";
			} else {
				platform = PlatformType.WeChat;
				log = "分享微信";
			}
		}
		// Second
		else if(obj.name.Contains("Platform_Second")) {
			if(null == userInfo) {
				platform = PlatformType.RenRen;
				log = "登录界面-人人网";
			} else {
				platform = PlatformType.WechatMoments;
				log = "分享朋友圈";
			}
		}
		// Third
		else if(obj.name.Contains("Platform_Third")) {
			// for login
			if(null == userInfo) {
				platform = PlatformType.TencentWeibo;
				log = "登录界面-腾讯微博";
			} else {
				platform = (PlatformType)PlayerPrefs.GetInt("selected_platform");
				log = "分享当前社交账号";
			}
		}

		YumSendCount.YumSendMesg(log);

		if(Share_Tool) {
			// for login
			if(null == userInfo) {
				Share_Tool.GetUserInfo(platform);
				// Login gets 10 seconds: LoginTimerStart then calls OnGetUserInfoComplete with
				// "timeout" unless a real result arrives first and stops the timer.
				StartCoroutine("LoginTimerStart");
			} else {
				// for sharing
				string shareText = "邀请你一起来玩乐享餐厅“K球吧”，瞬间实战绿茵场，PK球技比高下！信我的请保持队形！即刻体验：http://m.football.example/football/feeds/index.html";
				// Only Win and InviteFriend replace the text; any other shareType keeps the
				// default invitation text set just above.
				switch (shareType)
				{
				case ShareType.Win:
					if(null != CurrentUserObject.instance.userInfoObj) {
						shareText = "今天做梦也会笑！我在乐享餐厅“K球吧” 抽中了" + prize_name + "，人品好到爆了有木有！欢迎各位同学来蹭人品，来下载足球手游吧：http://m.football.example/football/feeds/index.html";
						// For mobile-credit prizes the Win text is replaced with a fixed wording
						// that does not use prize_name.
						if(prize_name.Contains("话费")) {
							shareText = "今天我在乐享餐厅“K球吧”，抽中了20元话费耶！我得意个笑，得意个笑，今儿手气好到爆！玩桑巴足球手游，赚积分，抽大奖，High爆五周！即刻体验：http://m.football.example/football/feeds/index.html";
						}
					}
					break;

				case ShareType.InviteFriend:
					// A flag on CurrentUserObject.instance.maskObj picks the shorter invitation
					// text, which leaves out the prize mention.
					if(CurrentUserObject.instance.maskObj.disable_share_copywriting) {
						shareText = "邀请你一起来玩乐享餐厅“K球吧”，瞬间实战绿茵场，PK球技比高下！信我的请保持队形！即刻体验：http://m.football.example/football/feeds/index.html";
					} else {
						shareText = "邀请你一起来玩乐享餐厅“K球吧”。瞬间实战绿茵场，PK球技比高下！还有机会抽取智能手机、平板电脑等大奖，周周有奖，High爆五周！信我的请保持队形！即刻体验：http://m.football.example/football/feeds/index.html";
					}					
					break;
				}
				Share_Tool.Share(platform, 
				                 shareText, 
				                 "http://m.football.example/football/feeds.jpg", 
				                 "http://m.football.example/football/feeds/index.html", 
				                 ContentType.Webpage,
				                 null, null, null);
			}
		}
	
		SetSharePanelEnabled(false);
	}

	void Popup_SharePanel()
	{
		// Login Style
		SetMaskViewEnabled(true, false);

		SetSharePlatformAvailableIcons();
		SetPlatFormSelectTitle();
		SetSharePanelEnabled(true);
		// Resets and replays the panel's slide-in tween each time the panel opens.
		TweenPosition position = PlatformPanel.GetComponent<TweenPosition>();
		if(position) {
			position.ResetToBeginning();
			position.PlayForward();
		}
	}
	#endregion

	#region TabBar Item
	public void TabBarItemOnPress(string barName)
	{
		if (string.IsNullOrEmpty (barName))
			return;

		ShowPage (barName);
	}

	IEnumerator AnimStaysFixedTime()
	{
		yield return new WaitForSeconds(10);
		if(null != Bubble) {
			Bubble.SetActive(false);
		}
		if(null != NoticeIcon) {
			NoticeIcon.SetActive(true);
		}
		if(null != Football) {
			Football.SetActive(true);
		}
	}
	
	private void ShowPage (string menuName)
	{
		if(string.IsNullOrEmpty(menuName) || null == Uni_Web_Tool) {
			return;
		}

		// Any open web page is hidden first, because every tab below either shows a native panel
		// or opens a new page.
		Uni_Web_Tool.Hide();

		// common objects
		if(!menuName.Contains("Ranking")) {
			// ranking panel
			SetRankingEnabled(false);
		}
		if(!menuName.Contains("LuckyDraw")) {
			// lucky draw
			SetLuckyDrawEnabled(false);
		}

		// specific panel
		// Homepage
		if(menuName.Contains("Homepage")) {
			// Home, Ranking and LuckyDraw are native views and return here. Only the other names
			// reach the web-page code below.
			SetSolidBackgroundEnabled(false, string.Empty);
			YumSendCount.YumSendMesg("首页-Click");
			return;
		}
		// Ranking
		else if(menuName.Contains("Ranking")) {
			SetSolidBackgroundEnabled(true, "排行榜");
			SetRankingEnabled(true);
			YumSendCount.YumSendMesg("排名-Click");
			return;
		}
		//RaffleTickets
		else if(menuName.Contains("LuckyDraw")) {
			SetSolidBackgroundEnabled(true, "抽奖");
			SetLuckyDrawEnabled(true);
			YumSendCount.YumSendMesg("抽奖-Click");
			return;
		}

		// Other
		float left = 0.115f;
		// Both values scale with screen height and are passed to Uni_Web_Tool.Open as its second
		// and fourth arguments. For example, at a height of 1136, x = (int)130.64 = 130 and width
		// = (int)204.48 = 204.
		int x = (int)(left * Screen.height);
		int y = 0;
		float bottom = 0.18f;
		int width = (int)(bottom * Screen.height);
		int height = 0;
		
		string pageUrl = string.Empty;
		string naviTitle = string.Empty;
		// Rules
		if(menuName.Contains("Rules")) {
			pageUrl = "http://m.football.example/football/rules.html";
			naviTitle = "活动规则";
			YumSendCount.YumSendMesg("规则-Click");
			YumSendCount.YumSendMesg("活动规则PV");
		}
		// Coupon
		else if(menuName.Contains("Coupon")) {
			pageUrl = "http://m.football.example/football/coupon.html";
			naviTitle = "优惠券";
			YumSendCount.YumSendMesg("优惠劵-Click");
			YumSendCount.YumSendMesg("优惠劵PV");
		}

		// show_status false hides both the login button and the logged-in panel while a web page
		// is shown.
		SetSolidBackgroundEnabled(true, naviTitle, false);

		// NetWork support
		if (!NetworkReachable())
			return;

		// open web page
		Uni_Web_Tool.Open(pageUrl, x, y, width, height);
	}
	#endregion

	#region Panel Actives
	/// <summary>
	/// enabled true hides the home visuals and shows the navigation bar and solid field with the
	/// given title; false restores the home view. With show_status true, the login button or the
	/// logged-in panel appears depending on whether userInfoObj is set.
	/// </summary>
	void SetSolidBackgroundEnabled(bool enabled = true, string title = "", bool show_status = true)
	{
		if(null != Logo) {
			Logo.SetActive(!enabled);
		}
		if(null != HomePageView) {
			HomePageView.SetActive(!enabled);
		}
		if(null != Football_Field) {
			Football_Field.SetActive(!enabled);
		}
		if(null != Tips_Forcus_Playcard) {
			Tips_Forcus_Playcard.SetActive(!enabled);
		}
		if(null != Navigation_Bar) {
			Navigation_Bar.SetActive(enabled);
		}
		if(null != Label_Title) {
			Label_Title.text = title;
		}
		if(null != Football_Field_Solid) {
			Football_Field_Solid.SetActive(enabled);
		}
		
		if(show_status) {
			UserInfoObject info = CurrentUserObject.instance.userInfoObj;
			if(null != LoginButton) {
				LoginButton.SetActive(null != info ? false : true);
			}
			if(null != LoginSuccessPanel) {
				LoginSuccessPanel.SetActive(null != info ? true : false);
			}
		} else {
			if(null != LoginButton) {
				LoginButton.SetActive(false);
			}
			if(null != LoginSuccessPanel) {
				LoginSuccessPanel.SetActive(false);
			}
		}
	}

	void SetRankingEnabled(bool enabled = true)
	{
		if(null != Panel_Ranking) {
			Panel_Ranking.SetActive(enabled);
		}
	}

	void SetLuckyDrawEnabled(bool enabled = true)
	{
		if(null != Panel_LuckyDraw) {
			Panel_LuckyDraw.SetActive(enabled);
		}
		if(null != Panel_LuckyDraw_Bars) {
			Panel_LuckyDraw_Bars.SetActive(enabled);
		}
	}

	void SetWarningLoginPanelEnabled (bool enabled = true)
	{
		if(null != WarningLoginPanel) {
			WarningLoginPanel.SetActive(enabled);
		}
	}

	void SetSharePanelEnabled (bool enabled = true)
	{
		if(null != PlatformPanel) {
			PlatformPanel.SetActive(enabled);
		}
	}
	
	void SetLogoutPanelEnabled(bool enabled = true)
	{
		if(uipanel_maskview) {
			// Depth 40 while the logout panel is open and 14 otherwise. Each open call needs a
			// matching close call to restore the depth.
			uipanel_maskview.depth = enabled ? 40 : 14;
		}
		if(null != LogoutPanel) {
			LogoutPanel.SetActive(enabled);
		}
	}
	
	void SetSignInPanelEnabled(bool enabled = true)
	{
		if(null != Panel_SignIn) {
			Panel_SignIn.SetActive(enabled);
		}
	}
	
	void SetSignInSuccessPanelEnabled(bool enabled = true)
	{
		if(null != Panel_SignIn_Success) {
			Panel_SignIn_Success.SetActive(enabled);
		}
	}
	
	void SetSignInLabel()
	{
		UserInfoObject userInfo = CurrentUserObject.instance.userInfoObj;
		if(null == userInfo)
			return;
		
		if(null != Label_Hint_Presented_Score) {
			// The offered bonus is 10 points per friend. For example, friend_count 4 gives "4 …
			// 40" in the hint.
			Label_Hint_Presented_Score.text = "您在“K球吧”有" + userInfo.friend_count + "个好友，\r\n今天可领取" + userInfo.friend_count * 10 + "积分";
		}
	}
	
	void SetPresentedScoreLabel()
	{
		UserInfoObject userInfo = CurrentUserObject.instance.userInfoObj;
		if(null == userInfo)
			return;
		
		if(null != Label_Presented_Score) {
			Label_Presented_Score.text = (userInfo.friend_count * 10).ToString();
		}
	}

	void SetPickupScoreLabel()
	{
		UserInfoObject userInfo = CurrentUserObject.instance.userInfoObj;
		if(null == userInfo)
			return;
		
		if(null != Label_PickUp_Score) {
			Label_PickUp_Score.text = (userInfo.friend_count * 10).ToString();
		}
	}
	
	void SetAvailablePrizePanelEnabled(bool enabled = true)
	{
		if(null != Panel_Available_Prize) {
			Panel_Available_Prize.SetActive(enabled);
		}
	}

	void SetAvailablePrizeLabel(string prize)
	{
		if(null != Label_Hint_Available_Prize) {
			// A null or empty prize name leaves a blank in the sentence.
			Label_Hint_Available_Prize.text = "您有奖品" + (string.IsNullOrEmpty(prize) ? string.Empty : prize) + "尚未领取，\r\n点击确定领取。";
		}
	}

	void SetTotalScoreLabel(int points)
	{
		if(null != Label_Total_Score) {
			Label_Total_Score.text = points.ToString();
		}
	}

	void SetSharePlatformAvailableIcons()
	{
		// At least three icons are needed, because three names are always filled in.
		if(Sprites_icon == null || Sprites_icon.Length < 3)
			return;

		string[] sprites_icon_name = new string[Sprites_icon.Length];
		// Logged out, the icons show login platforms. Logged in, the first two show share targets
		// and the third shows the "login_platform" string saved in PlayerPrefs.
		sprites_icon_name[0] = "sina";
		sprites_icon_name[1] = "renren";
		sprites_icon_name[2] = "tencent";
		UserInfoObject userInfo = CurrentUserObject.instance.userInfoObj;
		if(null != userInfo) {
			sprites_icon_name[0] = "wechat";
			sprites_icon_name[1] = "friendster";
			sprites_icon_name[2] = PlayerPrefs.GetString("login_platform");
		}

		for(int i = 0; i < Sprites_icon.Length; i++) {
			Sprites_icon[i].spriteName = sprites_icon_name[i];
			Sprites_icon[i].MakePixelPerfect();
		}
	}

	void SetPlatFormSelectTitle()
	{
		if(Label_Title_Plateform_Select) {
			Label_Title_Plateform_Select.text = (null != CurrentUserObject.instance.userInfoObj ? " 我要去炫耀！ " : "选择社交平台登录");
		}
	}

	/// <summary>
	/// boxDisabled true clears the mask's click function name. false routes mask taps to
	/// OnShareCanceld, which is used only while the share panel is open.
	/// </summary>
	void SetMaskViewEnabled(bool enabled = true, bool boxDisabled = true)
	{
		if(null == Panel_MaskView) {
			return;
		}
		Panel_MaskView.SetActive(enabled);

		if(MaskEvent) {
			MaskEvent.functionName = boxDisabled ? string.Empty : "OnShareCanceld";
		}
	}
	#endregion

	#region Input of Lucky
	public void OnGiveupClicked()
	{
		SetLuckyContactPanelEnabled(false);
		SetMaskViewEnabled(false, true);
		
		// Set before the request so that LoadingDidFinished and DidFailWithError know the discard
		// call was the one that ended.
		request_item = RequestItem.DoDiscardPrize;
		DoDiscardPrize();
	}
	
	public void OnSubmitClicked()
	{
		if(!Input_Contac_Info)
			return;
		
		// userInfoObj must be set here, and its prize name decides whether the entry is checked as
		// a mobile number or as an email address.
		string prize_name = CurrentUserObject.instance.userInfoObj.prize_name;
		
		bool by_mobile = prize_name.Contains("话费");
		string content = Input_Contac_Info.label.text;
		bool invalid = by_mobile ? !ToolObject.Check_Mobile(content) : !ToolObject.Check_Email(content);
		if(invalid) {
			// Invalid input is replaced in the label by an error prompt, and nothing is sent.
			Input_Contac_Info.label.text = "您的输入有误，请重新输入！";
			return;
		}
		
		// NetWork support
		if (!NetworkReachable())
			return;
		
		request_item = RequestItem.DoLuckyContact;

		// Exactly one contact field is filled: the phone for mobile-credit prizes and the email
		// otherwise. The other is sent as an empty string.
		DoLuckyContact(by_mobile ? string.Empty : content, by_mobile ? content : string.Empty);		
	}
	
	void SetKeyboardType(bool emailType = true)
	{
		if(null == Input_Contac_Info) {
			return;
		}
		
		if(emailType) {
			Input_Contac_Info.keyboardType = UIInput.KeyboardType.EmailAddress;
		} else {
			Input_Contac_Info.keyboardType = UIInput.KeyboardType.NumberPad;
		}
	}
	
	void ResetInputField(string default_text)
	{
		if(Input_Contac_Info) {
			// Sets the placeholder in grey (184 out of 255 per channel) and the prompt text.
			Input_Contac_Info.label.color = new Color(184 / 255.0f, 184 / 255.0f, 184 / 255.0f);
			Input_Contac_Info.label.text  = default_text;
		}
	}
	
	void SetLuckyContactPanelEnabled(bool enabled = true)
	{
		if(null != Panel_Lucky_Contact) {
			Panel_Lucky_Contact.SetActive(enabled);
		}
		
		// Closing clears the input and hint so the next claim starts empty. Opening needs
		// userInfoObj and builds the hint from its prize name.
		if(!enabled) {
			if(Input_Contac_Info) {
				Input_Contac_Info.label.text = string.Empty;
				Input_Contac_Info.value = string.Empty;
			}
			if(Label_Hint_Lucky_Text) {
				Label_Hint_Lucky_Text.text = string.Empty;
			}
		} else {
			string display_text_hint = string.Empty;
			string display_text_default = string.Empty;
			string prize = CurrentUserObject.instance.userInfoObj.prize_name;
			if(prize.Contains("话费")) {
				// The colour codes in square brackets are markup for the label and are not shown
				// as text.
				display_text_hint = "[3b2500]恭喜您抽中[f6a700] ¥20[-] 话费，请正确填写\r\n手机号码，以便我们及时为您充值。[-]";
				display_text_default = "请输入您的手机号码";
			} else {
				display_text_hint = "[3b2500]恭喜您抽中[f6a700] " + (string.IsNullOrEmpty(prize) ? string.Empty : prize) + "[-]，请正确填写\r\n电子邮箱地址，以便我们通知您领奖。[-]";
				display_text_default = "请输入您的电子邮箱地址";
			}
			
			if(Label_Hint_Lucky_Text) {
				Label_Hint_Lucky_Text.text = display_text_hint;
			}
			
			ResetInputField(display_text_default);
		}
	}
	
	void SetSubmitResult(bool success = true)
	{
		if(success) {
			SetSubmitSuccessPanelEnabled(true);
		}
	}
	
	void SetSubmitSuccessPanelEnabled(bool enabled = true)
	{
		if(null != Panel_Submit_Success) {
			Panel_Submit_Success.SetActive(enabled);
		}
		
		if(null == Label_Submit_Success)
			return;
		
		string text = string.Empty;
		// Disabling leaves the label empty. Enabling picks the wording for a mobile-credit prize
		// or an email-notified prize.
		if(enabled) {
			string prize = CurrentUserObject.instance.userInfoObj.prize_name;
			if(prize.Contains("话费")) {
				text = "主办方将在1个月内，为该手机号码充入\r\n20元话费，请您留意查看话费余额。";
			} else {
				text = "主办方将在10个工作日内，通过电子邮件\r\n的方式通知获奖者，请您留意查看。";
			}
		}
		Label_Submit_Success.text = text;
	}

	#endregion

	#region Login, Logout method
	public void OnGetUserInfoComplete(object obj)
	{
		// Stops the 10-second login timeout. When it fires, the timer itself calls here with the
		// string "timeout".
		StopCoroutine("LoginTimerStart");

		if(obj is UserObject) {
			CurrentUserObject.instance.userObj = obj as UserObject;
		}

		SetMaskViewEnabled(false, true);

		if(auto_login) {
			if(homepage_camera)
				homepage_camera.enabled = true;
			SetUpdatingPanelEnabled(false);
		}

		// Any string (an error or "timeout") means login failed, so the stored user is cleared and
		// no server login is sent.
		if(obj is string) {
			CurrentUserObject.instance.userObj = null;
			return;
		}

		Login(CurrentUserObject.instance.userObj);
	}

	public void OnShareComplete(string error)
	{
		SetMaskViewEnabled(false, true);

		if(string.IsNullOrEmpty(error) || !error.Equals("success")) {
			return;
		}

		YumSendCount.YumSendMesg("分享成功");

		if(NotifyObjects == null || NotifyObjects.Length < 2)
			return;

		if(shareType == ShareType.Win)
			NotifyObjects[1].SendMessage("ShareFinished", SendMessageOptions.DontRequireReceiver);
	}

	public void LoginComplete()
	{
		UserInfoObject info = CurrentUserObject.instance.userInfoObj;
		if(null == info)
			return;

		if(auto_login) {
			// Only after an automatic login: a pending prize takes priority, and the sign-in bonus
			// panel opens only when no prize is waiting.
			if(info.enabled_prize) {
				SetAvailablePrizeLabel(info.prize_name);
				SetAvailablePrizePanelEnabled(true);
				SetMaskViewEnabled(true, true);

			} else if(info.first_login_today && info.friend_count > 0) {
				SetSignInLabel();
				SetPickupScoreLabel();
				SetSignInPanelEnabled(true);
				SetMaskViewEnabled(true, true);
			}
		}

		ShowLoginSuccessPanel();
		SetTotalScoreLabel(CurrentUserObject.instance.userInfoObj.total_points);

		if(NotifyObjects == null || NotifyObjects.Length <= 0) 
			return;

		for(int i = 0; i < NotifyObjects.Length; i++) {
			NotifyObjects[i].SendMessage("LoginFinished", SendMessageOptions.DontRequireReceiver);
		}

		// Points saved locally under "s_p" and "s_t" are sent only when "s_p" is below 200. Both
		// keys are deleted either way, so they are used at most once.
		if(PlayerPrefs.HasKey("s_p")) {
			if(PlayerPrefs.GetInt("s_p") < 200) {
				NetMedium.request_item = RequestItem.DoPontsRecovery;
				NetMedium.DoAddPoints(PlayerPrefs.GetInt("s_t"), PlayerPrefs.GetInt("s_p"));
			}
			PlayerPrefs.DeleteKey("s_p");
			PlayerPrefs.DeleteKey("s_t");
		}

		// Starts the paged friend sync that ends in OnListFriendsComplete.
		GetFriendList();
	}

	IEnumerator Auto_Login()
	{
		// The 2-second delay comes before the platform is read, and the stored status is checked
		// again in case the user logged out in between.
		yield return new WaitForSeconds(2.0f);

		int login_status = PlayerPrefs.GetInt("login_status");
		if(login_status != 0) {
			PlatformType platform = PlatformType.SinaWeibo;
			platform = (PlatformType)PlayerPrefs.GetInt("selected_platform");
			Share_Tool.GetUserInfo(platform);
		}
	}

	void ShowLoginSuccessPanel()
	{
		UserObject user = CurrentUserObject.instance.userObj;
		if(null == user) {
			return;
		}

		if(null != LoginSuccessPanel) {
			LoginSuccessPanel.SetActive(true);
		}
		if(Label_User_Name && !string.IsNullOrEmpty(user.user_name)) {
			Label_User_Name.text = user.user_name;
		}
		if(!string.IsNullOrEmpty(user.image_url) && null != Texture_Head) {
			// The head image loads asynchronously into Texture_Head through the Custom_GameObject
			// wrapper.
			Custom_GameObject custom_go = new Custom_GameObject(string.Empty);
			custom_go.gameObject = Texture_Head;
			StartCoroutine(NetworkHelper.DownloadAsset(user.image_url, AssetType.AT_UITexture, custom_go, null));
		}
		if(null != LoginButton) {
			LoginButton.SetActive(false);
		}
	}

	void Login(UserObject user)
	{
		PlatformType platform = PlatformType.SinaWeibo;
		platform = (PlatformType)PlayerPrefs.GetInt("selected_platform");

		// Maps the stored platform to a server code: SinaWeibo 1, TencentWeibo 2, RenRen 3. Any
		// other platform keeps 1.
		int login_by = 1;
		switch (platform) {
		case PlatformType.SinaWeibo:
			login_by = 1;
			break;
		case PlatformType.RenRen:
			login_by = 3;
			break;
		case PlatformType.TencentWeibo:
			login_by = 2;
			break;
		default:
			break;
		}

		if(NetMedium) {
			NetMedium.request_item = RequestItem.DoLogin;
			NetMedium.DoLogin(login_by, user.user_id, user.user_name, user.image_url);
		}
	}

	void Logout()
	{
		if(Share_Tool) {
			PlatformType platform = PlatformType.SinaWeibo;
			platform = (PlatformType)PlayerPrefs.GetInt("selected_platform");

			Share_Tool.RemoveAccount(platform);
		}

		if(NetMedium) {
			NetMedium.request_item = RequestItem.DoLoginOut;
			NetMedium.DoLoginOut();
		}
	}

	void GetFriendList()
	{
		int login_status = PlayerPrefs.GetInt("login_status");
		// If login status is logout, do nothing
		if(login_status == 0) {
			return;
		}

		// A new list is started for this sync, and OnListFriendsComplete adds every page to it.
		friends = new ArrayList();

		PlatformType platform = PlatformType.SinaWeibo;
		platform = (PlatformType)PlayerPrefs.GetInt("selected_platform");
		
		int next = platform == PlatformType.RenRen ? 1 : 0;
		// renren pages start from 1, the others from 0
		// 30 friends every time

		if(Share_Tool) {
			Share_Tool.ListFriends(platform, next, 30);
		}
	}

	public void OnListFriendsComplete(object info)
	{
		// should return friend list
		if(info is string) {
			// ERROR or time out
			return;
		}

		// A successful result is a Hashtable holding "friends" (List<UserObject>), "hasNext" and
		// "next".
		Hashtable result = info as Hashtable;

		List<UserObject> friend_list = (List<UserObject>)result["friends"];

		for(int i = 0; i < friend_list.Count; i++) {
			UserObject user = friend_list[i];
			Hashtable friend = new Hashtable(3);
			// Empty fields are left out of the friend record instead of being stored as empty
			// strings.
			if(!string.IsNullOrEmpty(user.user_id)) {
				friend.Add("socialUserId", user.user_id);
			}
			if(!string.IsNullOrEmpty(user.user_name)) {
				friend.Add("socialUserNickName", user.user_name);
			}
			if(!string.IsNullOrEmpty(user.image_url)) {
				friend.Add("imgUrl", user.image_url);
			}
				
			friends.Add(friend);
			friend = null;
		}

		int hasNext = System.Convert.ToInt32(result["hasNext"]);
		// hasNext 0 marks the last page, so the whole list is sent once and then released.
		// Otherwise the next page is requested, also 30 at a time, from the index in "next".
		if(hasNext == 0) {
			SynFriendList(friends);
			friends.Clear();
			friends = null;
			result = null;
			info = null;
			return;
		}

		int next = System.Convert.ToInt32(result["next"]);
		if(hasNext != 0 && Share_Tool) {
			PlatformType platform = PlatformType.SinaWeibo;
			platform = (PlatformType)PlayerPrefs.GetInt("selected_platform");
			Share_Tool.ListFriends(platform, next, 30);
		}
	}

	void SynFriendList(ArrayList friend_list)
	{
		if(NetMedium) {
			NetMedium.request_item = RequestItem.SynFriends;
			NetMedium.DoSynFriends(friend_list);
		}
	}
	#endregion

	#region user sign in
	void SignIn()
	{
		if(NetMedium) {
			NetMedium.request_item = RequestItem.DoAddPoints;
			UserInfoObject info = CurrentUserObject.instance.userInfoObj;
			// Sign-in adds friend_count × 10 points with the first argument 3. For example, 5
			// friends add 50 points, and with no userInfoObj the request adds 0.
			NetMedium.DoAddPoints(3, null != info ? info.friend_count * 10 : 0);
		}
	}

	void OnUserAddPointsComplete()
	{
		if(null == CurrentUserObject.instance.userInfoObj)
			return;
		
		SetTotalScoreLabel(CurrentUserObject.instance.userInfoObj.total_points);
		
		// Refreshes the total and the awarded amount before the success panel opens, so the panel
		// shows the new values.
		SetPresentedScoreLabel();
		SetSignInSuccessPanelEnabled(true);
	}
	#endregion
	
	void DoDiscardPrize()
	{
		// Both prize requests pass this component as the delegate, and the result comes back
		// through LoadingDidFinished or DidFailWithError.
		StartCoroutine(NetworkHelper.GetDataFromURL(Interface.TORMENEX_Football_Interface.URL_Discard_Prize(), FormatModelObject.ObjectType.UnHandled, null, null, this));
	}
	
	void DoLuckyContact(string email, string telephone)
	{
		StartCoroutine(NetworkHelper.PostJSONDataToURL(Interface.TORMENEX_Football_Interface.URL_LuckyContact(), 
		                                               Interface.TORMENEX_Football_Interface.LuckyContact(email, telephone), 
		                                               FormatModelObject.ObjectType.UnHandled, 
		                                               null, null, this));
	}
	
	#region NetWork loading method
	public void DidFailWithError(string error)
	{
		ToolObject.StopActivityIndicator();
		// The contact form stays open with the entry, to be sent again.
		if(request_item == RequestItem.DoLuckyContact)
			ShowNetworkErrorMessage();
	}
	public void LoadingDidFinished()
	{
		ToolObject.StopActivityIndicator();
		
		// A discard needs no follow-up. A successful contact submission closes the form, which
		// clears it, and shows the success panel.
		switch (request_item)
		{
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
	
	// check network
	bool NetworkReachable()
	{
		// Every network action checks here first, so an offline tap shows Network_Error_Box
		// instead of starting a request.
		bool reachable = ToolObject.NetworkReachable();
		if (!reachable)
			ShowNetworkErrorMessage();
		return reachable;
	}
	
	void ShowNetworkErrorMessage()
	{
		if(null != Network_Error_Box) {
			Network_Error_Box.SetActive(true);
		}
	}

	void SetUpdatingPanelEnabled(bool enabled = true)
	{
		if(null != Panel_Updating) {
			Panel_Updating.SetActive(enabled);
		}
	}
	#endregion

	#region Application Pause & Resume
	void OnApplicationPause(bool paused)
	{
		// Pause
		if (paused) {
			// Records when the app went into the background.
			inactive_day = System.DateTime.Now.Day;
			inactive_hour = System.DateTime.Now.Hour;
		}

		// Resume
		if(!paused) {
			int day = System.DateTime.Now.Day;
			int hour = System.DateTime.Now.Hour;
			// Resuming within the same day and hour skips re-login. For example, paused on day 5
			// at hour 14 and resumed at 14:59 is skipped, while resuming at 15:01 logs in again
			// when the stored status is nonzero.
			if(day == inactive_day && inactive_hour == hour)
				return;
			
			int login_status = PlayerPrefs.GetInt("login_status");
			if (login_status != 0) {
				auto_login = true;
				StartCoroutine(Auto_Login());
			}
		}
	}
	#endregion

	#region Login Timer
	IEnumerator LoginTimerStart()
	{
		yield return new WaitForSeconds(10f);
		// Passes a string, so OnGetUserInfoComplete treats it as a failed login.
		OnGetUserInfoComplete("timeout");
	}
	#endregion
}
