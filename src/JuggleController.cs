/*
 * Runs a camera-driven juggling round and the score, login and share screens around it. WebCamera
 * opens the device camera and, after a delay, shows the start button; JuggleStart then sets
 * GamePlay, and Update moves the ball each frame, counting a kick when the phone is held still and
 * the brightness of the camera band under the ball's lane changes. When the ball drops to y -1 or
 * below, JuggleKickComplete locks play through game_status and opens a fail, good or perfect box
 * chosen by juggle_count. Those boxes lead into platform login or sharing through Share_Tool and
 * into point uploads through NetMedium, and public handlers such as LoginComplete,
 * OnGetUserInfoComplete and OnShareComplete take up the results. Fields such as juggle_count,
 * total_score, shareType and user_login, together with the current user object in DataModels,
 * carry the state between these steps.
 */
using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;

public class JuggleController : MonoBehaviour 
{	
	/// <summary>
	/// Shows the live camera image; Update assigns cameraTexture to its material every frame and
	/// turns it to match the screen orientation.
	/// </summary>
	public MeshRenderer BG;
	
	public Transform FootBall;
	
	public UILabel Label_Total_Score;
	public UISprite Sprite_Foot;
	
	public GameObject Hint_Different_Color;
	
	/// <summary>
	/// Live camera feed, null until WebCamera has permission and a device; GetGrayscale samples it
	/// for kick detection.
	/// </summary>
	private WebCamTexture cameraTexture;
	private string cameraName;
	
	
	private WebCamTexture cameraTexture_b;
	private string cameraName_b;
	
	
	/// <summary>
	/// Set once WebCamera has started the camera and waited three seconds; Update checks for kicks
	/// only after that.
	/// </summary>
	private bool isPlay;
	private Vector3 MovePost = new Vector3(0, 3, 0); //目标位置
	private bool  GamePlay; //颠球游戏
	/// <summary>
	/// Lets Update move the ball; TiQiu sets it and ShowRestartButton clears it, which freezes the
	/// ball in place.
	/// </summary>
	private bool GameStart; //颠球开始
	private float MoveSpeed; //足球移动速度
	/// <summary>
	/// 0 lets Update run the round; SetJuggleDisabled(true) sets 100, which makes Update return
	/// right after the background refresh. Only JuggleRestart, or SetJuggleDisabled while GamePlay
	/// is false, puts it back to 0.
	/// </summary>
	private int game_status;

	/// <summary>
	/// Added to the ball's z rotation every frame, between -22 and 22, set by TiQiu and zeroed by
	/// ShowRestartButton.
	/// </summary>
	private float BallRotation; //足球旋转
	
	/// <summary>
	/// Last frame's average brightness for the three camera bands, indexed 0 to 2 like
	/// GetGrayscale; Update compares the watched band against it, then refreshes all three.
	/// </summary>
	private float[] OldGray;
	
	/// <summary>
	/// Points shown in the header. For a logged-in user it is reloaded from the server's
	/// total_points; for a guest it counts up with kicks and is cleared when the guest declines to
	/// log in.
	/// </summary>
	private int total_score;
	
	public GameObject AskQuitMsgbox;
	
	/// <summary>
	/// Kicks in the current round, including the launch kick that TiQiu counts at start; it decides
	/// fail, good or perfect and the points uploaded.
	/// </summary>
	private int juggle_count;
	private bool OneShut; ///只能触踢一次
	/// <summary>
	/// Lane of the falling ball, -1, 0 or 1. It picks the target x (times 2), the foot sprite x
	/// (times 170) and which camera band (0, 1 or 2) is watched for a kick.
	/// </summary>
	private int MoveStatus; //移动状态
	/// <summary>
	/// Squared magnitude of last frame's acceleration; a kick only counts while this changes by
	/// less than 0.1 between frames, that is while the phone is held nearly still.
	/// </summary>
	private float OldAcc; //陀螺仪加速度
	
	//摄像机的最大X值
	private int B_W;
	//摄像机的最大Y值
	private int B_H;
	
	/// <summary>
	/// Chooses the share text and what OnShareComplete does: NewFootball uploads points,
	/// InviteFriend reopens the ranking, and None does neither.
	/// </summary>
	private DataModels.ShareType shareType = DataModels.ShareType.None;
	
	/// <summary>
	/// Rounds below rule_good fail, rounds from rule_good up to rule_perfect - 1 are good, and
	/// rule_perfect or more are perfect.
	/// </summary>
	private int rule_good = 3; //规则常量 Good
	private int rule_perfect = 50; //规则常量 Perfect
	
	/// <summary>
	/// True when login was started from the header button; then LoginComplete does not upload the
	/// round's kicks. The right button in OnGameEndButtonClicked clears it.
	/// </summary>
	private bool user_login = false; //是否为登录操作
	
	public GameObject StartButton; //游戏开始
	public GameObject RestartButton; //再次游戏
	public UIPanel uipanel_maskview;
	public GameObject MaskView;
	
	/// <summary>
	/// Tap handler of the mask overlay; SetJuggleDisabled points it at OnShareCanceld or at
	/// nothing.
	/// </summary>
	public UIButtonMessage MaskEvent;
	
	//*********************const warning mission*************************/
	public GameObject FailBox;//失败
	public GameObject Icon_Fail;//失败图标
	public UILabel Label_Fail;
	public GameObject Icon_Burger;//赠送汉堡
	
	public GameObject SuccessBox; //颠球成功
	
	public UILabel Label_Lucky_Score;
	public UILabel Label_Message_Title;
	
	public GameObject Layout_Score_Good;
	public GameObject Juggle_Good_Login;
	public GameObject Juggle_Good_Not_Login;
	
	public UILabel Label_GoodJob_Score;
	public UILabel ButtonLabel_GoodJob_Left;
	public UILabel ButtonLabel_GoodJob_Right;
	
	//Perfect 状态
	public GameObject Layout_Score_Perfect;
	public GameObject Juggle_Perfect_Login;
	public GameObject Juggle_Perfect_Normal;
	public GameObject Juggle_Perfect_Game_Closed;
	public Transform ButtonAction;
	public UILabel Label_Perfect_Score;
	public UILabel ButtonLabel_Perfect_Left;
	public UILabel ButtonLabel_Perfect_Right;
	
	public Transform MessageBox;
	
	public GameObject SharePanel; //分享面板
	public GameObject PlatformPanel; //平台选择
	
	/// <summary>
	/// Platform buttons whose sprites SetSharePlatformAvailableIcons switches between login
	/// platforms and share platforms.
	/// </summary>
	public UISprite[] Sprites_icon;
	
	public UILabel Label_Title_Plateform_Select; //社交平台选择标题
	public UILabel Label_Score_Share_Result; //分享面板 - 分享成功 - 积分
	
	public ShareTool Share_Tool;
	
	public AudiosController Audios_Manager;
	
	public GameObject Network_Error_Box; //网络错误
	
	public GameObject Panel_ShareSuccess; //分享发送成功面板
	
	/*----------------------积分排行楼层--------------------------*/
	public GameObject RankingPanel; //排行面板(分享后)
	
	public GameObject Ranking_Background;
	public GameObject Ranking_Background_Bottom;
	
	public GameObject Ranking_NavigationBar;
	public UIPanel Panel_NavigationBar;
	
	public GameObject OverFellowPanel; //超越机器人面板
	public GameObject Button_Action;
	
	public UILabel Label_Cur_User_Name; //已登录用户名
	public UILabel Label_Score_CurUser; //已登录用户积分
	public GameObject Texture_Cur_User; //已登录用户头像
	public UILabel Label_Cur_User_Rank;
	
	public UILabel Label_Fellow_Name; //超越用户姓名
	public UILabel Label_Score_Fellow; //超越用户积分
	public GameObject Texture_Fellow; //超越用户头像
	
	public UILabel Label_Fellow_Rank;
	
	public GameObject RankingList; //积分列表
	/*----------------------积分排行楼层end--------------------------*/
	
	/************************* Level Up ******************/
	public Animation animator_levelup;
	
	/*************************** Login *******************/
	public NetworkMedium NetMedium;
	public GameObject LoginButton;
	/*************************** Login ********************/
	
	/*---------------Login Succes Panel------------------*/
	public GameObject LoginSuccessPanel; //程序默认开始界面，登录成功界面
	public UILabel Label_User_Name;
	public GameObject Texture_Head;
	
	public GameObject LogoutPanel;
	/*---------------Login Succes Panel------------------*/
	
	
	/*--------------------------- SELF FUNCTION --------------------------*/
	// Use this for initialization
	void Start ()
	{
		// The coroutine waits for camera permission, so the camera and the start button arrive
		// later than the rest of Start.
		StartCoroutine (WebCamera());
		
		// Keeps the screen awake while the scene runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		juggle_count = 0;
		// One slot per camera band read by GetGrayscale.
		OldGray = new float[3];
		
		// The foot hint stays hidden until the ball turns to fall into a lane.
		Sprite_Foot.alpha = 0;
		
		// Screens taller than 960 pixels shift the share panel 28 units down and put the ranking
		// panel and its action button at fixed heights.
		if(Screen.height > 960)
		{
			if(null != SharePanel)
			{
				Vector3 pos = SharePanel.transform.localPosition;
				SharePanel.transform.localPosition = new Vector3(pos.x,pos.y-28,pos.z);
			}
			
			if(null != RankingPanel)
			{
				RankingPanel.transform.localPosition = new Vector3(0,60,0);
			}
			
			if(null != Button_Action)
			{
				Button_Action.transform.localPosition = new Vector3(0,-120,0);
			}
		}
		
		// A logged-in user starts from the stored total; a guest starts from 0.
		if(null != DataModels.CurrentUserObject.instance.userInfoObj)
		{
			total_score = DataModels.CurrentUserObject.instance.userInfoObj.total_points;
			SetTotalScoreLabel(total_score);
		}
		
		DataModels.UserInfoObject userinfo = DataModels.CurrentUserObject.instance.userInfoObj;
		
		// Shows the user name and head picture and hides the login button.
		if(null != userinfo)
		{
			ShowLoginSuccessPanel();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The back key stops the camera before loading the Homepage scene through
		// Loading_Sequencer.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(null != cameraTexture) cameraTexture.Stop();//关闭摄像机
			DataModels.LoadingSequencerObject.instance.seneName = "Homepage"; 
			Application.LoadLevel("Loading_Sequencer");
		}
		
		Vector3 angles = BG.transform.localEulerAngles;
		// Portrait turns the camera image to 270 degrees, LandscapeLeft to 0 and LandscapeRight to
		// 180; any other orientation keeps the last angle.
		if(Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
		{
			BG.transform.localEulerAngles = new Vector3(angles.x, angles.y, 270);
		}
		else if(Screen.orientation == ScreenOrientation.LandscapeLeft)
		{
			BG.transform.localEulerAngles = new Vector3(angles.x, angles.y, 0);
		}
		else if(Screen.orientation == ScreenOrientation.LandscapeRight)
		{
			BG.transform.localEulerAngles = new Vector3(angles.x, angles.y, 180);
		}
		
		// Reassigned every frame, so the material picks up cameraTexture as soon as WebCamera
		// creates it.
		BG.material.mainTexture = cameraTexture;
		
		// A locked state (100) skips kick checks, ball movement and the end-of-round check below,
		// which also keeps JuggleKickComplete from running twice for one fall.
		if(game_status != 0)
		{
			return;
		}
		
		// The kick and movement block needs both the camera delay to have passed and a started
		// round; below y -1 the ball has landed and only the end check further down applies.
		if (isPlay && GamePlay)
		{
			//颠球开始
			if (FootBall.position.y > -1)
			{
				if (!OneShut)//可碰撞
				{
					// Kicks count only while the ball is between y -1 and 1, the low part of its
					// path.
					if (FootBall.position.y < 1) //足球进入相应区域时才判定碰踩
					{
						if (Mathf.Abs(Input.acceleration.sqrMagnitude - OldAcc) < 0.1) //这个值越小，检测跳动越灵敏，但不能太小，适当就行。
						{
							//检查中部
							if (MoveStatus == 0 && Mathf.Abs(GetGrayscale(1) - OldGray[1]) > 0.02)
							{
								// A band counts as kicked when its average brightness moves by
								// more than 0.02 on the 0 to 1 grayscale since last frame. Lane 0
								// watches band 1, lane -1 band 0 and lane 1 band 2.
								TiQiu();
							}
							else if (MoveStatus == -1 && Mathf.Abs(GetGrayscale(0) - OldGray[0]) > 0.02)
							{
								TiQiu();
							}
							else if (MoveStatus == 1 && Mathf.Abs(GetGrayscale(2) - OldGray[2]) > 0.02)
							{
								TiQiu();
							}
						}
					}
				}
			
				//足球运动控制
				if(GameStart)
				{
					// MoveTowards never overshoots, so the ball ends exactly on MovePost, which
					// the equality test below depends on.
					FootBall.position = Vector3.MoveTowards (FootBall.position, MovePost, Time.deltaTime * MoveSpeed);
					FootBall.Rotate(0, 0, BallRotation);
					// Scale grows with height: y 3 gives 3.0, y 0 gives 1.2 and y -1 gives 0.6.
					FootBall.localScale = Vector3.one * ((FootBall.position.y + 2) * 0.6f);
				}
				
			
				// The ball picks a lane and falls only after a kick has carried it up to (0,3,0);
				// at the bottom target OneShut is false, so this does not fire there.
				if (FootBall.position == MovePost && OneShut)
				{
					// Integer Random.Range excludes the upper bound, so this yields -1, 0 or 1.
					MoveStatus = Random.Range(-1, 2);
					if (MoveStatus == 2)
						MoveStatus = 1;
					// The ball falls toward y -2, so it passes y -1 and ends the round unless a
					// kick in the y -1 to 1 window sends it back up. Example: lane -1 targets
					// (-2,-2,0) and puts the foot at x -170.
					MovePost = new Vector3(MoveStatus * 2, -2, 0); //终点
					Sprite_Foot.transform.localPosition = new Vector3(MoveStatus * 170,Sprite_Foot.transform.localPosition.y,Sprite_Foot.transform.localPosition.z); //脚坐标
					OneShut = false; //可重新碰顶
					Sprite_Foot.alpha = 1; //显示脚
				}
				
				// Baselines are refreshed every frame, so detection compares consecutive frames
				// rather than a fixed start image.
				OldGray[0] = GetGrayscale(0);
				OldGray[1] = GetGrayscale(1);
				OldGray[2] = GetGrayscale(2);
				OldAcc = Input.acceleration.sqrMagnitude;
			}
			
		}
		
	
		// This check sits outside the isPlay branch; the game_status guard above keeps it from
		// repeating once the round locks.
		if (GamePlay)
		{
			if (FootBall.position.y <= -1) //小球落地
			{
				YumSendCount.YumSendMesg("颠球结束");
				JuggleKickComplete();
			}
			
		}
	}
	
	/// <summary>
	/// Registers a kick: it sends the ball back up to (0,3,0) at speed 3, draws a random spin,
	/// hides the foot and counts the kick in both juggle_count and total_score. JuggleStart and
	/// JuggleRestart call it too, so the launch counts as the first kick of each round.
	/// </summary>
	private void TiQiu()
	{
		MovePost = new Vector3(0, 3, 0); //终点
		MoveSpeed = 3; //移动速度
		// OneShut blocks further kicks until the ball has reached the top and turned to fall.
		OneShut = true;
		
		// Dividing by 100000.0f scales the draw into a 0 to 1 fraction before multiplying by 22.
		BallRotation = (ToolObject.RandomValue(0,100000) / 100000.0f) * 22;
		// Either way round, at random.
		BallRotation = ToolObject.RandomValue(0,1) == 0 ? -1 * BallRotation:BallRotation;
		
		GameStart = true;
		
		Sprite_Foot.alpha = 0;
		
		juggle_count ++;
		total_score ++;
		
		SetTotalScoreLabel(total_score);
		
		PlayAudio(DataModels.SoundType.Juggle_KickSuccess);
	}
	
	//返回中间画面的亮度
	float GetGrayscale(int index)
	{
		// Reads the right half of the frame (x from B_W, width B_W) in the horizontal third chosen
		// by index, counted from the texture's bottom row. Example for a 256x256 feed: B_W is 128
		// and B_H is 85, so index 1 covers x 128 to 255 and y 85 to 169. The method needs B_W and
		// B_H from WebCamera and returns the mean Color.grayscale, from 0 to 1.
		Color[] pixels = cameraTexture.GetPixels(B_W, index * B_H, B_W, B_H);
		float gray = 0.0f;
		foreach (var pixel in pixels)
		{
			gray += pixel.grayscale;
		}
		return gray / pixels.Length;
	}
	
	IEnumerator WebCamera()
	{
		// Asks for camera and microphone together; if the check below fails, nothing else runs,
		// the camera stays null and the start button stays hidden.
		yield return Application.RequestUserAuthorization(UserAuthorization.WebCam | UserAuthorization.Microphone);

		if (Application.HasUserAuthorization(UserAuthorization.WebCam | UserAuthorization.Microphone))
		{

	        WebCamDevice[] devices = WebCamTexture.devices;
	        // Uses the first listed device.
	        cameraName = devices[0].name;
			
			/************************* 2K/512P 屏做特殊处理 **********************************/
			if(Screen.height > 960)
			{
				// Tall screens request 512x512 at 15 fps and others 256x256 at 12 fps. The size
				// also sets B_W and B_H, and so how many pixels GetGrayscale averages.
				cameraTexture = new WebCamTexture(cameraName,512,512,15);
			}
			else
			{
				cameraTexture = new WebCamTexture(cameraName,256,256,12); //手机摄像机图像尺寸调小些
			}
			/************************* 2K/512P 屏做特殊处理 **********************************/
			
			cameraTexture.Play();
			
			// Three seconds pass before kicks are checked and before the start button shows.
			yield return new WaitForSeconds(3);
			
			isPlay = true;
			 
			
			//游戏前显示Start Button
			if(null != StartButton)
			{
				StartButton.SetActive(true);
			}
			
			// The frame is split into two halves across and three bands down, taken from the
			// running texture's size.
			B_W = cameraTexture.width / 2;
			B_H = cameraTexture.height / 3;
		}
	}
	
	//*********************const warning mission*************************/
	
	void JuggleStart(GameObject obj)
	{
		// Start-button handler: hides the sender and the colour hint, turns on GamePlay and
		// launches the ball with a first kick.
		YumSendCount.YumSendMesg("颠球开始");
		
		if(null != obj)
		{
			obj.SetActive(false);
		}
		
		if(null != Hint_Different_Color)
		{
			Hint_Different_Color.SetActive(false);
		}
		
		GamePlay = true;
		
		PlayAudio(DataModels.SoundType.Juggle_GameStart);
		
		TiQiu();
	}
	
	/// <summary>
	/// Puts the ball back at the origin with scale 1, resets the lane and the round count, unlocks
	/// play with game_status 0 and launches again. A guest's header total restarts from 0, while a
	/// logged-in user keeps the server total.
	/// </summary>
	void JuggleRestart(GameObject obj)
	{
		YumSendCount.YumSendMesg("颠球开始");
		
		if(null != obj)
		{
			obj.SetActive(false);
		}
		
		FootBall.position = Vector3.zero;
		FootBall.localScale = Vector3.one;
		MoveSpeed = 0;
		
		MoveStatus = 0;
		
		Sprite_Foot.alpha = 0;
		
		if(null == DataModels.CurrentUserObject.instance.userInfoObj)
		{
			total_score = 0;
		}
		
		juggle_count = 0;
		SetTotalScoreLabel(total_score);
		
		game_status = 0;
		
		GamePlay = true;
		
		TiQiu();
		
		PlayAudio(DataModels.SoundType.Juggle_GameStart);
	}
	
	/// <summary>
	/// Runs when play is unlocked while a round is underway: after 0.3 s it stops the spin and
	/// movement and shows the restart button. Update stays locked until JuggleRestart.
	/// </summary>
	IEnumerator ShowRestartButton()
	{
		yield return new WaitForSeconds(0.3f);
		BallRotation = 0;
		GameStart = false;
		
		if(null != RestartButton)
		{
			RestartButton.SetActive(true);
		}
	}
	
	/// <summary>
	/// Stops the camera, sets the FromDianQiuGame flag to 1 and loads the Shooting scene through
	/// Loading_Sequencer.
	/// </summary>
	public void Back(GameObject obj)
	{
		// No camera until WebCamera has its permission and device.
		if(null != cameraTexture) cameraTexture.Stop();//关闭摄像机
		
		PlayerPrefs.SetInt("FromDianQiuGame",1);
		
		DataModels.LoadingSequencerObject.instance.seneName = "Shooting"; 
		Application.LoadLevel("Loading_Sequencer");
	}
	
	
	
	/// <summary>
	/// OK on the fail box: a logged-in user still uploads the few kicks made, then the box closes
	/// and play unlocks, so the restart button appears.
	/// </summary>
	public void OnOKClicked(GameObject obj)
	{
		if(null != DataModels.CurrentUserObject.instance.userInfoObj)
		{
			User_AddPoints(juggle_count);
		}
		
		SetTooBadPanelEnabled(false);
		
		SetJuggleDisabled(false);
	}
	
	/// <summary>
	/// Header login: marks user_login so LoginComplete skips the point upload, locks play with mask
	/// taps routed to OnShareCanceld, and opens the platform panel in its login form.
	/// </summary>
	public void OnLoginClicked(GameObject obj)
	{
		if(!NetworkReachable())
		{
			return;
		}
		if(null == obj)
		{
			return;
		}
		
		user_login = true;
		
		SetJuggleDisabled(true, false);
		
		Popup_SharePanel();
	}
	
	/// <summary>
	/// Ignored while the ranking panel is showing; otherwise locks play and opens the logout panel.
	/// </summary>
	public void OnUserHeadClicked()
	{
		if(RankingPanel.activeSelf)
		{
			return;
		}
		SetJuggleDisabled(true);
		
		SetLogoutPanelEnabled(true);
	}
	
	public void OnLogoutCanceled(GameObject obj)
	{
		SetJuggleDisabled(false);
		
		SetLogoutPanelEnabled(false);
	}
	
	/// <summary>
	/// Clears both scores, swaps the user panel back to the login button and unlocks play, then
	/// removes the platform account and sends the logout request.
	/// </summary>
	public void OnLogoutClicked(GameObject obj)
	{
		total_score = 0;
		SetTotalScoreLabel(0);
		
		juggle_count = 0;
		
		SetLogoutPanelEnabled(false);
		
		if(null != LoginSuccessPanel)
		{
			LoginSuccessPanel.SetActive(false);
		}
		if(null != LoginButton)
		{
			LoginButton.SetActive(true);
		}
		
		SetJuggleDisabled(false);
		
		Logout();
	}
	
	/// <summary>
	/// Needs network; replaces the overtaken-player panel with the full ranking list.
	/// </summary>
	public void OnShowRankingClicked()
	{
		if(!NetworkReachable())
		{
			return;
		}
		SetOverRankPanelEnabled(false);
		SetRankingListEnabled(true);
	}
	
	/// <summary>
	/// Closes the ranking and opens the platform panel in InviteFriend mode; OnShareComplete
	/// reopens the ranking for that mode.
	/// </summary>
	public void OnShareRankingClicked()
	{
		if(!NetworkReachable())
		{
			return;
		}
		SetOverRankPanelEnabled(false);
		
		SetRankingEnabled(false);
		
		shareType = DataModels.ShareType.InviteFriend;
		
		Popup_SharePanel();
	}
	
	/// <summary>
	/// Leaves the ranking, unlocks play (which schedules the restart button) and shows the foot
	/// hint again.
	/// </summary>
	public void OnGoOnJuggleKickClicked()
	{
		SetRankingListEnabled(false);
		SetRankingEnabled(false);
		
		SetJuggleDisabled(false);
		
		SetFootSpriteEnabled(true);
	}
	
	/// <summary>
	/// Same steps as Back: stops the camera, sets FromDianQiuGame and loads Shooting.
	/// </summary>
	public void OnSwitchGameClicked()
	{
		if(null != cameraTexture) cameraTexture.Stop();//关闭摄像机
		PlayerPrefs.SetInt("FromDianQiuGame",1);
		
		DataModels.LoadingSequencerObject.instance.seneName = "Shooting"; 
		Application.LoadLevel("Loading_Sequencer");
	}
	
	/// <summary>
	/// Left and right buttons of the good or perfect box. When offline, everything is blocked
	/// except a guest's left button, because &amp;&amp; binds tighter than ||.
	/// </summary>
	public void OnGameEndButtonClicked(GameObject obj)
	{
		if(null == obj)
		{
			return;
		}
		
		DataModels.UserInfoObject userinfo = DataModels.CurrentUserObject.instance.userInfoObj;
		
		if(!NetworkReachable())
		{
			if (obj.name.Equals("Button_Left") && null != userinfo || obj.name.Equals("Button_Right"))
			{
				return;
			}
		}
		
		// Closes whichever result layout JuggleKickComplete opened, chosen by the same
		// rule_perfect test.
		if(juggle_count >= rule_perfect)
		{
			SetPerfectPanelEnabled(false);
		}
		else
		{
			SetGoodJobPanelEnabled(false);
		}
		
		SetJuggleKickSuccessEnabled(false);

		// Logged in: the kicks are uploaded and, one second later, the ranking opens from the user
		// info. Guest, on the skip-login button: the round's points are dropped and play unlocks.
		if(obj.name.Equals("Button_Left"))
		{
			if(null != userinfo)
			{
				/*******************************Ranking********************************************/
				
				User_AddPoints(juggle_count);
				
				StartCoroutine(CheckSynPointsResult());
				
				/*******************************Ranking********************************************/
			}
			else
			{
				total_score = 0;
				SetTotalScoreLabel(total_score);
				
				SetJuggleDisabled(false);
			}
		
		}
		else if(obj.name.Equals("Button_Right"))
		{
			// A logged-in user shares the result for double points; for a guest the same panel
			// becomes the login list.
			if(null != userinfo)
			{
				shareType = DataModels.ShareType.NewFootball;
			}
			
			// A login from here is not the header button's: LoginComplete uploads the round's kicks.
			user_login = false;
			
			Popup_SharePanel();
		}
		
	}
	
	//点击“分享拿双倍积分”
	public void OnShareClicked(GameObject obj)
	{
		// Needs network; sets NewFootball so that OnShareComplete uploads points.
		if(!NetworkReachable())
		{
			return;
		}
		shareType = DataModels.ShareType.NewFootball;
		
		Popup_SharePanel();
	}
	
	/// <summary>
	/// Runs when the mask is tapped while SetJuggleDisabled routes taps here. A logged-in user gets
	/// back the result layout chosen by rule_perfect, and play stays locked.
	/// </summary>
	public void OnShareCanceld()
	{
		if(null != DataModels.CurrentUserObject.instance.userInfoObj)
		{
			if(juggle_count >= rule_perfect)
			{
				SetPerfectPanelEnabled(true);
			}
			else
			{
				SetGoodJobPanelEnabled(true);
			}
			
			SetJuggleKickSuccessEnabled(true);
			
			SetSharePanelEnabled(false);
			
			SetJuggleDisabled(true);
		}
		else
		{
			// A guest who backs out of the share or login step loses the round's points; rounds
			// under rule_good keep the displayed total.
			if (juggle_count >= rule_good)
			{
				total_score = 0;
				SetTotalScoreLabel(0);
			}
			
			SetSharePanelEnabled(false);
			
			SetJuggleDisabled(false);
		}
	}
	
	//分享成功
	public void OnShareOKClicked(GameObject obj)
	{
		// Closes the share-success box and opens the ranking one second later, the same way as the
		// left button.
		SetShareSuccessPanelEnabled(false);
		
		StartCoroutine(CheckSynPointsResult());
	}
	
	//社交平台选择
	public void OnPlatformSelected(GameObject obj)
	{
		// Starts as SinaWeibo; a button whose name matches none of the three keeps that platform
		// and sends an empty message.
		PlatformType sharePlatform = PlatformType.SinaWeibo;
		
		DataModels.UserInfoObject userinfo = DataModels.CurrentUserObject.instance.userInfoObj;
		
		if(null != userinfo)
		{
			// Only the first two buttons for a logged-in user are checked for an installed app; if
			// Share_Tool reports the platform invalid, the click is ignored and nothing else
			// changes.
			if(obj.name.Contains("Platform_First") || obj.name.Contains("Platform_Second"))
			{
				if(obj.name.Contains("Platform_First"))
				{
					sharePlatform = PlatformType.WeChat;
				}
				else
				{
					sharePlatform = PlatformType.WeChatMoments;
				}
				
				//判断平台是否已安装
				if(Share_Tool && !Share_Tool.IsValid(sharePlatform))
				{					
					return;
				}
			}
		}
			
		
		SetJuggleDisabled(true);
		
		string message = string.Empty;
		
		// Button names map to platforms: a guest logs in with SinaWeibo, Renren or TencentWeibo,
		// and a logged-in user shares to WeChat, WeChatMoments or the platform saved under
		// selected_platform.
		if(obj.name.Contains("Platform_First"))
		{
			if(null == userinfo)
			{
				sharePlatform = PlatformType.SinaWeibo;
				message = "登录界面-新浪微博";
			}
			else
			{
				sharePlatform = PlatformType.WeChat;
				
				// Saves the double-point amount (2 × juggle_count, so 12 for 6 kicks) and a flag;
				// OnShareComplete deletes both keys.
				PlayerPrefs.SetInt("s_p", 2 * juggle_count);
				PlayerPrefs.SetInt("s_t",1);
				
				message = "分享微信";
			}
		}
		else if(obj.name.Contains("Platform_Second"))
		{
			if(null == userinfo)
			{
				sharePlatform = PlatformType.Renren;
				message = "登录界面-人人网";
			}
			else
			{
				sharePlatform = PlatformType.WeChatMoments;
				
				PlayerPrefs.SetInt("s_p", 2 * juggle_count);
				PlayerPrefs.SetInt("s_t",1);
				
				message = "分享朋友圈";
			}
		}
		else if(obj.name.Contains("Platform_Third"))
		{
			if(null == userinfo)
			{
				sharePlatform = PlatformType.TencentWeibo;
				message = "登录界面-腾讯微博";
			}
			else
			{
				sharePlatform = (PlatformType)PlayerPrefs.GetInt("selected_platform");
				message = "分享当前社交账号";
			}
		}
		
		YumSendCount.YumSendMesg(message);
		
		if(Share_Tool)
		{
			// Guests log in: GetUserInfo is asked for the profile and a 10 s timer starts by name.
			// OnGetUserInfoComplete stops it by that same name, because StopCoroutine with a
			// string only stops coroutines started with a string.
			if(null == userinfo)
			{
				Share_Tool.GetUserInfo(sharePlatform);
				StartCoroutine("LoginTimerStart");
			}
			else {
				
				string share_msg_default = "你造吗？每个球神都是从颠球练起的！乐享餐厅“K球吧”实景增强足球手游，随时享受颠球和射门乐趣！还能得积分抽大奖！即刻体验：http://m.restaurant.example/football/feeds/index.html";
				
				// NewFootball picks the text with or without the prize line by
				// maskObj.disable_share_copywriting; InviteFriend uses the challenge text; None
				// keeps the default.
				switch(shareType)
				{
				case DataModels.ShareType.NewFootball:
					/***************************************新品足球 **************************************/
					if(null != DataModels.CurrentUserObject.instance.userInfoObj)
					{
						share_msg_default = DataModels.CurrentUserObject.instance.maskObj.disable_share_copywriting?
							"你造吗？每个球神都是从颠球练起的！乐享餐厅“K球吧”实景增强足球手游，随时享受颠球和射门乐趣！即刻体验：http://m.restaurant.example/football/feeds/index.html"
							:
							"你造吗？每个球神都是从颠球练起的！乐享餐厅“K球吧”实景增强足球手游，随时享受颠球和射门乐趣！还能得积分抽大奖！即刻体验：http://m.restaurant.example/football/feeds/index.html";
						
					}
					/***************************************新品足球 **************************************/
					break;
				case DataModels.ShareType.InviteFriend:
					/*****************************************发起挑战 *************************************/
					share_msg_default = "哥玩的不是足球，是球技…乐享餐厅“K球吧”，实景增强足球手游，劲爆射门、实景颠球、周周有奖，等你展身手！即刻体验： http://m.restaurant.example/football/feeds/index.html";
					/*****************************************发起挑战 *************************************/
					break;
				}
				
				Share_Tool.Share(sharePlatform,share_msg_default,"http://m.restaurant.example/football/feeds.jpg","http://m.restaurant.example/football/feeds/index.html");
			}
		}
		
		// Every path that reaches here closes the panel.
		SetSharePanelEnabled(false);
	}
	
	/// <summary>
	/// Ends a round once the ball has landed. It locks play, then opens either the fail box (below
	/// rule_good) or a good or perfect box whose labels, buttons and height depend on login and
	/// prize state.
	/// </summary>
	private void JuggleKickComplete() //颠球完毕
	{
		PlayAudio(DataModels.SoundType.Game_End);
		
		SetJuggleDisabled(true);
		
		if(juggle_count < rule_good)//失败
		{
			int icon_index = 0;
			
			DataModels.MaskObject mask_date = DataModels.CurrentUserObject.instance.maskObj;
			
			// With no mask data, or with burgers disabled, the fail box shows the tip icon and the
			// practice text.
			if(null == mask_date || null != mask_date && mask_date.disable_burger)
			{
				icon_index = 1;
				//屏蔽汉堡奖励
				if(Label_Fail)
				{
					Label_Fail.text = "这脚力不行啊，继续\r\n练习才有好成绩哦！";
				}
			}
			else
			{
				// Integer division by 60: draws of 0 to 59 give the burger icon (0), and 60 or
				// more give the tip (1).
				icon_index = (ToolObject.RandomValue(0,100) / 60); //0 优惠券 1 Tip
			}
		
			Icon_Burger.SetActive(icon_index == 0);
			Icon_Fail.SetActive(icon_index == 1);
			
			if(null != FailBox)
			{
				FailBox.SetActive(true);
			}
		}
		else //成功(3次以上)
		{
			string message = string.Empty;
			
			DataModels.UserInfoObject userinfo = DataModels.CurrentUserObject.instance.userInfoObj;
			
			if(juggle_count >= rule_perfect)
			{
				message = "Perfect!";
				
				SetPerfectEnabled_Login(null != userinfo);
				
				SetPerfectButtonPosition();
				
				SetPerfectEnabled_GameClosed();
				
				SetPerfectPanelEnabled();
			}
			else if(juggle_count >= rule_good && juggle_count < rule_perfect)
			{
				// Guests and logged-in users get different titles.
				message = null == userinfo?"每个球神都是从颠球练起的！":"基本功够扎实啦，去试试射门吧！";
				
				SetGoodJobEnabled_Login(null != userinfo);
				
				SetGoodJobPanelEnabled();
			}
			
			SetLuckyScoreLabel(juggle_count);
			
			SetButtonLabel();
			
			SetMessageBoxTitle(message);
			
			// Box height is 1 for good, 1.5 for perfect with burgers, 1.2 for perfect without
			// burgers, and 1 for perfect when mask data is missing.
			float increase_size = 1;
			
			if(juggle_count >= rule_perfect && null != DataModels.CurrentUserObject.instance.maskObj)
			{
				increase_size = DataModels.CurrentUserObject.instance.maskObj.disable_burger?1.2f:1.5f;
			}
			MessageBox.localScale = new Vector3(1,increase_size,1);
			
			SetJuggleKickSuccessEnabled();
		}
	}
	
	/// <summary>
	/// Locks or unlocks play and the dimming mask. Locking sets game_status to 100; unlocking does
	/// not reset it, but once a round has started it schedules ShowRestartButton, so play resumes
	/// only through JuggleRestart. Before any round (GamePlay false), game_status goes back to 0
	/// either way. When boxDisabled is false, mask taps are routed to OnShareCanceld.
	/// </summary>
	private void SetJuggleDisabled(bool disabled = true, bool boxDisabled = true)
	{
		if(disabled)
		{
			game_status = 100;
		}
		
		if(null != MaskView)
		{
			MaskView.SetActive(disabled);
		}
		
		if(MaskEvent)
		{
			MaskEvent.functionName = boxDisabled ? string.Empty : "OnShareCanceld";
		}
		
		if(!GamePlay)
		{
			game_status = 0;
			return;
		}
		
		if(!disabled)
		{
			StartCoroutine(ShowRestartButton());
		}
	}
	
	/// <summary>
	/// Locks play with mask taps cancelling, except in InviteFriend mode. It fills the platform
	/// icons and title for a guest or a user, shows the panel and replays its slide-in tween from
	/// the start.
	/// </summary>
	private void Popup_SharePanel()
	{
		SetJuggleDisabled(true,DataModels.ShareType.InviteFriend == shareType);

		SetSharePlatformAvailableIcons();
		SetPlatFormSelectTitle();
		
		SetSharePanelEnabled(true);
		
		TweenPosition tp = PlatformPanel.GetComponent<TweenPosition>();
		
		if(tp)
		{
			tp.ResetToBeginning();
			tp.PlayForward();
		}
	}
	
	/// <summary>
	/// Guest icons are the three login platforms; a logged-in user gets wechat, friendster and the
	/// sprite named by the saved login_platform string. With fewer than three icons, nothing
	/// changes.
	/// </summary>
	private void SetSharePlatformAvailableIcons()
	{
		if(null == Sprites_icon || Sprites_icon.Length < 3)
		{
			return;
		}
		string[] sprites_name = new string[Sprites_icon.Length];
		sprites_name[0] = "sina";
		sprites_name[1] = "renren";
		sprites_name[2] = "tencent";
		
		DataModels.UserInfoObject userinfo = DataModels.CurrentUserObject.instance.userInfoObj;
		if(null != userinfo)
		{
			sprites_name[0] = "wechat";
			sprites_name[1] = "friendster";
			sprites_name[2] = PlayerPrefs.GetString("login_platform");
		}
		
		for (int i = 0; i < Sprites_icon.Length; i++)
		{
			Sprites_icon[i].spriteName = sprites_name[i];
			Sprites_icon[i].MakePixelPerfect();
		}
	}
	
	private void SetPlatFormSelectTitle()
	{
		if(Label_Title_Plateform_Select)
		{
			if(null != DataModels.CurrentUserObject.instance.userInfoObj)
			{
				Label_Title_Plateform_Select.text = " 我要去炫耀！ ";
			}
			else
			{
				Label_Title_Plateform_Select.text = "选择社交平台登录";
			}
		}
	}
	
	private void SetSharePanelEnabled(bool enabled = true)
	{
		if(null != PlatformPanel)
		{
			PlatformPanel.SetActive(enabled);
		}	
	}
	
	/// <summary>
	/// Shows or hides the share-success box and refreshes its numbers either way. Example with
	/// total_score 10 and 5 kicks: double gives 15 in the result label and 10 as the lucky score,
	/// single gives 10 and 5. It also resets the message box height to 1 and sets the title.
	/// </summary>
	private void SetShareSuccessPanelEnabled(bool enabled = true, bool double_score = true)
	{
		if(null != Panel_ShareSuccess)
		{
			Panel_ShareSuccess.SetActive(enabled);
		}
		
		int score = double_score?total_score + juggle_count:total_score;
		int lucky_score = double_score?2 * juggle_count:juggle_count;
		
		if(Label_Score_Share_Result)
		{
			Label_Score_Share_Result.text = score.ToString();
		}
		
		SetLuckyScoreLabel(lucky_score);
		
		MessageBox.localScale = Vector3.one;
		
		string message = double_score?"双倍积分到手啦！":"积分到手啦！";
		
		SetMessageBoxTitle(message);
		
		SetJuggleKickSuccessEnabled(enabled);
	}
	
	private void SetJuggleKickSuccessEnabled(bool enabled = true)
	{
		if(null != SuccessBox)
		{
			SuccessBox.SetActive(enabled);
		}
	}
	
	private void SetTooBadPanelEnabled(bool enabled = true)
	{
		if(null != FailBox)
		{
			FailBox.SetActive(enabled);
		}	
	}
	
	//Perfect
	private void SetPerfectPanelEnabled(bool enabled = true)
	{
		if(null != Layout_Score_Perfect)
		{
			Layout_Score_Perfect.SetActive(enabled);
		}	
	}
	
	/// <summary>
	/// Treats missing mask data like disabled burgers: the closed layout shows and the login block
	/// sits at y -180 instead of -260.
	/// </summary>
	private void SetPerfectEnabled_GameClosed()
	{
		DataModels.MaskObject mask_date = DataModels.CurrentUserObject.instance.maskObj;
		
		bool game_closed = true;
		
		if(null != mask_date && !mask_date.disable_burger)
		{
			game_closed = false;
		}
		
		if(Juggle_Perfect_Normal)
		{
			Juggle_Perfect_Normal.SetActive(!game_closed);
		}
		
		if(Juggle_Perfect_Game_Closed)
		{
			Juggle_Perfect_Game_Closed.SetActive(game_closed);
		}
		
		if(Juggle_Perfect_Login)
		{
			float pos_y = game_closed?-180:-260;
			
			Vector3 pos = Juggle_Perfect_Login.transform.localPosition;
			pos.y = pos_y;
			
			Juggle_Perfect_Login.transform.localPosition = pos;
		}
	}
	
	/// <summary>
	/// The button row's y is 90 without mask data, 40 with burgers disabled and -45 with burgers
	/// on.
	/// </summary>
	private void SetPerfectButtonPosition()
	{
		float y_position = 90;
		
		DataModels.MaskObject mask_date = DataModels.CurrentUserObject.instance.maskObj;
		
		if(null != mask_date)
		{
			y_position = mask_date.disable_burger?40:-45;
		}
		
		if(null != ButtonAction)
		{
			ButtonAction.localPosition = new Vector3(0,y_position,0);
		}
	}
	
	/// <summary>
	/// Also shows total_score as it stands when the round ends.
	/// </summary>
	private void SetPerfectEnabled_Login(bool enabled = true)
	{
		if(null != Juggle_Perfect_Login)
		{
			Juggle_Perfect_Login.SetActive(enabled);
		}
		if(Label_Perfect_Score)
		{
			Label_Perfect_Score.text = total_score.ToString();
		}
	}
	
	//Good job
	private void SetGoodJobPanelEnabled(bool enabled = true)
	{
		if(null != Layout_Score_Good)
		{
			Layout_Score_Good.SetActive(enabled);
		}	
	}
	
	/// <summary>
	/// Shows the logged-in and guest variants opposite each other and writes total_score to the
	/// score label.
	/// </summary>
	private void SetGoodJobEnabled_Login(bool login = true)
	{
		if(null != Juggle_Good_Login)
		{
			Juggle_Good_Login.SetActive(login);
		}
		if(null != Juggle_Good_Not_Login)
		{
			Juggle_Good_Not_Login.SetActive(!login);
		}
		
		if(Label_GoodJob_Score)
		{
			Label_GoodJob_Score.text = total_score.ToString();
		}
	}
	
	private void SetLuckyScoreLabel(int score)
	{
		if(Label_Lucky_Score)
		{
			Label_Lucky_Score.text = score.ToString();
		}
	}
	
	private void SetMessageBoxTitle(string title)
	{
		if(Label_Message_Title)
		{
			Label_Message_Title.text = title;
		}
	}
	
	/// <summary>
	/// Sets the buttons of both result boxes at once: a guest gets skip-login and
	/// login-to-keep-points, and a logged-in user gets OK and share.
	/// </summary>
	private void SetButtonLabel()
	{
		DataModels.UserInfoObject userinfo = DataModels.CurrentUserObject.instance.userInfoObj;
		
		if(null == userinfo)
		{
			ButtonLabel_Perfect_Left.text = ButtonLabel_GoodJob_Left.text = "暂不登录";
			
			ButtonLabel_Perfect_Right.text = ButtonLabel_GoodJob_Right.text = "登录保留积分";
		}
		else
		{
			ButtonLabel_Perfect_Left.text = ButtonLabel_GoodJob_Left.text = "确定";
			
			ButtonLabel_Perfect_Right.text = ButtonLabel_GoodJob_Right.text = "分享";
		}
	}
	
	
	/*************************** Login *******************/
	private void Login(DataModels.UserObject user)
	{
		// The server platform code comes from the saved selection: SinaWeibo is 1, TencentWeibo 2
		// and Renren 3, and any other platform falls back to 1.
		PlatformType selected_platform = PlatformType.SinaWeibo;
		selected_platform = (PlatformType)PlayerPrefs.GetInt("selected_platform");
		
		int platform = 1;
		switch(selected_platform)
		{
		case PlatformType.SinaWeibo:
			platform = 1;//新浪微博
			break;
		case PlatformType.Renren:
			platform = 3; //人人网
			break;
		case PlatformType.TencentWeibo:
			platform = 2; //腾讯微博
			break;
		default:
			break;
		}
		
		if(NetMedium)
		{
			NetMedium.request_item = DataModels.RequestItem.DoLogin;
			NetMedium.DoLogin(platform,user.user_id,user.user_name,user.image_url);
		}
	}
	
	/// <summary>
	/// Does nothing without user info. Otherwise it reloads the total and shows the user panel, and
	/// unless login came from the header button it uploads the just-finished round's kicks.
	/// </summary>
	public void LoginComplete()
	{
		if(null == DataModels.CurrentUserObject.instance.userInfoObj)
		{
			return;
		}
		
		total_score = DataModels.CurrentUserObject.instance.userInfoObj.total_points;
		
		ShowLoginSuccessPanel();
		
		if(!user_login)
		{
			User_AddPoints(juggle_count);
		}
	}
	
	/// <summary>
	/// Removes the account for the saved platform from Share_Tool, then sends the logout request.
	/// </summary>
	private void Logout()
	{
		if(Share_Tool)
		{
			PlatformType selected_platform = PlatformType.SinaWeibo;
			selected_platform = (PlatformType)PlayerPrefs.GetInt("selected_platform");
			
			Share_Tool.RemoveAccount (selected_platform);
		}
		
		if(NetMedium)
		{
			NetMedium.request_item = DataModels.RequestItem.DoLoginOut;
			NetMedium.DoLoginOut();
		}
	}
	
	//分享成功回调
	public void OnShareComplete(string error)
	{
		// An error text containing "cancel" gives single points: NewFootball uploads juggle_count
		// instead of 2 × juggle_count and shows the single-score box. InviteFriend shows the
		// overtaken-player panel already at its animation end, then the ranking. The saved s_p and
		// s_t keys are removed in every case.
		YumSendCount.YumSendMesg("分享成功");
		
		PlayerPrefs.DeleteKey("s_p");
		PlayerPrefs.DeleteKey("s_t");
		
		switch(shareType)
		{
		case DataModels.ShareType.NewFootball:
			/************ 分享成功实际积分 ****************/
			User_AddPoints(error.Contains("cancel") ? juggle_count : 2 * juggle_count);
			/************ 分享成功实际积分 ****************/

			
			SetShareSuccessPanelEnabled(true, !error.Contains("cancel"));
			break;
		case DataModels.ShareType.InviteFriend:
			/**************************Ranking************************/
			
			SetOverRankPanelEnabled(true, false);
			SetRankingEnabled(true);
			
			/**************************Ranking************************/
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Sends the points with a first argument of 1; the header total does not change here.
	/// </summary>
	private void User_AddPoints(int points)
	{
		Debug.Log("User_AddPoints");
		if(NetMedium)
		{
			NetMedium.request_item = DataModels.RequestItem.DoAddPoints;
			NetMedium.DoAddPoints(1,points);
		}
	}
	
	/// <summary>
	/// Copies the server total into total_score and the header label.
	/// </summary>
	private void OnUserAddPointsComplete()
	{
		total_score = DataModels.CurrentUserObject.instance.userInfoObj.total_points;
		
		SetTotalScoreLabel(total_score);
	}
	
	/// <summary>
	/// Waits one second before reading the ranking data.
	/// </summary>
	private IEnumerator CheckSynPointsResult()
	{
		yield return new WaitForSeconds(1);
		SynPointsResult();
	}
	
	/// <summary>
	/// Hides the foot hint and opens the ranking. A ranking number lower than the fellow's opens
	/// the overtaken-player panel with a sound; otherwise the full list opens. Example: ranking 4
	/// against a fellow ranking of 5 opens the overtaken panel.
	/// </summary>
	private void SynPointsResult()
	{
		Debug.Log("SynPointsResult");
		
		SetFootSpriteEnabled(false);
		
		SetRankingEnabled(true);
		
		/*************************** add ranking info ********************************/
		DataModels.UserInfoObject userInfo = DataModels.CurrentUserObject.instance.userInfoObj;
		if(userInfo.ranking < userInfo.over_fellow.ranking)
		{
			SetOverRankPanelEnabled(true);
			PlayAudio(DataModels.SoundType.Juggle_Over);
		}
		else
		{
			SetRankingListEnabled(true);
		}
		/*************************** add ranking info ********************************/
	}
	
	private void PlayAudio(DataModels.SoundType sound_type)
	{
		if(Audios_Manager)
		{
			Audios_Manager.PlayAudio(sound_type);
		}
	}
	
	private void SetTotalScoreLabel(int points)
	{
		if(Label_Total_Score)
		{
			Label_Total_Score.text = points.ToString();
		}
	}
	
	private void SetFootSpriteEnabled(bool enabled = true)
	{
		if(null != Sprite_Foot)
		{
			Sprite_Foot.gameObject.SetActive(enabled);
		}
	}
	
	/// <summary>
	/// The navigation bar panel's depth goes to 6 while the ranking shows and back to 1 afterwards.
	/// </summary>
	private void SetRankingEnabled(bool enabled = true)
	{
		if(null != RankingPanel)
		{
			RankingPanel.SetActive(enabled);
		}	
		
		if(null != Ranking_Background)
		{
			Ranking_Background.SetActive(enabled);
		}
		
		if(null != Ranking_Background_Bottom)
		{
			Ranking_Background_Bottom.SetActive(enabled);
		}
		
		if(null != Ranking_NavigationBar)
		{
			Ranking_NavigationBar.SetActive(enabled);
			
			if(Panel_NavigationBar)
			{
				Panel_NavigationBar.depth = enabled ? 6 : 1;
			}
		}
	}
	
	/// <summary>
	/// Enabling fills the current-user and fellow labels and starts the head downloads, while
	/// disabling only hides the panel. The fellow's rank label shows the user's ranking plus one,
	/// so 4 gives 5. When play_anim is false, the level-up animation jumps to normalizedTime 1, its
	/// final state.
	/// </summary>
	private void SetOverRankPanelEnabled(bool enabled = true, bool play_anim = true)
	{
		if(enabled)
		{
			/********************* add ranking info *****************************/
			
			DataModels.UserObject user = DataModels.CurrentUserObject.instance.userObj;
			DataModels.UserInfoObject userInfo = DataModels.CurrentUserObject.instance.userInfoObj;
			
			if(Label_Cur_User_Name)
			{
				Label_Cur_User_Name.text = user.user_name;
			}
			if(Label_Score_CurUser)
			{
				Label_Score_CurUser.text = userInfo.total_points.ToString();
			}
			if(Label_Cur_User_Rank)
			{
				Label_Cur_User_Rank.text = userInfo.ranking.ToString();
			}
			
			if(!string.IsNullOrEmpty(user.image_url) && null != Texture_Cur_User)
			{
				NetWork.Custom_GameObject cgameObj = new NetWork.Custom_GameObject(string.Empty);
				cgameObj.gameObject = Texture_Cur_User;
				
				StartCoroutine(NetWork.NetworkHelper.DownloadAsset(user.image_url, NetWork.AssetType.AT_UITexture, cgameObj));
			}
			
			if(Label_Fellow_Name)
			{
				Label_Fellow_Name.text = userInfo.over_fellow.fellow_name;
			}
			if(Label_Score_Fellow)
			{
				Label_Score_Fellow.text = userInfo.over_fellow.points.ToString();
			}
			if(Label_Fellow_Rank)
			{
				Label_Fellow_Rank.text = (userInfo.ranking+1).ToString();
			}
			
			if(!string.IsNullOrEmpty(userInfo.over_fellow.image_url) && null != Texture_Fellow)
			{
				NetWork.Custom_GameObject cgameObj = new NetWork.Custom_GameObject(string.Empty);
				cgameObj.gameObject = Texture_Fellow;
				
				StartCoroutine(NetWork.NetworkHelper.DownloadAsset(userInfo.over_fellow.image_url, NetWork.AssetType.AT_UITexture, cgameObj));
			}
			
			/********************* add ranking info *****************************/
			
			if(animator_levelup)
			{
				if(play_anim)
				{
					animator_levelup["LevelUIAni_Update"].normalizedTime = 0;
				}
				else
				{
					animator_levelup["LevelUIAni_Update"].normalizedTime = 1;
				}
				
				animator_levelup.Play();
			}
		}
		
		if(null != OverFellowPanel)
		{
			OverFellowPanel.SetActive(enabled);
		}
	}
	
	private void SetRankingListEnabled(bool enabled = true)
	{
		if(null != RankingList)
		{
			RankingList.SetActive(enabled);
		}
	}
	
	/// <summary>
	/// While the logout panel shows, the mask panel's depth rises from 4 to 40.
	/// </summary>
	private void SetLogoutPanelEnabled(bool enabled = true)
	{
		//***************uipanel_maskview老版panel 2014/4/1***************
		if(uipanel_maskview)
		{
			uipanel_maskview.depth = enabled ? 40 : 4;
		}
		//***************uipanel_maskview老版panel 2014/4/1***************
		
		if(null != LogoutPanel)
		{
			LogoutPanel.SetActive(enabled);
		}
	}
	
	/// <summary>
	/// Without a user object nothing changes, not even the login button.
	/// </summary>
	private void ShowLoginSuccessPanel()
	{
		DataModels.UserObject user = DataModels.CurrentUserObject.instance.userObj;
		
		if(null == user)
		{
			return;
		}
		
		if(null != LoginSuccessPanel)
		{
			LoginSuccessPanel.SetActive(true);
		}
		
		if(Label_User_Name && !string.IsNullOrEmpty(user.user_name))
		{
			Label_User_Name.text = user.user_name;
		}
		
		if(!string.IsNullOrEmpty(user.image_url) && null != Texture_Head)
		{
			NetWork.Custom_GameObject cgameObj = new NetWork.Custom_GameObject(string.Empty);
			cgameObj.gameObject = Texture_Head;
				
			StartCoroutine(NetWork.NetworkHelper.DownloadAsset(user.image_url, NetWork.AssetType.AT_UITexture, cgameObj));
		}
		
		if(null != LoginButton)
		{
			LoginButton.SetActive(false);
		}
	}
	/*************************** Login ********************/
	
	public void OnGetUserInfoComplete(object obj)
	{
		// Cancels the 10 s timer and unlocks play first. A UserObject becomes the current user and
		// is logged in on the server, while a string such as LoginTimerStart's "timeout" clears
		// the user and stops. Any other argument logs in with whatever user object is already set.
		StopCoroutine("LoginTimerStart");
		
		SetJuggleDisabled(false);
		
		if(obj is DataModels.UserObject)
		{
			DataModels.CurrentUserObject.instance.userObj = obj as DataModels.UserObject;
		}
		
		if(obj is string)//超时置空
		{
			DataModels.CurrentUserObject.instance.userObj = null;
			return;
		}
		
		Login(DataModels.CurrentUserObject.instance.userObj);
	}
	
	/// <summary>
	/// Shows the network error box when offline, so callers only need to return on false.
	/// </summary>
	private bool NetworkReachable()
	{
		bool network_reachable = ToolObject.NetworkReachable();
		
		if(!network_reachable)
		{
			ShowNetworkErrorMessage();
		}
		
		return network_reachable;
	}
	
	private void ShowNetworkErrorMessage()
	{
		//*****************修改复用提示框 2014/2/17*****************
		if(null != Network_Error_Box)
		{
			Network_Error_Box.SetActive(true);
		}
		//*****************修改复用提示框 2014/2/17*****************
	}
	
	//登录超时验证
	private IEnumerator LoginTimerStart()
	{
		// Ten seconds without a profile end the wait as a timeout.
		yield return new WaitForSeconds(10);
		
		OnGetUserInfoComplete("timeout");
	}
}
