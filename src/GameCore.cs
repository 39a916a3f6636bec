/*
 * Drives one night of play: it picks the day, switches the room shown on the security camera,
 * turns the player's view left, right and back, runs the in-game clock and decides between clear
 * and game over. Most behaviour is wired in Start as reactive subscriptions on shared flags
 * (setting.isPlay, isGameClear, isGameOver, isDisplayNoizeMode, isPlayOkyo, player.look), so other
 * code mostly just sets a flag. The clock ticks only while playing and no outcome is set; reaching
 * the time limit sets isGameClear, whose subscription ends the night. GameClear or GameOver fades
 * in a panel, and the matching Complete method then sets up sharing, ads, saving and scene
 * changes.
 */
using System;
using UnityEngine;
using UniLinq;
using UniRx;
using DarkTonic.MasterAudio;
public class GameCore : SingletonMonoBehaviour<GameCore>
{
	public GameSetting setting;
	
	
	public EnemyCore[] enemyList;
	public RoomModel[] roomList;

	/// <summary>
	/// Id of the room currently on the camera; Awake sets it to -1 so the first
	/// ChangeRoomCameraPlayerRoom always switches.
	/// </summary>
	public int checkRoomID;
	
	/// <summary>
	/// In-game seconds elapsed; TimeUpdate advances it 90 times faster than Time.deltaTime.
	/// </summary>
	public float totalTime;

	public string nowTimeText = string.Empty;

	public PlayerCore player;

	public RoomCamera roomCamera;
	
	[Range(1,6)]
	public int nowDay = 1; 
	
	public enum PlayerLook
	{
		LEFT,
		RIGHT,
		CENTER
	}

	public PlayerLook nextCameraMove = PlayerLook.CENTER;


	/// <summary>
	/// Seconds each look rotation tween lasts.
	/// </summary>
	private float cameraTweenTime = 0.5f;

	/// <summary>
	/// Subtracted from player.gazeNow each time a look rotation finishes.
	/// </summary>
	public int gazeGainValue = 5;


	/// <summary>
	/// 夜のメインライト
	/// </summary>
	public Light mainLight;

	public bool isDisplayNoizeMode;

	public bool isPause;

	public UISprite cameraEffect;


	public bool inPlayerRoom;


	public GameObject buttonList;

	public float swipeX;

	public UILabel timeLabel;
	public UILabel dayLabel;
	public UISprite reiryokuText;

	public UIPanel gameClearPanel;
	public UIPanel gameOverPanel;

	public bool isPlayOkyo;

	public bool useOkyo;

	/// <summary>
	/// Cache for GetPlayerRoomID; -1 means not yet looked up.
	/// </summary>
	private int chashPlayerRoomID = -1;

	/// <summary>
	/// セリフ監視用
	/// </summary>
	public AutoTalk talk;

	/// <summary>
	/// ゲームクリア時のボタン類
	/// </summary>
	public NguiButtonRx nextStageButton;

	/// <summary>
	/// ゲームオーバー時のボタン類
	/// </summary>
	public NguiButtonRx titleBackButton;

	/// <summary>
	/// 操作説明View
	/// </summary>
	public HelpView helpview;


	
	/// <summary>
	/// タップオブジェクト
	/// </summary>
	public TapObject tapobj;
	
	
	

	public NguiButtonRx[] reviewButton;
	public SocialManager gameOverSnsButton;
	public SocialManager gameClearSnsButton;
	/// <summary>
	/// Reads the day from SystemManager when a scene reload handed one over (see
	/// GameClearComplete), then resets it. The help panel is kept but hidden only on day 1.
	/// </summary>
	void Awake () 
	{
		setting = gameObject.GetComponent<GameSetting>();
		player = SingletonMonoBehaviour<PlayerCore>.Instance;


		checkRoomID = -1;

		EasyTouch.On_Swipe += On_Swipe;
		EasyTouch.On_SwipeEnd += On_SwipeEnd;


		if(SystemManager.isLoadStart)
		{
			nowDay = SystemManager.day;
			SystemManager.Reset();
		}


		if(nowDay == 1)
		{
			this.helpview.panel.alpha = 0.0f;
		}
		else
		{
			Destroy(this.helpview.gameObject);
		}
		
		SingletonMonoBehaviour<ADManager>.Instance.nendIcon.Hide();
	}


	// Use this for initialization
	void Start () {


		SingletonMonoBehaviour<EnemyManager>.Instance.SetEnemySetting(enemyList,nowDay);




		dayLabel.text = string.Format("第{0}夜",nowDay);



		// Review buttons start hidden; the Complete methods show them again from certain days.
		reviewButton.ToList().ForEach(x =>
		{
			x.gameObject.SetActive(false);
		});


		enemyList.ToList().ForEach(x =>
		{
			x.isStart = true;
		});


		//セリフ表示開始からのヘルプ表示
		talk.ObserveEveryValueChanged(x => x.talkComplete)
			.Where(x => x == true)
			.First()
			.Subscribe(x =>
		{
			if(nowDay == 1)
			{
				helpview.ShowHide(5);

			}
		}).AddTo(this.gameObject);




		// ObserveEveryValueChanged only emits on change, so noise starts each time the flag goes
		// from false to true.
		this.ObserveEveryValueChanged(x => this.isDisplayNoizeMode)
			.Where(x => x == true)
			.Subscribe(x =>
			{
				roomCamera.StartNoize();
			}).AddTo(this.gameObject);



		// Three seconds after the flag is raised the noise stops and the flag is cleared, so a
		// later raise triggers both subscriptions again.
		this.ObserveEveryValueChanged(x => this.isDisplayNoizeMode)
			.Where(x => x == true)
			.Delay(TimeSpan.FromSeconds(3.0f))
			.Subscribe(x =>
			{
				roomCamera.StopNoize();
				isDisplayNoizeMode = false;
			}).AddTo(this.gameObject);




		// Side turns set look at tween start, while the return to center sets it only in
		// TweenCompleteCenter, so the buttons hide as soon as a turn begins but reappear only
		// after the view is back.
		var playerLookChangeObservable = this.player.ObserveEveryValueChanged(x => x.look);
		playerLookChangeObservable
		.Where(x => x != PlayerLook.CENTER)
			.Subscribe(x => 
			{
				buttonList.SetActive(false);
			}).AddTo(this.gameObject);


		playerLookChangeObservable
			.Where(x => x == PlayerLook.CENTER)
			.Subscribe(x => 
			{
				buttonList.SetActive(true);
			}).AddTo(this.gameObject);

		//オーキョーボタン
		tapobj.ObserveEveryValueChanged(x => x.onTap)
			.Where(x => x == true)
			.Subscribe(x =>
			{
				isPlayOkyo = true;
			});
		//オーキョー再生
		this.ObserveEveryValueChanged(x => isPlayOkyo)
			.Where(x => x == true)
			.Do(x =>     //音を鳴らしてからストップ時間を
			{
				MasterAudio.PlaySound("switch");
				MasterAudio.PlaySound("okyou");
			}) 
			.Delay(TimeSpan.FromSeconds(10.0f))
			.Subscribe(x =>
			{
				isPlayOkyo = false;
				useOkyo = true;
				MasterAudio.PlaySound("switch");
				MasterAudio.StopAllOfSound("okyou");
			});







		//時間のアップデート
		Observable.Timer (TimeSpan.FromMilliseconds(10), TimeSpan.FromMilliseconds(10))
						.Where(_ => this.setting.isPlay == true)
						.Where(_ => this.setting.isGameOver == false)
						.Where(_ => this.setting.isGameClear == false)
				.Subscribe (_ => {
				TimeUpdate();
		}).AddTo(this.gameObject);


		// Each outcome subscription also checks that the other flag is false, so only one of
		// GameClear and GameOver runs.
		this.setting.ObserveEveryValueChanged(x => x.isGameClear)
			.Where(x => x == true)
			.Where(x => this.setting.isGameOver == false)
			.Subscribe(_ =>
			{
				GameClear();
			}).AddTo(this.gameObject);


		

		this.setting.ObserveEveryValueChanged(x => x.isGameOver)
			.Where(x => x == true)
			.Where(x => this.setting.isGameClear == false)
			.Subscribe(_ =>
			{
				GameOver();
			}).AddTo(this.gameObject);





		ChangeRoomCameraPlayerRoom();
	
	}

	/// <summary>
	/// Day 1 withholds play, control and UI and runs the camera intro animation; later days start
	/// at once.
	/// </summary>
	public void StartGame()
	{
		talk.TalkStart();
		if(nowDay == 1)
		{
			setting.isPlay = false;
			setting.isControl = false;
			setting.showUI = false;
			roomCamera.StartAnim();
		}
		else
		{
			setting.isPlay = true;
			setting.isControl = true;
			setting.showUI = true;
		}
	}


	/// <summary>
	/// From center this turns to -45 degrees; from either side it returns to center instead.
	/// Control is off until the tween callback.
	/// </summary>
	public void LookLeft()
	{
		this.setting.isControl = false;

		nextCameraMove = PlayerLook.LEFT;

		if(player.look == PlayerLook.CENTER)
		{
			LeanTween.rotateY(this.roomCamera.gameObject,-45.0f,cameraTweenTime)
				         .setOnComplete(TweenComplete);
			player.look = PlayerLook.LEFT;
			
		}
		else
		{	
			LookCenter();
		}
	}

	public void LookRight()
	{
		this.setting.isControl = false;

		nextCameraMove = PlayerLook.RIGHT;

		if(player.look == PlayerLook.CENTER)
		{
			LeanTween.rotateY(this.roomCamera.gameObject,45.0f,cameraTweenTime)
				.setOnComplete(TweenComplete);
			player.look = PlayerLook.RIGHT;
		}
		else
		{	
			LookCenter();
		}
	}

	/// <summary>
	/// Door buttons are hidden before the rotation back to 0 degrees.
	/// </summary>
	public void LookCenter()
	{
		this.setting.isControl = false;

		player.leftDoorButton.gameObject.SetActive(false);
		player.rightDoorButton.gameObject.SetActive(false);
		
		nextCameraMove = PlayerLook.CENTER;
		
		LeanTween.rotateY(this.roomCamera.gameObject,0.0f,cameraTweenTime)
				.setOnComplete(TweenCompleteCenter);
	}


	private void TweenComplete()
	{
		player.gazeNow -= gazeGainValue;
		this.setting.isControl = true;

	}

	private void TweenCompleteCenter()
	{
		player.gazeNow -= gazeGainValue;
		this.setting.isControl = true;

		player.look = PlayerLook.CENTER;
	}

	private void On_Swipe(Gesture gesture)
	{
		swipeX = gesture.swipeVector.x;
	}

	private void On_SwipeEnd(Gesture gesture)
	{
		swipeX = 0.0f;
	}

	void OnDestroy()
	{
		EasyTouch.On_Swipe -= On_Swipe;
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
	}

	/// <summary>
	/// Only the first call has effect, since useOkyo is never cleared here.
	/// </summary>
	public void PlayOkyo()
	{
		if(!useOkyo)
		{
			isPlayOkyo = true;
			useOkyo = true;
		}
	}

	/// <summary>
	/// The target is the room flagged isNearTheGoal, which is the same room GetPlayerRoomID
	/// returns; First() throws if no room has the flag.
	/// </summary>
	public void ChangeRoomCameraPlayerRoom()
	{

		RoomModel nowRoom = roomList.Where(x  => x.isNearTheGoal == true).First();

		if(checkRoomID != GetPlayerRoomID())
		{
			ChangeRoomCamera(nowRoom.roomID);
		}
		else
		{
		}


		cameraEffect.enabled = true;
		MasterAudio.StopAllOfSound("noize");
	}
	
	/// <summary>
	/// Deactivates every active room object, then activates the chosen room's roomObject and points
	/// the camera at it. Any room other than the player's plays the change sound and noise loop,
	/// hides the camera effect overlay and lights the main light; the player's room reverses all of
	/// these.
	/// </summary>
	public void ChangeRoomCamera(int id)
	{
		
		roomList.Where(x => x.gameObject.activeSelf == true).ToList()
			.ForEach(x =>
			{
				x.gameObject.SetActive(false);
			});
		
		checkRoomID = id;
		
		RoomModel nowRoom = roomList.Where(x => x.roomID == id).First();
		
		nowRoom.roomObject.SetActive(true);
		
		roomCamera.SetCameraData(nowRoom);

		if(id != GetPlayerRoomID())
		{
			MasterAudio.PlaySound("cameraChangeSE");
			MasterAudio.PlaySound("noize");
			cameraEffect.enabled = false;
			mainLight.enabled = true;
		}
		else
		{
			MasterAudio.StopAllOfSound("noize");
			cameraEffect.enabled = true;
			mainLight.enabled = false;
		}
	}

	/// <summary>
	/// The 0 to 1 tween after a 1.5 second delay feeds ShowGameOver, which picks the clear panel
	/// because isGameOver is false here.
	/// </summary>
	public void GameClear()
	{
		MasterAudio.StopPlaylist();
		this.setting.isPlay = false;


		this.setting.isGameClear = true;
		this.setting.isGameOver = false;

		LeanTween.value(this.gameObject,ShowGameOver,0.0f,1.0f,0.5f).setDelay(1.5f)
				.setOnComplete(GameClearComplete);
	}


	public void GameClearComplete()
	{
		string shareText = string.Empty;

		if(Application.platform == RuntimePlatform.Android )
		{
			shareText = "[ANDROID]山村家の呪い";
			
		}
		else
		{		
			shareText = "[iOS]山村家の呪い";
		}
		
		
		shareText += string.Format("{0}日目無事生還しました",nowDay);
		
		gameClearSnsButton.shareText = shareText;



		ShowInterAD();


		MasterAudio.PlaySound("gameClear");


		// Saves the following day as progress, so clearing day 3 stores 4.
		SingletonMonoBehaviour<SaveManager>.Instance.Save(nowDay + 1);



		// On release, day 6 goes to the ending; otherwise the next day is handed to the reloaded
		// scene through SystemManager, which Awake reads.
		nextStageButton.OnButtonClickObservable
						.Where(x => x.state == NguiButtonRx.ButtonState.Release)
							.First()
							.Subscribe(x =>
			{
				if(nowDay == 6)
				{
					Application.LoadLevel("Ending");
				}
				else
				{
					SystemManager.isLoadStart = true;
					
					SystemManager.day = nowDay + 1;
					
					Application.LoadLevel("GameMain");
				}


			}).AddTo(this.gameObject);


		if(nowDay >= 2)
		{
			reviewButton.ToList().ForEach(x =>
			{
				x.gameObject.SetActive(true);
			});
		}

		reviewButton.ToList().ForEach(x =>
		                              {
			// Opens the store page only on Android and only on the Click state.
			x.OnButtonClickObservable.Where(btn => btn.state == NguiButtonRx.ButtonState.Click)
						.First()
						.Subscribe(btn =>
				           {
						if(Application.platform == RuntimePlatform.Android )
						{
						Application.OpenURL(setting.googleplayURL);
						}
						else
						{
						}
						
				});
		});
	}




	public void GameOver()
	{

		this.setting.isPlay = false;
		this.setting.isGameClear = false;
		this.setting.isGameOver = true;

		LeanTween.value(this.gameObject,ShowGameOver,0.0f,1.0f,0.5f).setDelay(1.5f)
				.setOnComplete(GameOverComplete);
	}


	public void GameOverComplete()
	{
		string shareText = string.Empty;
		
		
		if(Application.platform == RuntimePlatform.Android )
		{
			shareText = "[ANDROID]山村家の呪い";
			
		}
		else
		{		
			shareText = "[iOS]山村家の呪い";
		}
		
		// Appends the day and the hour shown on timeLabel at the moment of loss.
		string resultText = string.Format("{0}日目{1}に呪われました",nowDay,this.timeLabel.text);
		
		shareText += resultText;

		
		gameOverSnsButton.shareText = shareText;


		ShowInterAD();

		titleBackButton.OnButtonClickObservable
						.Where(x => x.state == NguiButtonRx.ButtonState.Release)
							.First()
							.Subscribe(x =>
				        	{
						Application.LoadLevel("Title");
				}).AddTo(this.gameObject);


		// Here review buttons appear from day 3, while after a clear they appear from day 2.
		if(nowDay > 2)
		{
			reviewButton.ToList().ForEach(x =>
			                              {
				x.gameObject.SetActive(true);
			});
		}
		reviewButton.ToList().ForEach(x =>
		                              {
			x.OnButtonClickObservable.Where(btn => btn.state == NguiButtonRx.ButtonState.Release)
				.First()
					.Subscribe(btn =>
				           {
						Application.OpenURL(setting.googleplayURL);
						
				});
		});

	}

	/// <summary>
	/// Receives the tween value; the isGameOver flag chooses which panel fades in.
	/// </summary>
	public void ShowGameOver(float value)
	{
		if(this.setting.isGameOver)
		{
			this.gameOverPanel.alpha = value;
		}
		else
		{
			this.gameClearPanel.alpha = value;
		}
	}


	/// <summary>
	/// Example: at 3599.5 with deltaTime 0.02, totalTime becomes 3601.3, the whole hour goes from 0
	/// to 1 and the hourly sound plays; 3601 formats as 01:00:01 and the label shows hour 1.
	/// </summary>
	public void TimeUpdate()
	{
		float lastTime = this.totalTime;
		this.totalTime += 90.0f * Time.deltaTime;
		
		// Setting this flag lets the Start subscription call GameClear, which also stops the Timer
		// filter.
		if(this.totalTime >= this.setting.timeLimit)
		{
			this.setting.isGameClear = true;
		}



		if((int)(this.totalTime / 3600.0f) != (int)(lastTime / 3600.0f))
		{
			MasterAudio.PlaySound("hato");
		}

		int nowTime = (int)Mathf.Floor(this.totalTime);
		
		nowTimeText = string.Format ("{0:00}:{1:00}:{2:00}" , (nowTime / 60 / 60)  , 				                       (nowTime / 60 % 60)  ,
		                              (nowTime % 60)  );

		timeLabel.text = string.Format("{0}時", (nowTime / 60 / 60));
	}

	/// <summary>
	/// True when at least one enemy reports this room id.
	/// </summary>
	public bool CheckInEnemy(int nowRoomID)
	{
		bool isCheck = false;

		int checkCount = this.enemyList.Where(x => x.nowRoomID == nowRoomID).Count();

		if(checkCount > 0)
		{
			isCheck = true;
		}
		return isCheck;
	}


	/// <summary>
	/// The lookup runs once; later room changes of the flag are not seen.
	/// </summary>
	public int GetPlayerRoomID()
	{
		if(chashPlayerRoomID == -1)
		chashPlayerRoomID = roomList.Where(x => x.isNearTheGoal == true).First().roomID;

		return chashPlayerRoomID;
	}



	/// <summary>
	/// True when the room is marked as an end position on either side.
	/// </summary>
	public bool IsLastFrontPostion(int roomID)
	{
		bool isCheck = false;

		RoomModel nowRoom = GetRoomData(roomID);

		if(nowRoom.isEndPostionLeft || nowRoom.isEndPostionRight)
			isCheck = true;

		return isCheck;
	}


	public int[] GetNextRoom(int nowRoomID)
	{
		return roomList.Where(x => x.roomID == nowRoomID).First().nextRoomIDList;
	}

	/// <summary>
	/// Moving forward from an end room needs the door on that side open; the left check is tested
	/// first when both flags are set. With isNext false an existing room always passes.
	/// </summary>
	public bool LastRoomInCheck(int nowRoomID,bool isNext = true)
	{
		bool isOK = true;
		RoomModel nowRoom = GetRoomData(nowRoomID);
		
		if(nowRoom != null)
		{
			if(isNext)
			{
				if(nowRoom.isEndPostionLeft && !this.player.doorLeft.isOpen)
				{
					isOK = false;
				}
				else if(nowRoom.isEndPostionRight && !this.player.doorRight.isOpen)
				{
					isOK = false;
				}
			}
		}
		else
		{
			isOK = false;
		}
		
		return isOK;
	}


	public bool IsLastRoom(int roomID)
	{

		return GetRoomData(roomID).isNearTheGoal;
	}
	
	public int[] GetPrevRoom(int nowRoomID)
	{
		
		return roomList.Where(x => x.roomID == nowRoomID).First().backRoomIDList;
	}
	
	
	/// <summary>
	/// Single requires exactly one room with the id and throws on none or duplicates, so the null
	/// branch in LastRoomInCheck is not reached by a missing id.
	/// </summary>
	public RoomModel GetRoomData(int checkID)
	{		
		return	roomList.Where(x => x.roomID == checkID)
			.Single();
	}

	// Update is called once per frame
	void Update () {
	

	}


	/// <summary>
	/// A timeScale of 0 makes Time.deltaTime 0, so the clock stops advancing while the app is
	/// paused.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) 
	{

		if(pauseStatus)
		{
		
			Time.timeScale = 0.0f;
		}
		else
		{	
			Time.timeScale = 1.0f;



	
		}

	}


	/// <summary>
	/// Shows both the icon ad and an interstitial; called from each Complete method.
	/// </summary>
	public void ShowInterAD()
	{
		SingletonMonoBehaviour<ADManager>.Instance.nendIcon.Show();
		NendUnityPlugin.AD.NendAdInterstitial.Instance.Show ();
	}
	
}
