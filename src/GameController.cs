/*
 * Runs one scene's AR penalty-shooting game and its login, sharing, keeper-face and ranking
 * screens. FixedUpdate drives a state machine held in game_status. OnTrackingFound starts the
 * intro chain 10 → 11 → 13 → 12, which ends in the idle state 100 with the option panel shown.
 * Choosing shooting moves play to state 1, where a drag kicks the ball, and state 2, which waits
 * for the result and passes it to HitComplete. After total_hit shots a result dialog opens, and
 * from it login, sharing and ranking flows go through Share_Tool and NetMedium and come back
 * through the public callback methods. The round counters, total_score, shareType and user_login
 * are shared by all of these paths, and SetShootingDisabled pauses and resumes play between them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Public methods such as OnShareCanceld and OnChangeHeadClicked are also reached by name through
/// UIButtonMessage.functionName, so renaming them breaks those bindings.
/// </summary>
public class GameController : MonoBehaviour {

	/// <summary>
	/// Plays the "GameStart" and "SceneStart" clips; its GameObject is switched off while shooting
	/// is paused and back on by RestartShooting.
	/// </summary>
	public Animation SceneAnim;

	/// <summary>
	/// Plays "Take 001" once the intro ball has dropped below y 0.3.
	/// </summary>
	public Animation QCAnim;

	/// <summary>
	/// Prefab cloned for every shot; the live clone is held in CurFootball.
	/// </summary>
	public GameObject Football;
		
	public GameObject AskQuitMsgbox;

	/// <summary>
	/// Keeper script: ikActive turns on at each kick, and LookAtFootball must be pointed at the new
	/// ball after every respawn.
	/// </summary>
	public AI_SMY SMYscript;

	public Transform AR_Parent;

	public GameObject AR_Camera;

	public GameObject My_Camera;

	/// <summary>
	/// Current ball instance; Reset_Shooting_Status destroys it and spawns a new one.
	/// </summary>
	private GameObject CurFootball;
	
    /// <summary>
    /// Play state: 0 waits for tracking, 10/11/13/12 run the intro, 100 is idle or paused, 1 is
    /// aiming, 2 waits for the shot's result.
    /// </summary>
    private int game_status;
	/// <summary>
	/// Holds the screen position of the press until release, then is overwritten with the drag
	/// delta (release minus press).
	/// </summary>
	private Vector3 Shoot;
	/// <summary>
	/// -1 means no press is pending; otherwise it counts seconds since the press, and above 0.3 s
	/// the shot fires without waiting for release.
	/// </summary>
	private float BufferTime;
	private int RotationTmp;

	/// <summary>
	/// Legacy particle emitter found in the ball's children; it is looked up again on each respawn.
	/// </summary>
	private ParticleEmitter FootballEmitter;

	public GameObject ScanPanel;

	public GameObject OptionPanel;

	public GameObject NavigationBar;

	public GameObject ShootingPanel;

	public GameObject MaskView;

	public UIPanel uipanel_maskview;

	public UIButtonMessage MaskEvent;

	public GameObject WelcomePanel;

	public GameObject Reminder_Login;

	public UILabel Label_Welcome;

	/// <summary>
	/// Added to WelcomePanel at runtime by TweenScaleEffect and destroyed again in
	/// OnTweenScaleFinished.
	/// </summary>
	private TweenScale tween_scale;

	public GameObject Panel_Countdown;

	public GameObject[] Countdowns;
	/// <summary>
	/// Index-parallel to Countdowns: entry i is the iTweenEvent on Countdowns[i].
	/// </summary>
	private iTweenEvent[] itweenEvts;

	public GameObject HitSuccessBox;

	public GameObject HitFailedBox;

	public GameObject PowerPanel;

	public UISprite	PowerForce;

	/// <summary>
	/// Kick strength in 0..1, taken from a ping-pong over time while aiming.
	/// </summary>
	private float Power;

	public GameObject Panel_EachShootingResult;

	public UILabel Label_Hit;

	public UILabel Lable_Hit_Failed;

	public UILabel Label_Hit_Left;

	public UILabel Label_Total_Score;

	/// <summary>
	/// True when login began from the login button; LoginComplete credits the finished round only
	/// when this is false.
	/// </summary>
	private bool user_login;
	/// <summary>
	/// Screen-space area of the login button, rebuilt in Start; presses inside it do not kick.
	/// </summary>
	private Rect rect_login_button = new Rect(1.0f, 1.0f, 1.0f, 1.0f);

	private Rect rect_change_head_button = new Rect(1.0f, 1.0f, 1.0f, 1.0f);

	public GameObject SharePanel;

	public GameObject PlatformPanel;

	public UISprite[] Sprites_icon;

	public UILabel Label_Title_Plateform_Select;

	public GameObject LoginButton;

	public GameObject LoginSuccessPanel;

	public UILabel Label_User_Name;

	public GameObject Texture_Head;

	public GameObject LogoutPanel;

	public GameObject ChangeHeadButton;

	public UIButtonMessage Event_ChangeHead;

	public GameObject BurgerPanel;

	public GameObject FailBox;

	public GameObject Icon_Fail;

	public GameObject Icon_Burger;

	public GameObject Panel_ShootingSuccess;

	public GameObject Panel_MessageBox;

	public GameObject Layout_Login;

	public GameObject Layout_Not_Login;


	public UILabel Label_Total_Score_PlayTime;

	public UILabel Label_Lucky_Score;

	public UILabel Label_Message_Title;

	public UILabel Label_Count_Hit;

	public Transform MessageBox;

	public Transform ButtonAction;

	public UILabel Label_Message_Button_Left;

	public UILabel Label_Message_Button_Right;

	public GameObject Panel_ChangeHead;

	public GameObject Options_ChangeHead;

	public GameObject Role_Mesh_Original;

	public GameObject Copy_GoalKeeper;

	public GameObject Role_Mesh_Copy;

	public GameObject Panel_FaceBook;

	private Facebook Face_Book;

	public Texture Original_Head;

	public UILabel Label_Goal_Keeper;

	/// <summary>
	/// Keeper name committed by the last confirm; cancel restores it.
	/// </summary>
	private string last_goal_keeper_name = string.Empty;

	/// <summary>
	/// Friend-list paging: nonzero means more pages exist; next is the cursor passed back to
	/// ListFriends.
	/// </summary>
	private int has_next = 0;

	private int next = 0;

	public GameObject RankingPanel;

	public GameObject Ranking_Background;

	public GameObject Ranking_Background_Bottom;

	public GameObject Ranking_NavigationBar;

	public UIPanel Panel_NavigationBar;

	public GameObject OverFellowPanel;
	
	public GameObject Button_Action;

	public UILabel Label_Cur_User_Name;

	public UILabel Label_Score_CurUser;

	public GameObject Texture_Cur_User;

	public UILabel Label_Cur_User_Rank;

	public UILabel Label_Fellow_Name;

	public UILabel Label_Score_Fellow;

	public GameObject Texture_Fellow;

	public UILabel Label_Fellow_Rank;

	public GameObject RankingList;

	/// <summary>
	/// Keeper face texture committed by the last confirm; ResetGoalKeeperToLast restores it.
	/// </summary>
	private Texture last_goal_keeper;

	public GameObject Panel_ShareSuccess;

	/// <summary>
	/// Decides what sharing does: which text is posted and which panel OnShareComplete opens.
	/// </summary>
	private DataModels.ShareType shareType = DataModels.ShareType.None;
	
	public ShareTool Share_Tool;

	/// <summary>
	/// Set once a game option is picked, so Back returns to the options instead of leaving the
	/// scene.
	/// </summary>
	private bool back_to_option = false;

	/// <summary>
	/// Gates input in state 1; it stays false between shots until Reset_Hit_Status sets it again.
	/// </summary>
	private bool is_shooting = false;

	public UILabel Label_Score_Share_Result;

	/// <summary>
	/// Shots per round; count_left counts down from it.
	/// </summary>
	private int total_hit = 10;

	/// <summary>
	/// Points per goal; round points are always score_perHit * count_hit.
	/// </summary>
	private int score_perHit = 10;

	public NetworkMedium NetMedium;

	public Animation animator_levelup;

	public AudiosController Audios_Manager;

	public GameObject Network_Error_Box;

	// shooting status
	private bool shooting_win = false;

	/// <summary>
	/// When true, state 2 stops waiting for the ball to slow and ends the shot at once.
	/// </summary>
	private bool shooting_outcome = false;

	private int count_left = 0;

	private int count_hit = 0;

	/// <summary>
	/// Shown total; each goal adds to it at once, so it already includes the current round's
	/// points.
	/// </summary>
	private int total_score = 0;

	/// <summary>
	/// Mirrors AR tracking; in state 1 the ball is hidden and input is ignored while it is false.
	/// </summary>
	private bool tracking_flag = false;

	// Use this for initialization
	void Start () {
		// Setting game_status to 0 makes FixedUpdate idle until OnTrackingFound moves it to 10.
		AR_Camera.SetActive(true);
		Screen.sleepTimeout = 0;
		game_status = 0;

		// An empty or missing Countdowns array returns here and skips all the setup below,
		// including restoring a logged-in user.
		if(null == Countdowns || Countdowns.Length <= 0){
			return;
		}
		itweenEvts = new iTweenEvent[Countdowns.Length];
		for(int i = 0; i < Countdowns.Length; i++){
			itweenEvts[i] = Countdowns[i].GetComponent<iTweenEvent>();
		}

		// Screens taller than 960 px get fixed offsets for the share, ranking and action panels.
		if(Screen.height > 960){
			if(null != SharePanel){
				Vector3 t_localpos_sharepanel = SharePanel.transform.localPosition;
				SharePanel.transform.localPosition = new Vector3(t_localpos_sharepanel.x, t_localpos_sharepanel.y-28, t_localpos_sharepanel.z);
			}
			if(null != RankingPanel)
				RankingPanel.transform.localPosition = new Vector3(0, 60, 0);
			if(null != Button_Action)
				Button_Action.transform.localPosition = new Vector3(0, -120, 0);
		}

		// calc rect of login button
		if(null != LoginButton){
			rect_login_button.width = 240;
			rect_login_button.height = 80;
			// The centre is mapped from the button's local position to screen space. For example,
			// a width 640, height 960 screen with the button at (100, 200) gives a centre of (420,
			// 680) for a 240×80 rect.
			Vector2 t_centerpos = new Vector2(Screen.width*0.5f + LoginButton.transform.localPosition.x, Screen.height - LoginButton.transform.localPosition.y - rect_login_button.height);
			rect_login_button.center = t_centerpos;
		}

		// calc rect of change head
		if(null != ChangeHeadButton){
			rect_change_head_button.width = 180;
			rect_change_head_button.height = 80;
			Vector2 t_centerpos = new Vector2(Screen.width*0.5f + ChangeHeadButton.transform.localPosition.x, Screen.height - ChangeHeadButton.transform.localPosition.y - rect_change_head_button.height);
			rect_change_head_button.center = t_centerpos;
		}

		if(null != Panel_FaceBook){
			Face_Book = Panel_FaceBook.GetComponent<Facebook>();
		}

		// Same default name that OnClickReset_To_Default_Head applies, so a reset matches a fresh
		// start.
		last_goal_keeper_name = "换守门员";
		if(null != Original_Head){
			last_goal_keeper = Original_Head;
		}

		count_left = total_hit;

		// A user already logged in from an earlier scene gets the server total and the welcome
		// text straight away.
		if(null != DataModels.CurrentUserObject.instance.userInfoObj){
			total_score = DataModels.CurrentUserObject.instance.userInfoObj.total_points;
			SetTotalScoreLabel(total_score);
			ShowLoginSuccessPanel();
			SetWelcomeProperty(false);
		}
	}
	
	/// <summary>
	/// Runs the state machine at the physics rate, so input is polled here too.
	/// </summary>
	void FixedUpdate () {
	
		// handle with back key
		if (Input.GetKeyUp(KeyCode.Escape)){
			// Escape leaves for the Homepage through the loading scene from any state, without
			// saving the round.
			DataModels.LoadingSequencerObject.instance.seneName = "Homepage";
			Application.LoadLevel("Loading_Sequencer");
		}

		switch(game_status){
        // Waits for the GameStart clip to end, then drops a non-kinematic ball from height 13.5 so
        // it falls under gravity.
        case 10:
            //start to throw football (from api to monitor)
			if(!SceneAnim.IsPlaying("GameStart")){
				CurFootball = (GameObject)Instantiate(Football
							,new Vector3(0,13.5f,1),Quaternion.identity);
				FootballEmitter = CurFootball.GetComponentInChildren<ParticleEmitter>();

				CurFootball.rigidbody.isKinematic = false;
				game_status = 11;
			}
			break;
        case 11:
			Vector3 t_position = CurFootball.transform.position;
			// Once the ball falls below y 0.3 it is hidden and the landing clip plays; state 13
			// shows it again.
			if(t_position.y < 0.3){
				QCAnim.Play("Take 001");
				if(null != CurFootball)
					CurFootball.SetActive(false);

				game_status = 13;
			}

            break;
		case 13:
			if(!QCAnim.IsPlaying("Take 001")){
				SceneAnim.Play("SceneStart");
				if(null != CurFootball)
					CurFootball.SetActive(true);

				game_status = 12;
			}
			break;
        case 12:
            //start animation
            //enable touch event and accept touch msg
			if(!SceneAnim.IsPlaying("SceneStart")){
				// BufferTime of -1 clears any pending press before play is allowed.
				BufferTime = -1;
				SMYscript.ikActive = false;
				SMYscript.LookAtFootball = CurFootball.transform;
				
				if(null != OptionPanel){
					OptionPanel.SetActive(true);
				}
				// State 100 stays idle until OnOptionClicked switches to 1.
				game_status = 100; // init page
			}
            
            break;
        // Ball visibility follows tracking every step; the returns below leave FixedUpdate
        // entirely, not only the switch.
        case 1:
			if(null != CurFootball)
				CurFootball.SetActive(tracking_flag);

			if(!tracking_flag){
				return;
			}
            //shooting event
			if(!is_shooting){
				return;
			}

            // BufferTime counts only after a press, which set it to 0.
            if (BufferTime >= 0)
                BufferTime = BufferTime + Time.deltaTime;

			// PingPong(t, 1) rises from 0 to 1 and falls back; for example Time.time 3 gives
			// PingPong(1.5, 1) = 0.5, so one full cycle takes 4 s.
			Power = Mathf.PingPong(Time.time * 0.5f, 1);
			SetPowerUI(Power);
            
            if (Input.GetMouseButtonDown(0))
            {
                Shoot = Input.mousePosition;
                BufferTime = 0;
            }

            // A press held for longer than 0.3 s fires using the current pointer position, just as
            // a release does.
            if (Input.GetMouseButtonUp(0) || BufferTime > 0.3)
            {
				// is not trigger buttons
				if(rect_login_button.Contains(Shoot) 
					|| rect_change_head_button.Contains(Shoot)){
					// A press that began over the login or change-head button does not kick;
					// BufferTime is left as it is, and the next press overwrites Shoot.
					break;
				}

				SMYscript.ikActive = true;
                Shoot = Input.mousePosition - Shoot;
				
				FootballEmitter.emit = true;
				// Horizontal drag becomes sideways force, Power sets lift and vertical drag sets
				// depth. For example, a drag of (40, 200) with Power 0.6 gives (40, 300, 200),
				// with a magnitude of about 363.
				Vector3 t_power = new Vector3(Shoot.x, Power*500.0f
			                              		, Shoot.y);
				CurFootball.rigidbody.AddForce(t_power);
				
				PlayAudio(DataModels.SoundType.linzi_touch);

				// Kicks with a magnitude under 320 get a 2 s timer that forces an outcome, so a
				// weak roll cannot hold state 2 for long.
				if(t_power.magnitude < 320f)
					StartCoroutine(Timer_SlowSpeedShooting(2f));

				BufferTime = -1; //back to default state
				
				// Every y value meets one of these tests, so any kick moves to state 2. A delta
				// below 0 (a downward drag) also marks an immediate lost shot; for example y = -3
				// passes both tests and ends lost.
				if(Shoot.y > -5)
                    game_status = 2;
				if(Shoot.y < 0){
                    game_status = 2;
					shooting_win = false;
					shooting_outcome = true;
				}
            }
            break;
        // Without an outcome event, state 2 waits until the ball's speed drops below 0.15, then
        // scores it with shooting_win.
        case 2:
			if(!shooting_outcome){
				Vector3 t_velocity = CurFootball.rigidbody.velocity;
				if(t_velocity.magnitude >= 0.15){
					break;
				}
			}
			// complete hit handle with
			HitComplete(shooting_win);

            // Back in state 1 with is_shooting false, so input stays ignored until TimerTick,
            // ShowBurger or the countdown calls Reset_Hit_Status.
            game_status = 1;
			is_shooting = false;
            break;
        case 3:
            //playing mode
			BufferTime += Time.deltaTime;
			if(BufferTime >= 0.2)
			{
				// After 0.2 s the ball is frozen, and every step spins it faster and grows the
				// emitter's rate, size and random velocity.
				CurFootball.rigidbody.isKinematic = true;
				CurFootball.transform.Rotate(new Vector3(0,0,RotationTmp++), Space.World);
				++ FootballEmitter.maxEmission;
				++ FootballEmitter.minEmission;
				FootballEmitter.maxSize += 0.01f;
				FootballEmitter.minSize += 0.01f;
				FootballEmitter.rndVelocity = Vector3.one*RotationTmp/15;
			}
			if (Input.GetMouseButtonDown(0))
            {
                Shoot = Input.mousePosition;
            }
			if(Input.GetMouseButtonUp(0))
            {
				CurFootball.rigidbody.isKinematic = false;
				Shoot = Input.mousePosition - Shoot;
                // Horizontal drag is quartered before normalizing, so the direction leans toward
                // depth. The force is that direction times RotationTmp * 20, so a longer charge
                // kicks harder.
                Shoot.x = Shoot.x /4;
                Shoot.Normalize();
				CurFootball.rigidbody.AddForce(new Vector3(Shoot.x, 0, Shoot.y)*RotationTmp*20);
                
				BufferTime = -1;
                game_status = 2;
            }
            // If the press is never released, the ball is freed after 2 s with no extra force.
            if (BufferTime > 2)
            {
				CurFootball.rigidbody.isKinematic = false;
                FootballEmitter.emit = false;
				BufferTime = -1;
				game_status = 2;
            }
            break;
        }
	
	}


	void ChangeMode()
    {
    }


	// game status public function

	public void Reset_Shooting_Status(){
		SMYscript.ikActive = false;
		// The previous ball is destroyed before a new one is spawned at height 0.75, so only one
		// ball exists.
		Destroy(CurFootball);
		CurFootball = (GameObject)Instantiate(Football
							,new Vector3(0,0.75f,1),Quaternion.identity);
		  
		FootballEmitter = CurFootball.GetComponentInChildren<ParticleEmitter>();
		SMYscript.LookAtFootball = CurFootball.transform;
		// The keeper must look at the new ball's transform; the old one has just been destroyed.
		SMYscript.Reset();

		// Both outcome flags are cleared so the next shot starts undecided.
		game_status = 1;

		shooting_win = false;
		shooting_outcome = false;
	}

	/// <summary>
	/// Resets only the round counters; total_score is left unchanged.
	/// </summary>
	private void ResetHitCount(){
		count_left = total_hit;
		count_hit = 0;
	}

	/// <summary>
	/// Back path from shooting to the options: hides the shooting UI, respawns the ball and
	/// restarts the round count.
	/// </summary>
	private void Reset_Game(){
		SetShootingPanelEnable(false); // back to option
		Reset_Shooting_Status();

		is_shooting = false;

		ResetHitCount();
	}

	/// <summary>
	/// Switches between the options and the shooting UI. It also always hides the per-shot result,
	/// countdown, change-head, burger and ranking panels, whatever the argument.
	/// </summary>
	private void SetShootingPanelEnable(bool enable = true){
		if(null != OptionPanel){
			OptionPanel.SetActive(!enable);
		}

		if(null != NavigationBar){
			NavigationBar.SetActive(enable);
		}

		if(null != ShootingPanel){
			ShootingPanel.SetActive(enable);
		}

		SetMaskViewEnabled(enable);
		// Welcome text depends on the login state at the time of the call.
		SetWelcomeProperty(null == DataModels.CurrentUserObject.instance.userInfoObj);
		SetWelcomePanelEnable(enable);
		if(null != PowerPanel){
			PowerPanel.SetActive(enable);
		}

		SetEachHitEnabled(false);

		if(null != Panel_Countdown){
			Panel_Countdown.SetActive(false);
		}

		SetChangeHeadEnabled(false);

		if(null != BurgerPanel){
			BurgerPanel.SetActive(false);
		}

		if(null != Panel_ChangeHead){
			Panel_ChangeHead.SetActive(false);
		}

		SetOverRankPanelEnabled(false);
		SetRankingListEnabled(false);
		SetRankingEnabled(false);
	}

	private void SetPowerUI(float power){
		if(null != PowerForce){
			// The bar's y scale equals power, so 0.5 fills half the bar.
			PowerForce.transform.localScale = new Vector3(1, power, 1);
		}
	}

	private void CountDown(){
		CountdownEnabled();
	}

	/// <summary>
	/// Shows the countdown digits at near-zero scale and starts every paired iTween event, which
	/// grows them; each tween reports back through OnCountDownComplete.
	/// </summary>
	private void CountdownEnabled(bool enable = true){
		if(null != Panel_Countdown){
			Panel_Countdown.SetActive(enable);
			if(enable){
				if(null == Countdowns || Countdowns.Length <= 0 
					|| null == itweenEvts|| itweenEvts.Length <= 0){
					return;
				}
				for(int i = 0; i < Countdowns.Length; i++){
					Countdowns[i].transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
					Countdowns[i].SetActive(true);
				}

				for(int i = 0; i < itweenEvts.Length; i++){
					itweenEvts[i].Play();
				}
			}
		}
	}



	/// <summary>
	/// Runs after the last digit finishes: hides the countdown and arms the next shot.
	/// </summary>
	private void OnCountDownFinished(){
		CountdownEnabled(false);

		Reset_Hit_Status();
		SetEachHitEnabled(false);

	}

	/// <summary>
	/// Keeps the change-head button inactive during the pause so it cannot open over a shot that is
	/// being reset.
	/// </summary>
	private IEnumerator TimerTick(float time = 1.5f){
		SetChangeHeadEventEnabled(false);

		yield return new WaitForSeconds(time);

		Reset_Hit_Status();
		SetEachHitEnabled(false);

		PlayAudio(DataModels.SoundType.countdown_end);

		SetChangeHeadEventEnabled(true);
	}

	/// <summary>
	/// disabled=true parks play in state 100 and hides the scene. boxDisabled=false makes a tap on
	/// the mask call OnShareCanceld. Re-enabling does not change the state at once; RestartShooting
	/// does it 0.5 s later.
	/// </summary>
	private void SetShootingDisabled(bool disabled = true, bool boxDisabled = true){
		if(disabled){
			game_status = 100;
			SceneAnim.gameObject.SetActive(false);
		}
		
		SetMaskViewEnabled(disabled);

		if(MaskEvent)
			MaskEvent.functionName = boxDisabled ? string.Empty : "OnShareCanceld";

		if(!disabled){
			StartCoroutine(RestartShooting());
		}
	}

	/// <summary>
	/// The scale is reset because TweenScaleEffect leaves the panel shrunk to zero.
	/// </summary>
	private void SetWelcomePanelEnable(bool enable = true){
		if(null != WelcomePanel){
			WelcomePanel.SetActive(enable);
			WelcomePanel.transform.localScale = Vector3.one;
		}
	}

	void SetARCameraScanEnabled(bool enabled = true){
		SceneAnim.gameObject.SetActive(enabled);
	}

	/// <summary>
	/// The delay lets the closing UI settle before play resumes in state 1 with a freshly armed
	/// shot.
	/// </summary>
	private IEnumerator RestartShooting(){
		yield return new WaitForSeconds(.5f);
		game_status = 1;
		SceneAnim.gameObject.SetActive(true);
		BufferTime = -1;
		Reset_Hit_Status();
	}

	/// <summary>
	/// is_shooting is set before the respawn, so the new ball accepts input at once.
	/// </summary>
	private void Reset_Hit_Status(){
		is_shooting = true;
		Reset_Shooting_Status();
	}

	/// <summary>
	/// Scores one shot, shows its feedback, and either schedules the next shot or, when count_left
	/// reaches zero, the result dialog.
	/// </summary>
	private void HitComplete(bool success = true){
		bool play_indep = true;
		if(!success){
			DataModels.MaskObject t_maskObj = DataModels.CurrentUserObject.instance.maskObj;
			if(null != t_maskObj && !t_maskObj.disable_burger){
				// Integer division by 20 is zero only for random values below 20. For example 13 /
				// 20 = 0 shows the burger panel, while 45 / 20 = 2 does not.
				int t_random_value = ToolObject.RandomValue(0, 100) / 20;
				
				if(t_random_value == 0){
					play_indep = false;
					StartCoroutine(ShowBurger(3f));
				}
			}
		}

		// Tags choose which pool of random hint messages is used.
		string t_result = success ? "hit" : "fail_hit"; // logic constants
		string t_hint_message = DataModels.HintMessageObject.instance.RandomMessageWithTag(t_result);
		SetEachHit_Message(success, t_hint_message);
		SetEachHit_Message_Icon(success);
		// When the burger panel shows, the per-shot panel is skipped and ShowBurger restarts play
		// instead of TimerTick.
		if(play_indep)
			SetEachHitEnabled();

		// count per hit
		if(success){
			count_hit ++;

			// Goals are added to total_score at once; for example 7 goals from 170 gives 240.
			total_score += score_perHit;
			SetTotalScoreLabel(total_score);
		}

		count_left --;
		SetShootingLeftLabel(count_left);
		
		// On the last shot the result dialog opens after 3.2 s, and the per-shot audio and
		// TimerTick are skipped.
		if(count_left <= 0){
			StartCoroutine(Delay_To_Show_Result(3.2f));
			return;
		}
		
		PlayAudio(success ? DataModels.SoundType.countdown_hit : DataModels.SoundType.countdown_miss);

		if(play_indep)
			StartCoroutine(TimerTick(2f));
	}


	/// <summary>
	/// Builds the end-of-round dialog; logged-in players get the total-score layout, a taller box
	/// and buttons shifted down.
	/// </summary>
	private void ShootingComplete(){
		YumSendCount.YumSendMesg("射门完成提示页面");
		PlayAudio(DataModels.SoundType.check_in);
		SetShootingDisabled(true, true);

		DataModels.UserInfoObject t_userInfoObj = DataModels.CurrentUserObject.instance.userInfoObj;
		SetPlayerTotalScoreInfoEnabled(null != t_userInfoObj);

		// Round points: for example 7 goals give 70.
		SetLuckyScoreLabel(score_perHit*count_hit);
		SetShootingTotalHitLabel(count_hit);

		SetTotalScore_Playtime(total_score);

		string t_ShootingComplete_Message = DataModels.HintMessageObject.instance.RandomMessageWithTag("game_end");
		SetMessageBoxTitle(t_ShootingComplete_Message);
		
		SetMessageBoxButtonPosition(null != t_userInfoObj);
		SetMessageBoxButtonLabel();
		float t_scaleValue = null == t_userInfoObj ? 1f : 1.2f;
		MessageBox.localScale = new Vector3(1f, t_scaleValue, 1f);
		SetMessageBoxPanelEnabled(true);
		SetShootingSuccessPanelEnabled(true);
	}

	/// <summary>
	/// Pauses shooting for time seconds while the burger panel shows, then re-arms the next shot.
	/// </summary>
	private IEnumerator ShowBurger(float time = 3f){
		if(null == BurgerPanel){
			yield return null;
		}

		is_shooting = false;

		BurgerPanel.SetActive(true);
		SetChangeHeadEventEnabled(false);

		yield return new WaitForSeconds(time);

		BurgerPanel.SetActive(false);
		Reset_Hit_Status();

		SetChangeHeadEventEnabled(true);
	}

	/// <summary>
	/// Forces an outcome for a weak kick that may still be rolling slowly.
	/// </summary>
	private IEnumerator Timer_SlowSpeedShooting(float time = 2f){
		yield return new WaitForSeconds(time);

		OnShootingFinished("outcome");
	}

	private void Popup_SharePanel(){
		// This call sets the mask tap: for an invite-friend share it does nothing, and for the
		// others it calls OnShareCanceld.
		SetShootingDisabled(true, DataModels.ShareType.InviteFriend == shareType);
		SetSharePlatformAvailableIcons();
		SetPlatFormSelectTitle();
		SetSharePanelEnabled(true);

		// The platform panel slides in again from its start each time it opens.
		TweenPosition tween_position = PlatformPanel.GetComponent<TweenPosition>();
		if(tween_position){
			tween_position.ResetToBeginning();
			tween_position.PlayForward();
		}
	}

	/// <summary>
	/// Guests see three login platforms; logged-in players see two share targets plus their login
	/// platform, read from the login_platform preference. Fewer than three sprites leaves the icons
	/// unchanged.
	/// </summary>
	private void SetSharePlatformAvailableIcons(){
		if(null == Sprites_icon || Sprites_icon.Length < 3){
			return;
		}
		string[] t_sprite_names = new string[Sprites_icon.Length];
		t_sprite_names[0] = "sina";
		t_sprite_names[1] = "renren";
		t_sprite_names[2] = "tencent";
		DataModels.UserInfoObject t_userinfoobj = DataModels.CurrentUserObject.instance.userInfoObj;
		if(null != t_userinfoobj){
			t_sprite_names[0] = "wechat";
			t_sprite_names[1] = "friendster";
			t_sprite_names[2] = PlayerPrefs.GetString("login_platform");
		}

		for(int i = 0; i < Sprites_icon.Length; i++){
			Sprites_icon[i].spriteName = t_sprite_names[i];
			Sprites_icon[i].MakePixelPerfect();
		}
	}

	private void SetPlatFormSelectTitle(){
		if(Label_Title_Plateform_Select){
			Label_Title_Plateform_Select.text = null != DataModels.CurrentUserObject.instance.userInfoObj ? " 我要去炫耀！ " : "选择社交平台登录";
		}
	}

	private void SetSharePanelEnabled(bool enabled = true){
		if(null != PlatformPanel){
			PlatformPanel.SetActive(enabled);
		}
	}

	/// <summary>
	/// Because total_score already holds the round's points, double_score adds them once more. For
	/// example, with 7 goals and a total of 170 it shows 240 and a lucky score of 140; without
	/// doubling it shows 170 and 70.
	/// </summary>
	private void SetShareSuccessPanelEnabled(bool enabled = true, bool double_score = true){
		if(null != Panel_ShareSuccess){
			Panel_ShareSuccess.SetActive(enabled);
		}

		int total_score_disp = 0;
		int lucky_score = 0;
		if(double_score){
			total_score_disp = total_score + score_perHit*count_hit;
			lucky_score = 2*score_perHit*count_hit;
		}else{
			total_score_disp = total_score;
			lucky_score = score_perHit*count_hit;
		}

		if(Label_Score_Share_Result){
			Label_Score_Share_Result.text = total_score_disp.ToString();
		}
		SetLuckyScoreLabel(lucky_score);

		MessageBox.localScale = Vector3.one;

		string t_title = double_score ? "双倍积分到手啦！" : "积分到手啦！";
		SetMessageBoxTitle(t_title);
	}

	/// <summary>
	/// Closes the friend picker: destroys its friend entries, frees unused assets, resets the
	/// scroll view and paging, then resumes shooting.
	/// </summary>
	private void CloseFacebook(){
		if(null != Copy_GoalKeeper){
			Copy_GoalKeeper.SetActive(false);
		}
		if(null != Options_ChangeHead){
			Options_ChangeHead.SetActive(false);
		}
		if(null != Panel_FaceBook){
			for(int i = 0; i < Panel_FaceBook.transform.childCount; i++){
				Transform t_child = Panel_FaceBook.transform.GetChild(i);
				if(null != t_child){
					// Destroy runs at the end of the frame, so childCount does not change while
					// this loop runs.
					Destroy(t_child.gameObject);
				}
			}

			Resources.UnloadUnusedAssets();
			Reset_Facebook();
		}

		has_next = 0;
		next = 0;

		SetShootingDisabled(false, true);
	}

	private void Reset_Facebook(){
		if(Face_Book){
			Face_Book.Reset_ScrollView();
		}
	}

	private void SetChangeHeadEnabled(bool enabled = true){
		if(null != Panel_ChangeHead){
			Panel_ChangeHead.SetActive(enabled);
		}
	}

	/// <summary>
	/// An empty functionName makes the change-head button send nothing.
	/// </summary>
	private void SetChangeHeadEventEnabled(bool enabled = true){
		if(null != Event_ChangeHead){
			Event_ChangeHead.functionName = enabled ? "OnChangeHeadClicked" : string.Empty;
		}
	}

	/// <summary>
	/// Commits the preview: the face on the copy mesh's second material becomes the original
	/// keeper's face and the remembered keeper, and the label becomes the remembered name.
	/// </summary>
	private void OnFriendSelectedConfirmed(){
		if(null == Role_Mesh_Original || null == Role_Mesh_Copy){
			return;
		}

		Material[] copy_materials = Role_Mesh_Copy.renderer.materials;
		if(null != copy_materials && copy_materials.Length >= 2){
			last_goal_keeper = copy_materials[1].mainTexture;
		}

		Material[] original_materials = Role_Mesh_Original.renderer.materials;
		if(null != original_materials && original_materials.Length >= 2){
			original_materials[1].mainTexture = last_goal_keeper;
		}

		if(Label_Goal_Keeper){
			last_goal_keeper_name = Label_Goal_Keeper.text;
		}

	}

	/// <summary>
	/// Undoes a preview by putting the last committed face back on both meshes and restoring the
	/// label.
	/// </summary>
	private void ResetGoalKeeperToLast(){
		Material[] copy_materials = Role_Mesh_Copy.renderer.materials;
		if(null != copy_materials && copy_materials.Length >= 2){
			copy_materials[1].mainTexture = last_goal_keeper;
			Material[] original_materials = Role_Mesh_Original.renderer.materials;
			if(null != original_materials && original_materials.Length >= 2){
				original_materials[1].mainTexture = last_goal_keeper;
			}

			if(Label_Goal_Keeper){
				Label_Goal_Keeper.text = last_goal_keeper_name;
			}
		}
	}

	/// <summary>
	/// Keeps the change-head button off until the result dialog opens.
	/// </summary>
	private IEnumerator Delay_To_Show_Result(float time = 3.2f){

		SetChangeHeadEventEnabled(false);
		yield return new WaitForSeconds(time);

		SetEachHitEnabled(false);

		SetChangeHeadEventEnabled(true);

		ShootingComplete();
	}

	/// <summary>
	/// Only the first tracking starts the intro; later calls only set the tracking flag that gates
	/// play.
	/// </summary>
	public void OnTrackingFound(){
		if(game_status == 0)
		{
			if(null != ScanPanel){
				ScanPanel.SetActive(false);
			}
			SceneAnim.Play("GameStart");
			game_status = 10;
		}

		tracking_flag = true;
	}

	public void OnTrackingLost(){
		tracking_flag = false;
	}

	/// <summary>
	/// Returns to the options after a game was picked; otherwise leaves for the Homepage.
	/// </summary>
	public void Back(GameObject obj){
		
		if(back_to_option){
			back_to_option = false;
			Reset_Game();
		}else{
			DataModels.LoadingSequencerObject.instance.seneName = "Homepage";
			Application.LoadLevel("Loading_Sequencer");
		}
	}

	//receive onClicked event from NGUIButtons option -- 射门  颠球
	public void OnOptionClicked(GameObject obj){
		if(null == obj){
			return;
		}

		back_to_option = true;

		// Dispatch is by the clicked button's object name, so scene object names must match these
		// strings.
		if(obj.name.Equals("Button_Shooting")){
			
			// State 1 is set here, but no shot is armed yet. Shooting_Start's tween ends in
			// OnTweenScaleFinished, whose RestartShooting calls Reset_Hit_Status and sets
			// is_shooting.
			game_status = 1;
			
			SetShootingPanelEnable(true);

			if(null != DataModels.CurrentUserObject.instance.userInfoObj){
				// The change-head panel appears inactive and is switched on 0.6 s after the
				// welcome tween ends.
				SetChangeHeadEventEnabled(false);
				
				SetChangeHeadEnabled(true);
			}

			YumSendCount.YumSendMesg("游戏选择-射门");
		}
		else if(obj.name.Equals("Button_Junggle")){
			DataModels.LoadingSequencerObject.instance.seneName = "Junggle";
			Application.LoadLevel("Loading_Sequencer");
			YumSendCount.YumSendMesg("游戏选择-颠球");
		}
	}


	public void OnOKClicked(GameObject obj){
		if(null != BurgerPanel){
			BurgerPanel.SetActive(false);
		}
		SetShootingDisabled(false, true);
	}

	/// <summary>
	/// Needs the network; a click with no object is ignored.
	/// </summary>
	public void OnLoginClicked(GameObject obj){
		if(!NetworkReachable()){
			return;
		}

		if(null == obj){
			return;
		}
		user_login = true;

		// Popup_SharePanel calls SetShootingDisabled again, so its shareType-based mask setting
		// replaces this one.
		SetShootingDisabled(true, false);
		Popup_SharePanel();
	}

	public void OnCancelClicked(GameObject obj){

		SetShootingDisabled(false, true);

		// The label is refreshed because the dialog may have shown different counts.
		SetShootingLeftLabel(count_left);
	}

	public void OnUserHeadClicked(){
		// Ignored while the ranking screen is open.
		if(RankingPanel.activeSelf)
			return;

		SetShootingDisabled(true, true);
		
		SetLogoutPanelEnabled(true);
	}

	public void OnLogoutCanceled(GameObject obj){
		SetShootingDisabled(false, true);
		
		SetLogoutPanelEnabled(false);
	}

	/// <summary>
	/// Logs out locally first: clears the score, round counters, paging and panels, and restores
	/// the default keeper.
	/// </summary>
	public void OnLogoutClicked(GameObject obj){
		total_score = 0;
		SetTotalScoreLabel(0);
		

		ResetHitCount();
		SetShootingLeftLabel(total_hit);

		has_next = 0;
		next = 0;
		
		SetLogoutPanelEnabled(false);
		if(null != LoginSuccessPanel){
			LoginSuccessPanel.SetActive(false);
		}
		if(null != LoginButton){
			LoginButton.SetActive(true);
		}

		// The order matters: the reset puts the default face on the copy mesh, and the confirm
		// then copies it to the original.
		OnClickReset_To_Default_Head();
		OnFriendSelectedConfirmed();
		SetChangeHeadEnabled(false);
		
		SetShootingDisabled(false, true);
		


		// The account removal and the server logout are requested last, after the UI has been
		// reset.
		Logout();
	}



	public void OnShowRankingClicked(){
		if(!NetworkReachable()){
			return;
		}
		SetOverRankPanelEnabled(false);
		SetRankingListEnabled(true);
	}

	public void OnShareRankingClicked(){
		if(!NetworkReachable()){
			return;
		}
		SetOverRankPanelEnabled(false);
		SetRankingEnabled(false);
		shareType = DataModels.ShareType.InviteFriend;
		Popup_SharePanel();
	}

	public void OnGoOnShootingClicked(){
		SetRankingListEnabled(false);
		SetRankingEnabled(false);
		SetShootingDisabled(false, true);
	}

	public void OnSwitchGameClicked(){
		Back(null);
	}

	public void OnGameEndButtonClicked(GameObject obj){
		if(null == obj){
			return;
		}

		DataModels.UserInfoObject t_userInfoObj = DataModels.CurrentUserObject.instance.userInfoObj;
		// Without network, a logged-in player's left button (points sync) and every right-button
		// click are refused; a guest's left button still works offline.
		if(!NetworkReachable() && ((obj.name.Equals("Button_Left") && null != t_userInfoObj) || obj.name.Equals("Button_Right"))){
			return;
		}

		SetMessageBoxPanelEnabled(false);
		SetShootingSuccessPanelEnabled(false);
		
		if(obj.name.Equals("Button_Left")){
			// A guest who declines to log in loses the round, so total_score goes back to 0.
			if(null == t_userInfoObj){
				total_score = 0;
				SetTotalScoreLabel(total_score);
				SetShootingDisabled(false, true);
			}else{
				//add points && update
				User_AddPoints(score_perHit*count_hit);

				// Ranking is read after a fixed one-second wait, not on a reply to the add-points
				// request.
				StartCoroutine(CheckSynPointsResult());

			}

			ResetHitCount();
			SetShootingLeftLabel(total_hit);
		}
		else if(obj.name.Equals("Button_Right")){
			//share
			if(null != t_userInfoObj){
				shareType = DataModels.ShareType.NewFootball;
				
				YumSendCount.YumSendMesg("射门结束-分享");
			}

			// Only count_left is reset; count_hit is kept so the share or login that follows can
			// still credit this round.
			count_left = total_hit;
			// A login from here is not the login button's: LoginComplete credits the finished round.
			user_login = false;
			SetShootingLeftLabel(total_hit);
			Popup_SharePanel();
		}
	}

	public void OnShareClicked(GameObject obj){
		if(!NetworkReachable()){
			return;
		}
		shareType = DataModels.ShareType.NewFootball;
		Popup_SharePanel();
	}



	/// <summary>
	/// Logged-in players go back to the result dialog. Guests lose the finished round's points
	/// unless they log in (a login not from the login button came from the result dialog).
	/// </summary>
	public void OnShareCanceld(){
		if(null != DataModels.CurrentUserObject.instance.userInfoObj){
			//back
			SetMessageBoxPanelEnabled(true);
			SetShootingSuccessPanelEnabled(true);
			SetSharePanelEnabled(false);
			return;
		}else{
			// For example, a guest who opened login from the button in the middle of a round keeps
			// the score when cancelling; any other guest cancel clears it.
			if(count_left <= 0 || !user_login){
				ResetHitCount();
				SetShootingLeftLabel(total_hit);
				total_score = 0;
				SetTotalScoreLabel(0);
			}
		}
		SetSharePanelEnabled(false);
		SetShootingDisabled(false, true);
	}

	public void OnShareOKClicked(GameObject obj){
		SetShareSuccessPanelEnabled(false);

		SetShootingSuccessPanelEnabled(false);

		// assuming share success = true
		SynPointsResult();

		ResetHitCount();
		SetShootingLeftLabel(total_hit);

		// Play stays paused in state 100 while the ranking screen is shown.
		SetShootingDisabled(true, true);
	}

	public void OnChangeHeadClicked(GameObject obj){

		if(!NetworkReachable()){
			return;
		}
		//show chang head panel
		YumSendCount.YumSendMesg("点击换头像按钮");
		DataModels.UserInfoObject t_userinfo = DataModels.CurrentUserObject.instance.userInfoObj;
		if(null == t_userinfo){
			return;
		}
		SetShootingDisabled(true, true);

		if(null != t_userinfo){
			cn.sharesdk.unity3d.PlatformType t_platform = cn.sharesdk.unity3d.PlatformType.SinaWeibo;
			t_platform = (cn.sharesdk.unity3d.PlatformType)PlayerPrefs.GetInt("selected_platform");
			// The first-page cursor is 1 for RenRen and 0 for the other platforms; the platform
			// comes from the selected_platform preference.
			int t_from = t_platform == cn.sharesdk.unity3d.PlatformType.RenRen ? 1 : 0;
			Face_Book.SetLoadingActivityIndicatorEnabled(true);
			if(Share_Tool){
				Share_Tool.ListFriends(t_platform, t_from);
			}
		}
		if(null != Copy_GoalKeeper){
			Copy_GoalKeeper.SetActive(true);
		}
	}

	/// <summary>
	/// Only previews the default face and name on the copy mesh; nothing is committed until
	/// confirm.
	/// </summary>
	public void OnClickReset_To_Default_Head(){
		
		if(null != Original_Head){
			System.Collections.Hashtable t_friend_info = new System.Collections.Hashtable(2);
			t_friend_info.Add("friend_name", "换守门员");
			t_friend_info.Add("profile_texture", Original_Head);
			OnSelectedFriend(t_friend_info);
		}
	}

	public void OnClickConfirm_To_Change_Head(){
		OnFriendSelectedConfirmed();
		CloseFacebook();

		YumSendCount.YumSendMesg("换头像成功");
	}

	public void OnClickCancel_To_Default_Head(){
		ResetGoalKeeperToLast();
		CloseFacebook();
	}

	/// <summary>
	/// For guests each button logs in with a platform; for logged-in players the buttons share the
	/// round's result. WeChat targets that Share_Tool reports invalid are refused before anything
	/// changes.
	/// </summary>
	public void OnPlatformSelected(GameObject obj){
		cn.sharesdk.unity3d.PlatformType t_platform = cn.sharesdk.unity3d.PlatformType.SinaWeibo; //default = sina

		
		DataModels.UserInfoObject t_obj = DataModels.CurrentUserObject.instance.userInfoObj;
		if(null != t_obj){
			// check platform valid
			if(obj.name.Contains("Platform_First") || obj.name.Contains("Platform_Second")){
				if(obj.name.Contains("Platform_First")){
					t_platform = cn.sharesdk.unity3d.PlatformType.WeChat;
				}else{
					t_platform = cn.sharesdk.unity3d.PlatformType.WeChatMoments;
				}
				if(Share_Tool && !Share_Tool.IsValid(t_platform)){
					return;
				}
			}
		}

		SetShootingDisabled(true, true);

		string t_btn_name = string.Empty;
		if(obj.name.Contains("Platform_First")){
			if(null == t_obj){
				t_platform = cn.sharesdk.unity3d.PlatformType.SinaWeibo;
				t_btn_name = "登录界面-新浪微博";
			}else{
				t_platform = cn.sharesdk.unity3d.PlatformType.WeChat;
				// The doubled round points go in s_p and 2 in s_t; OnShareComplete deletes both
				// keys.
				PlayerPrefs.SetInt("s_p", 2*score_perHit*count_hit);
				PlayerPrefs.SetInt("s_t", 2);
				t_btn_name = "分享微信";
			}
		}
		else if(obj.name.Contains("Platform_Second")){
			if(null == t_obj){
				t_platform = cn.sharesdk.unity3d.PlatformType.RenRen;
				t_btn_name = "登录界面-人人网";
			}else{
				t_platform = cn.sharesdk.unity3d.PlatformType.WeChatMoments;
				PlayerPrefs.SetInt("s_p", 2*score_perHit*count_hit);
				PlayerPrefs.SetInt("s_t", 2);
				t_btn_name = "分享朋友圈";
			}
			
		}
		else if(obj.name.Contains("Platform_Third")){
			if(null == t_obj){
				t_platform = cn.sharesdk.unity3d.PlatformType.TencentWeibo;
				t_btn_name = "登录界面-腾讯微博";
			}else{
				// The third share target is the platform the player logged in with.
				t_platform = (cn.sharesdk.unity3d.PlatformType)PlayerPrefs.GetInt("selected_platform");
				t_btn_name = "分享当前社交账号";
			}
		}

		YumSendCount.YumSendMesg(t_btn_name);

		if(Share_Tool){
			if(null == t_obj){
				Share_Tool.GetUserInfo(t_platform);

				// Starting the coroutine by name lets OnGetUserInfoComplete stop it with
				// StopCoroutine("LoginTimerStart"); otherwise it reports a timeout after 10 s.
				StartCoroutine("LoginTimerStart");

			}else{
				string t_share_copy = "完美的射门！冲出亚洲就靠我了！美味餐厅“K球吧”实景增强足球手游，随时享受颠球和射门乐趣！还能赚积分、抽取智能手机、平板电脑等丰厚大礼！即刻体验：http://m.brand.example/football/feeds/index.html";
				// NewFootball picks between two texts using maskObj.disable_share_copywriting;
				// InviteFriend has its own text; other types keep the default.
				switch(shareType){
				case DataModels.ShareType.NewFootball:
					if(null != DataModels.CurrentUserObject.instance.userInfoObj){
						t_share_copy = DataModels.CurrentUserObject.instance.maskObj.disable_share_copywriting ? 
							"完美的射门！冲出亚洲就靠我了！快来下载美味餐厅“K球吧”实景增强足球游戏 ，随身携带的绿荫球场！即刻体验：http://m.brand.example/football/feeds/index.html" 
							: "完美的射门！冲出亚洲就靠我了！美味餐厅“K球吧”实景增强足球手游，随时享受颠球和射门乐趣！还能赚积分、抽取智能手机、平板电脑等丰厚大礼！即刻体验：http://m.brand.example/football/feeds/index.html";
					}
					break;
				case DataModels.ShareType.InviteFriend:
					t_share_copy = "哥玩的不是足球，是球技…美味餐厅“K球吧”，实景增强足球手游，劲爆射门、实景颠球、周周有奖，等你展身手！即刻体验： http://m.brand.example/football/feeds/index.html";
					break;
				default:
					break;
				}
				Share_Tool.Share(t_platform, t_share_copy, "http://m.brand.example/football/feeds.jpg", "http://m.brand.example/football/feeds/index.html", cn.sharesdk.unity3d.ContentType.News);
			}
		}
		SetSharePanelEnabled(false);
	}

	public void Shooting_Start(){
		TweenScaleEffect();
	}

	/// <summary>
	/// Adds a fresh TweenScale on every call that shrinks the welcome panel to zero over 0.5 s;
	/// OnTweenScaleFinished removes it.
	/// </summary>
	private void TweenScaleEffect(){

		if(null != WelcomePanel){
		tween_scale = WelcomePanel.AddComponent<TweenScale>();
			if(tween_scale){
				tween_scale.from = Vector3.one;
				tween_scale.to = Vector3.zero;
				tween_scale.method = UITweener.Method.BounceOut;
				tween_scale.duration = 0.5f;
				EventDelegate.Add(tween_scale.onFinished, OnTweenScaleFinished);
			}
		}
		
	}

	private void SetWelcomeProperty(bool not_login = true){
		if(null != Reminder_Login){
			Reminder_Login.SetActive(not_login);
		}
		if(Label_Welcome){
			Label_Welcome.text = not_login ? "保持对准手游卡！" 
									: "欢迎你，" + (null == DataModels.CurrentUserObject.instance.userObj ? string.Empty : DataModels.CurrentUserObject.instance.userObj.user_name)
										+ "\r\n点击 换守门员 还可以选择好友\r\n当守门员哦~";
		}
	}

	/// <summary>
	/// "win" only marks success, so state 2 still waits for the ball to slow; "isCatch" and
	/// "outcome" end the shot at once. "isCatch" also forces a loss.
	/// </summary>
	public void OnShootingFinished(string event_name){
		if(string.IsNullOrEmpty(event_name)){
			return;
		}
		if(event_name.Equals("win")){
			shooting_win = true;
		}
		else if(event_name.Equals("isCatch")){
			shooting_win = false;
			shooting_outcome = true;
		}
		else if(event_name.Equals("outcome")){
			shooting_outcome = true;
		}

	}

	// Tween Event
	public void OnTweenScaleFinished(){
		if(tween_scale){
			EventDelegate.Remove(tween_scale.onFinished, OnTweenScaleFinished);
			Destroy(tween_scale); // destroy component
		}
		SetShootingDisabled(false, true);

		StartCoroutine(Delay_ChangeHeadEventEnabled());
	}

	private IEnumerator Delay_ChangeHeadEventEnabled(){
		yield return new WaitForSeconds(0.6f);
		SetChangeHeadEventEnabled(true);
	}

	/// <summary>
	/// Indexes are 1-based and need at least three digits. For example "3" hides Countdowns[2], and
	/// "1" ends the countdown. A string that is not an integer makes int.Parse throw.
	/// </summary>
	public void OnCountDownComplete(string obj_index){
		if(string.IsNullOrEmpty(obj_index)|| null == Countdowns || Countdowns.Length < 3){
			return;
		}

		int obj_index_value = int.Parse(obj_index);

		if(obj_index_value < 1 || obj_index_value > Countdowns.Length){
			return;
		}

		Countdowns[obj_index_value - 1].SetActive(false);

		if(obj_index_value == 1){
			OnCountDownFinished();
			PlayAudio(DataModels.SoundType.countdown_end);
		}
	}

	/// <summary>
	/// A string result, a platform error or the "timeout" from LoginTimerStart, aborts the login
	/// and resumes play. Any other result logs in with the stored userObj.
	/// </summary>
	public void OnGetUserInfoComplete(object obj){
		StopCoroutine("LoginTimerStart");
		if(obj is DataModels.UserObject){
			DataModels.CurrentUserObject.instance.userObj = obj as DataModels.UserObject;
		}

		if(obj is string){
			DataModels.CurrentUserObject.instance.userObj = null;
			SetShootingDisabled(false, true);
			return;
		}

		Login(DataModels.CurrentUserObject.instance.userObj);
	}

	/// <summary>
	/// An error text that contains "cancel" earns only the single round points. For example, 7
	/// goals give 70 on cancel and 140 otherwise; the success panel is doubled to match.
	/// </summary>
	public void OnShareComplete(string error){
		
		PlayerPrefs.DeleteKey("s_p");
		PlayerPrefs.DeleteKey("s_t");

		YumSendCount.YumSendMesg("分享成功");

		switch(shareType){
		case DataModels.ShareType.NewFootball:
			User_AddPoints(error.Contains("cancel") ? score_perHit*count_hit : 2*score_perHit*count_hit);
			SetShareSuccessPanelEnabled(true, !error.Contains("cancel"));
			SetShootingSuccessPanelEnabled(true);
			break;
		case DataModels.ShareType.InviteFriend:
			SetOverRankPanelEnabled(true, false);
			SetRankingEnabled(true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Expects a Hashtable with "friends", "hasNext" and "next"; a string result leaves the picker
	/// open with its loading indicator still on.
	/// </summary>
	public void OnListFriendsComplete(object info){

		if(null != Options_ChangeHead){
			Options_ChangeHead.SetActive(true);
		}

		if(info is string){
			return;
		}

		System.Collections.Hashtable t_hashtable = info as System.Collections.Hashtable;

		if(Face_Book){
			Face_Book.SetLoadingActivityIndicatorEnabled(false);
		}


		if(null == t_hashtable || !t_hashtable.Contains("friends")){
			return;
		}

		List<DataModels.UserObject> t_friends = (List<DataModels.UserObject>)t_hashtable["friends"];
		if(null == t_friends || t_hashtable.Count <= 0){
			return;
		}

		// Paging state is stored so OnLoadMore can ask for the next page.
		has_next = System.Convert.ToInt32(t_hashtable["hasNext"]);
		next = System.Convert.ToInt32(t_hashtable["next"]);
		if(Face_Book){
			Face_Book.SynEnd = true;
			Face_Book.FamilarFaces(t_friends);
		}
	}

	/// <summary>
	/// Preview only: changes the copy mesh's second material and the label; the original keeper
	/// changes on confirm.
	/// </summary>
	public void OnSelectedFriend(System.Collections.Hashtable fellow_info){
		if(null == fellow_info){
			return;
		}

		if(fellow_info.ContainsKey("profile_texture")){
			Texture texture = (Texture)fellow_info["profile_texture"];
			if(null != Role_Mesh_Copy){
				Material[] materials = Role_Mesh_Copy.renderer.materials;
				if(null != materials && materials.Length >= 2){
					materials[1].mainTexture = texture;
				}
			}
		}

		if(fellow_info.ContainsKey("friend_name")){
			string fellow_name = (string)fellow_info["friend_name"];
			if(Label_Goal_Keeper){
				Label_Goal_Keeper.text = fellow_name;
			}

			
		}

		fellow_info = null;
	}

	/// <summary>
	/// Does nothing once the last page has been reported (has_next 0).
	/// </summary>
	public void OnLoadMore(){
		if(has_next != 0){
			//check network reachability
			if(!NetworkReachable()){
				return;
			}
			cn.sharesdk.unity3d.PlatformType t_platform = cn.sharesdk.unity3d.PlatformType.SinaWeibo; //default = sina
			t_platform = (cn.sharesdk.unity3d.PlatformType)PlayerPrefs.GetInt("selected_platform");
			if(Face_Book){
				Face_Book.SetLoadingActivityIndicatorEnabled(true);
			}

			if(Share_Tool){
				Share_Tool.ListFriends(t_platform, next);
			}
		}
	}

	private void Login(DataModels.UserObject user){
		cn.sharesdk.unity3d.PlatformType t_platform = cn.sharesdk.unity3d.PlatformType.SinaWeibo; //default = sina
		t_platform = (cn.sharesdk.unity3d.PlatformType)PlayerPrefs.GetInt("selected_platform");
		// Converts the selected platform to the server's login code: SinaWeibo 1, TencentWeibo 2,
		// RenRen 3, and 1 for any other.
		int platform_value = 1;
		switch(t_platform){
		case cn.sharesdk.unity3d.PlatformType.SinaWeibo:
			platform_value = 1;
			break;
		case cn.sharesdk.unity3d.PlatformType.RenRen:
			platform_value = 3;
			break;
		case cn.sharesdk.unity3d.PlatformType.TencentWeibo:
			platform_value = 2;
			break;
		default:
			break;
		}

		if(NetMedium){
			NetMedium.request_item = DataModels.RequestItem.DoLogin;
			NetMedium.DoLogin(platform_value, user.user_id, user.user_name, user.image_url);
		}
	}

	public void LoginComplete(){
		// Without user info the login failed, and the round counters reset.
		if(null == DataModels.CurrentUserObject.instance.userInfoObj){
			ResetHitCount();
			SetShootingLeftLabel(total_hit);
			return;
		}
		
		
		total_score = DataModels.CurrentUserObject.instance.userInfoObj.total_points;
		
		SetTotalScoreLabel(total_score);
		
		ShowLoginSuccessPanel();
		
		SetChangeHeadEventEnabled(false);
		
		SetChangeHeadEnabled(true);
		
		SetWelcomeProperty(false);

		SetWelcomePanelEnable(true);

		// A login started from the result dialog credits the finished round before the counters
		// reset.
		if(!user_login){
			User_AddPoints(score_perHit*count_hit);
			ResetHitCount();
			SetShootingLeftLabel(total_hit);
		}
	}

	private void User_AddPoints(int points){
		Debug.Log("User_AddPoints");
		if(NetMedium){
			NetMedium.request_item = DataModels.RequestItem.DoAddPoints;
			// The first argument is fixed at 2 for every points request from this scene.
			NetMedium.DoAddPoints(2, points);
		}
	}

	private void OnUserAddPointsComplete(){
		// The server's total replaces the local total, including the goals added during the round.
		total_score = DataModels.CurrentUserObject.instance.userInfoObj.total_points;
		SetTotalScoreLabel(total_score);
	}

	private IEnumerator CheckSynPointsResult(){
		yield return new WaitForSeconds(1f);
		SynPointsResult();
	}

	private void SynPointsResult(){
		Debug.Log("SynPointsResult");
		SetRankingEnabled(true);
		DataModels.UserInfoObject t_userinfo = DataModels.CurrentUserObject.instance.userInfoObj;
		// A lower number is a better rank. If the player now ranks ahead of over_fellow (for
		// example 5 against 6), the over-rank panel and the level-up sound play; otherwise the
		// plain ranking list opens.
		if(t_userinfo.ranking < t_userinfo.over_fellow.ranking){
			SetOverRankPanelEnabled(true);

			PlayAudio(DataModels.SoundType.levelup_panel);

		}else{
			SetRankingListEnabled(true);
		}
	}

	private void SetShootingLeftLabel(int count){
		if(Label_Hit_Left){
			Label_Hit_Left.text = count.ToString();
		}
	}

	private void SetLuckyScoreLabel(int score){
		if(Label_Lucky_Score){
			Label_Lucky_Score.text = score.ToString();
		}
	}

	private void SetTotalScore_Playtime(int score){
		if(Label_Total_Score_PlayTime){
			Label_Total_Score_PlayTime.text = score.ToString();
		}
	}

	private void SetShootingTotalHitLabel(int count){
		if(Label_Count_Hit){
			Label_Count_Hit.text = count.ToString();
		}
	}

	private void SetPlayerTotalScoreInfoEnabled(bool enabled = true){
		if(null != Layout_Login){
				Layout_Login.SetActive(enabled);
		}
		if(null != Layout_Not_Login){
			Layout_Not_Login.SetActive(!enabled);
		}
	}

	private void SetMessageBoxTitle(string title){
		if(Label_Message_Title){
			Label_Message_Title.text = title;
		}
	}

	private void SetMessageBoxButtonPosition(bool login = true){
		// Logged-in layouts are taller, so their buttons sit 45 units lower.
		float y_value = login ? -45f : 0f;
		if(null != ButtonAction){
			ButtonAction.localPosition = new Vector3(0f, y_value, 0f);
		}
	}

	private void SetMessageBoxButtonLabel(){
		DataModels.UserInfoObject t_userinfo = DataModels.CurrentUserObject.instance.userInfoObj;
		if(null == t_userinfo){
			Label_Message_Button_Left.text = "暂不登录";
			Label_Message_Button_Right.text = "登录保留积分";
		}else{
			Label_Message_Button_Left.text = "确定";
			Label_Message_Button_Right.text = "分享";
		}
	}

	private void SetMessageBoxPanelEnabled(bool enabled = true){
		if(null != Panel_MessageBox){
			Panel_MessageBox.SetActive(enabled);
		}
	}

	private void SetShootingSuccessPanelEnabled(bool enabled = true){
		if(null != Panel_ShootingSuccess){
			Panel_ShootingSuccess.SetActive(enabled);
		}
	}

	private void SetEachHit_Message(bool success, string message){
		if(success){
			if(Label_Hit){
				Label_Hit.text = message;
			}
		}else{
			if(Lable_Hit_Failed){
				Lable_Hit_Failed.text = message;
			}
		}
	}

	private void SetEachHit_Message_Icon(bool success = true){
		if(null != HitSuccessBox){
			HitSuccessBox.SetActive(success);
		}

		if(null != HitFailedBox){
			HitFailedBox.SetActive(!success);
		}
	}

	/// <summary>
	/// Disabling also hides both result icons, so the next enable shows only the icon set by
	/// SetEachHit_Message_Icon.
	/// </summary>
	private void SetEachHitEnabled(bool enabled = true){
		if(!enabled){
			if(null != HitSuccessBox){
				HitSuccessBox.SetActive(false);
			}
			
			if(null != HitFailedBox){
				HitFailedBox.SetActive(false);
			}
		}

		if(null != Panel_EachShootingResult){
			Panel_EachShootingResult.SetActive(enabled);
		}
	}

	private void SetTotalScoreLabel(int points){
		if(Label_Total_Score){
			Label_Total_Score.text = points.ToString();
		}
	}

	private void SetMaskViewEnabled(bool enabled = true){
		if(null != MaskView){
			MaskView.SetActive(enabled);
		}
	}

	private void SetRankingEnabled(bool enabled = true){
		if(null != RankingPanel){
			RankingPanel.SetActive(enabled);
		}

		if(null != Ranking_Background){
			Ranking_Background.SetActive(enabled);
		}

		if(null != Ranking_Background_Bottom){
			Ranking_Background_Bottom.SetActive(enabled);
		}

		if(null != Ranking_NavigationBar){
			Ranking_NavigationBar.SetActive(enabled);
			if(Panel_NavigationBar){
				// The navigation bar's depth goes up to 6 while the ranking screen is open and
				// back to 3 when it closes.
				Panel_NavigationBar.depth = enabled ? 6 : 3;
			}
		}
	}

	/// <summary>
	/// Fills both ranking rows from the current user data and downloads both avatars. play_anim
	/// false jumps the level-up clip to its last frame instead of playing it.
	/// </summary>
	private void SetOverRankPanelEnabled(bool enabled = true, bool play_anim = true){

		if(enabled){
			DataModels.UserObject t_curuser = DataModels.CurrentUserObject.instance.userObj;
			DataModels.UserInfoObject t_userinfo = DataModels.CurrentUserObject.instance.userInfoObj;
			if(Label_Cur_User_Name){
				Label_Cur_User_Name.text = t_curuser.user_name;
			}
			if(Label_Score_CurUser){
				Label_Score_CurUser.text = t_userinfo.total_points.ToString();
			}
			if(Label_Cur_User_Rank){
				Label_Cur_User_Rank.text = t_userinfo.ranking.ToString();
			}
			if(!string.IsNullOrEmpty(t_curuser.image_url) && null != Texture_Cur_User){
				NetWork.Custom_GameObject obj = new NetWork.Custom_GameObject(string.Empty);
				obj.gameObject = Texture_Cur_User;
				StartCoroutine(NetWork.NetworkHelper.DownloadAsset(t_curuser.image_url, NetWork.AssetType.AT_UITexture, obj));
			}

			if(Label_Fellow_Name){
				Label_Fellow_Name.text = t_userinfo.over_fellow.fellow_name;
			}
			if(Label_Score_Fellow){
				Label_Score_Fellow.text = t_userinfo.over_fellow.points.ToString();
			}
			if(Label_Fellow_Rank){
				// The passed player's rank is shown as the player's rank plus one; for example
				// rank 5 shows 6.
				Label_Fellow_Rank.text = (t_userinfo.ranking + 1).ToString();
			}
			if(!string.IsNullOrEmpty(t_userinfo.over_fellow.image_url) && null != Texture_Fellow){
				NetWork.Custom_GameObject obj = new NetWork.Custom_GameObject(string.Empty);
				obj.gameObject = Texture_Fellow;
				StartCoroutine(NetWork.NetworkHelper.DownloadAsset(t_userinfo.over_fellow.image_url, NetWork.AssetType.AT_UITexture, obj));
			}

			if(animator_levelup){
				if(play_anim){
					animator_levelup["LevelUIAni_Update"].normalizedTime = 0;
				}else{
					animator_levelup["LevelUIAni_Update"].normalizedTime = 1;
				}
				animator_levelup.Play();
			}

		}

		if(null != OverFellowPanel){
			OverFellowPanel.SetActive(enabled);
		}
	}

	private void SetRankingListEnabled(bool enabled = true){
		if(null != RankingList){
			RankingList.SetActive(enabled);
		}
	}

	private void SetLogoutPanelEnabled(bool enabled = true){
		if(uipanel_maskview){
			// The mask depth goes up to 40 so it covers everything below the logout panel, and
			// back to 4 afterwards.
			uipanel_maskview.depth = enabled ? 40 : 4;
		}

		if(null != LogoutPanel){
			LogoutPanel.SetActive(enabled);
		}
	}

	/// <summary>
	/// Does nothing without a user object; otherwise it swaps the login button for the name and
	/// avatar panel.
	/// </summary>
	private void ShowLoginSuccessPanel(){
		DataModels.UserObject t_user = DataModels.CurrentUserObject.instance.userObj;
		if(null == t_user){
			return;
		}

		if(null != LoginSuccessPanel){
			LoginSuccessPanel.SetActive(true);
		}

		if(Label_User_Name && !string.IsNullOrEmpty(t_user.user_name)){
			Label_User_Name.text = t_user.user_name;
		}

		if(!string.IsNullOrEmpty(t_user.image_url) && null != Texture_Head){
			NetWork.Custom_GameObject t_obj = new NetWork.Custom_GameObject(string.Empty);
			t_obj.gameObject = Texture_Head;
				StartCoroutine(NetWork.NetworkHelper.DownloadAsset(t_user.image_url, NetWork.AssetType.AT_UITexture, t_obj));
		}

		if(null != LoginButton){
			LoginButton.SetActive(false);
		}
	}

	private void Logout(){
		if(Share_Tool){
			cn.sharesdk.unity3d.PlatformType t_platform = cn.sharesdk.unity3d.PlatformType.SinaWeibo; //default = sina
			// The account removed is the one for the platform stored in selected_platform.
			t_platform = (cn.sharesdk.unity3d.PlatformType)PlayerPrefs.GetInt("selected_platform");
			Share_Tool.RemoveAccount(t_platform);
		}


		if(NetMedium){
			NetMedium.request_item = DataModels.RequestItem.DoLoginOut;
			NetMedium.DoLoginOut();
		}
	}

	private void PlayAudio(DataModels.SoundType sound_type){
		if(Audios_Manager){
			Audios_Manager.PlayAudio(sound_type);
		}
	}

	/// <summary>
	/// Shows the network error box whenever it returns false, so callers only have to return.
	/// </summary>
	private bool NetworkReachable(){
		bool reachable = ToolObject.NetworkReachable();
		if(!reachable){
			ShowNetworkErrorMessage();
		}
		return reachable;
	}

	private void ShowNetworkErrorMessage(){
		if(null != Network_Error_Box){
			Network_Error_Box.SetActive(true);
		}
	}

	private IEnumerator LoginTimerStart(){
		yield return new WaitForSeconds(10.0f);
		// Reuses the failure path of OnGetUserInfoComplete with a "timeout" string.
		OnGetUserInfoComplete("timeout");
	}
}
