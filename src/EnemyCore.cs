/*
 * Runs one enemy's AI: Start wires UniRx streams that count how long the enemy stays in a room,
 * pick its next room, hide it while it moves, show it again at the new room's position and attack
 * once it reaches the player's room. A one-second tick calls Next, which raises stayTime until a
 * random threshold set by aiLevel and staytype. InTheRoomCheck then picks a room and, if it moves,
 * sets nowRoomID and isMoveTime. The nowRoomID change resets stayTime and repositions the enemy,
 * and an isMoveTime watcher later calls SetRoom to show the model. State is shared with GameCore
 * through checkRoomID, inPlayerRoom, the player's look, totalTime and the setting flags.
 */
using System;
using DarkTonic.MasterAudio;
using UniRx;
using UnityEngine;
using UniLinq;

public class EnemyCore : MonoBehaviour
{
	public enum LookType{
		STOP,
		STEALTH,
		NEGLECT
	}

	public enum MoveType{
		WALK,
		RUN,
		SHOTCUT
	}

	public enum Enemy{
		NINGYO,
		MONKEY,
		MOKEI
	}

	public enum PostionType{
		LEFT,
		RIGHT,
		NONE
	}

	public enum StayType{
		WALKER,
		CHANGER,
		STOPPER
	}

	[Range(1,9)]
	public int startDay = 1;
	/// <summary>
	/// aiLevel indexes the ten-entry pars table in InTheRoomCheck, so it must stay within 0..9; the
	/// LastGame boost clamps it to 9 for that reason.
	/// </summary>
	[Range(0,9)]
	public int aiLevel = 1;
	public EnemyCore.Enemy enemey;
	public GameCore core;
	public GameSetting setting;
	public LookType looktype = LookType.NEGLECT;
	public MoveType movetype;
	public StayType staytype;
	public int stayTime;
	public int nowRoomID = 1;
	public PostionType movePostionType = PostionType.NONE;
	public Animator anim;
	public RoomPostion[] posList;
	public Vector3 attackPostion = Vector3.zero;
	public Vector3 attackRotation = Vector3.zero;
	public bool inPlayerRoom;
	public bool isStart;
	public bool isMoveTime;
	public bool isInCamera;
	/// <summary>
	/// Counts how many times in a row the lowest-importance room was chosen; it is capped at 10 -
	/// aiLevel and reset when the highest-importance room is taken.
	/// </summary>
	private int moveRoomLowCount;
	public bool isAttack;
	void Start ()
	{
		core = GameCore.Instance;
		setting = core.setting;
		anim = gameObject.GetComponent<Animator> ();
		// Returning here, before any subscription, leaves the enemy idle for the whole day when
		// aiLevel is 0 or its startDay has not arrived yet.
		if (aiLevel == 0) {
			return;
		}
		if (startDay > core.nowDay) {
			Debug.Log ("今日は動きません");
			return;
		}
		// Every subscription below goes into this composite, which is bound to the GameObject, so
		// all of them are disposed together when it is destroyed.
		var disposables = new CompositeDisposable ().AddTo (this.gameObject);
		// ObserveEveryValueChanged also emits the current value, so ChangeRoomInit runs once at
		// start as well as after each move; it is skipped once the game is over.
		this.ObserveEveryValueChanged (x => x.nowRoomID).Where (_ => !setting.isGameOver).Subscribe (x => {
			ChangeRoomInit ();
		}).AddTo (disposables);

		// After the checked room has moved off the player's room while this enemy is inside and
		// the game is not cleared, this fires on the first frame the check is back on the player's
		// room.
		var start = Observable.EveryUpdate ().SkipUntil(core.ObserveEveryValueChanged(x => x.checkRoomID).Where(x => x != core.GetPlayerRoomID()).Where(_ => inPlayerRoom == true).Where(_ => setting.isGameClear == false)).Where(_ => core.checkRoomID == core.GetPlayerRoomID()).First();

		// This fires 30 seconds after the enemy enters the player's room.
		var playerIn = this.ObserveEveryValueChanged (x => x.inPlayerRoom).Where(x => x == true).Where(_ => inPlayerRoom == true).Where(_ => setting.isGameClear == false).Delay(System.TimeSpan.FromSeconds (30));



		// Once the player looks left or right while this enemy is in the player's room, this fires
		// on the first frame the next camera move is CENTER.
		var playerMoveEvent = Observable.EveryUpdate ().SkipUntil(core.player.ObserveEveryValueChanged(x => x.look).Where(_=> inPlayerRoom == true).Where(_ => core.player.look != GameCore.PlayerLook.CENTER)).Where(_ => setting.isGameClear == false).Where(_=> core.nextCameraMove == GameCore.PlayerLook.CENTER).First();
		
		// The three endings race each other. Each chain runs its attack when it completes, and the
		// first ending to fire completes the other chains through TakeUntil. playerIn never
		// completes by itself, so after 30 seconds in the room both Attack chains run, and Attack2
		// only runs when start or playerMoveEvent fires first.
		start.TakeUntil (playerIn).TakeUntil (playerMoveEvent).Subscribe(x => {
		},ex => {
		}, ()=> {
			Attack();
		}).AddTo(disposables);
		
		playerIn.TakeUntil(start).TakeUntil(playerMoveEvent).Subscribe(x => {

		},ex => {
		}, ()=> {
			Attack2();
		}).AddTo(disposables);

		playerMoveEvent.TakeUntil(start).TakeUntil(playerIn).Subscribe(x => {
		}, ex => {
		}, ()=> {
			Attack();
		}).AddTo(disposables);

		// This second nowRoomID watcher has no game-over filter, so the enemy is repositioned even
		// after the game ends.
		this.ObserveEveryValueChanged (x => x.nowRoomID).Subscribe (_ => {
			RoomChangeInit();
		}).AddTo (disposables);

		// The 3-5 second delay (Random.Range with int bounds excludes 6) is picked once when the
		// chain is built, so every delayed appearance of this enemy waits the same time. SetRoom
		// then waits until the player is not checking this room, and Repeat rearms the chain for
		// the next move.
		Observable.EveryUpdate ().SkipUntil(this.ObserveEveryValueChanged(x => x.isMoveTime).Where(x => x == true).Where(_ => core.IsLastFrontPostion (nowRoomID) == false).Delay (TimeSpan.FromSeconds (UnityEngine.Random.Range (3, 6)))).Where(_ => nowRoomID != core.checkRoomID).First().Repeat ().Subscribe (_ => {
			SetRoom ();
		}, ex => {
		}, () => {
		}).AddTo (disposables);

		// From a last front position the enemy reappears on the next frame, with no delay and no
		// check of the watched room.
		Observable.EveryUpdate ().SkipUntil(this.ObserveEveryValueChanged(x => x.isMoveTime).Where(x => x == true).Where(_ => core.IsLastFrontPostion (nowRoomID) == true)).First().Repeat ().Subscribe (_ => {
			SetRoom ();
		}, ex => {
		}, () => {
		}).AddTo (disposables);
		// A tick every second, starting at once, passed only while the game runs, the enemy is not
		// moving, isStart is true and no enemy holds the player's room.
		var next = Observable.Timer (TimeSpan.FromSeconds (0), TimeSpan.FromSeconds (1)).Where(_ => setting.isGameOver == false).Where(_ => isMoveTime == false).Where(_ => inPlayerRoom == false).Where(_ => isStart == true).Where(_ => core.inPlayerRoom == false);

		// Range(0,3) yields 0, 1 or 2, so each overheat has a one-in-three chance of forcing an
		// immediate move, which bypasses the tick filters.
		core.player.ObserveEveryValueChanged (x => x.isOverHeat).Where (x => x == true).Select (_ => UnityEngine.Random.Range (0, 3)).Where (x => x == 0).Subscribe ((_) => {
			Next (true);
		}).AddTo (disposables);

		/////enemyごとのAIコントロール
		if (looktype == LookType.STEALTH)
		{
			// STEALTH counts stay time only while the player is checking the player's own room,
			// NEGLECT counts on every tick, and STOP counts only while its own room is not being
			// checked.
			next.Where(_ => core.checkRoomID == core.GetPlayerRoomID()).Subscribe((x) =>
				{
					Next();
				}).AddTo(disposables);
		}else if(looktype == LookType.NEGLECT){
			next.Subscribe((x) =>
				{
					Next();
				}).AddTo(disposables);
		}else if(looktype == LookType.STOP){
			next.Where(_ => nowRoomID != core.checkRoomID).Subscribe((x) =>
				{
					Next();
				}).AddTo(disposables);
		}

		// Fires once, after totalTime passes 12600 and only if the enemy has not yet set isAttack.
		var LastGame = Observable.EveryUpdate().Where(x => core.totalTime > 12600).Where(x => isAttack == false).First();

		LastGame.Subscribe ((x) => {
			aiLevel += 2;
			if(aiLevel > 9){
				aiLevel = 9;
			}
			Debug.Log ("AIレベルを上げました");
		}).AddTo (disposables);
		// These day-specific triggers fire once each and change behaviour part way through the
		// night.
		if (core.nowDay == 2) {
			var Day2 = Observable.EveryUpdate().Where(x => core.totalTime > 10800).First();
			Day2.Subscribe ((x) => {
				if(enemey == Enemy.MONKEY){
					staytype = StayType.CHANGER;
				}
			}).AddTo (disposables);
		}
		if (core.nowDay == 3) {
			var Day3 = Observable.EveryUpdate().Where(x => core.totalTime > 15000).Where(x => enemey == Enemy.NINGYO).First();
			Day3.Subscribe ((x) => {
			if(enemey == Enemy.NINGYO){
					staytype = StayType.CHANGER;
				}
			}).AddTo (disposables);
		}
		if (core.nowDay == 4) {
			var Day4 = Observable.EveryUpdate().Where(x => core.totalTime > 10800).First();
			Day4.Subscribe ((x) => {
				if(enemey == Enemy.MONKEY){
					// Setting nowRoomID fires both room watchers, so the enemy jumps straight to
					// room 5 and is repositioned there.
					nowRoomID = 5;
					movePostionType = PostionType.LEFT;
				}
			}).AddTo (disposables);
		}
		if (core.nowDay == 6) {
			var Day6 = Observable.EveryUpdate().Where(x => core.totalTime > 15000).First();
			Day6.Subscribe ((x) => {
				aiLevel = 7;
				Debug.Log ("AI覚醒モード");
			}).AddTo (disposables);
		}
	}

	//ルームチェンジ時の初期化
	public void RoomChangeInit(){
		// First throws if posList has no entry for nowRoomID, so posList needs an entry for every
		// room the enemy can reach.
		RoomPostion rp = posList.Where(x => x.roomID == nowRoomID).First();
		SetRoomPostion (rp);
	}

	/// <summary>
	/// Next counts one step per call and only tries to move once stayTime reaches next_time. For
	/// example, with aiLevel 5, a WALKER away from a last front position gets next_time 15..24, so
	/// at one tick a second it stays about 15 to 24 seconds.
	/// </summary>
	public void Next(bool isForcing = false){
		if (core.talk.talkComplete == false && core.nowDay == 1) {
			return;
		}
		if (core.talk.talkComplete == false && core.nowDay == 2) {
			return;
		}
		//ゲームオーバーならスタートはしない
		if (core.setting.isGameClear || core.setting.isGameOver) {
			return;
		}
		int next_time = 0;
		//ルーティーン判定
		if (core.IsLastFrontPostion (nowRoomID) == false) {
			if(aiLevel >= 7){
				if(staytype == StayType.STOPPER){
					next_time = UnityEngine.Random.Range(10,15);
				}else if(staytype == StayType.WALKER){
					next_time = UnityEngine.Random.Range(5,8);
				}else if(staytype == StayType.CHANGER){
					next_time = UnityEngine.Random.Range(3,6);
				}
			}else if(aiLevel >= 4){
				if(staytype == StayType.STOPPER){
					next_time = UnityEngine.Random.Range(20,30);
				}else if(staytype == StayType.WALKER){
					next_time = UnityEngine.Random.Range(15,25);
				}else if(staytype == StayType.CHANGER){
					next_time = UnityEngine.Random.Range(10,15);
				}
			}else{
				if(staytype == StayType.STOPPER){
					next_time = UnityEngine.Random.Range(20,45);
				}else if(staytype == StayType.WALKER){
					next_time = UnityEngine.Random.Range(15,30);
				}else if(staytype == StayType.CHANGER){
					next_time = UnityEngine.Random.Range(10,20);
				}
			}
		}else{
			// At a last front position the waits are shorter: 3-7, 3-5 or 2-3 ticks, depending on
			// aiLevel.
			if(aiLevel < 4){
				next_time = UnityEngine.Random.Range(3,8);
			}else if(aiLevel < 7){
				next_time = UnityEngine.Random.Range(3,6);
			}else{
				next_time = UnityEngine.Random.Range(2,4);
			}
		}
		if (isForcing) {
			next_time = 0;
		}
		// This check runs after forcing, so even a forced move is dropped while any enemy is in
		// the player's room.
		if (core.inPlayerRoom) {
			return;
		}
		if (stayTime < next_time) {
			stayTime++;
		} else {
			// Rooms ahead are tried first, and the previous rooms only if that attempt refuses to
			// move.
			int[] next = core.GetNextRoom (nowRoomID);
			var isMove = InTheRoomCheck (next);
			if (isMove == false) {
				next = core.GetPrevRoom (nowRoomID);
				InTheRoomCheck (next, false);
			}
		}
	}

	/// <summary>
	/// Picks one of the candidate rooms, runs a chain of refusals, then moves. It returns true only
	/// when nowRoomID has changed.
	/// </summary>
	public bool InTheRoomCheck(int[] roomlist,bool isNext = true){
		if (roomlist != null && roomlist.Length > 0) {
			RoomModel[] rm = new RoomModel[roomlist.Length];
			for (int i = 0; i < roomlist.Length; i++) {
				rm [i] = core.GetRoomData (roomlist[i]);
			}
			// pars[aiLevel] is the percent chance of going for the highest-importance room. For
			// example, aiLevel 3 gives 20, so an ang of 21..99 (79 of 100) takes the low branch
			// while moveRoomLowCount is under 7.
			int[] pars = new int[10];
			pars[0] = 5;
			pars[1] = 10;
			pars[2] = 15;
			pars[3] = 20;
			pars[4] = 30;
			pars[5] = 40;
			pars[6] = 50;
			pars[7] = 60;
			pars[8] = 80;
			pars[9] = 95;
			int par = pars[aiLevel];
			int ang = UnityEngine.Random.Range (0, 100);
			RoomModel nextRoom;
			if (rm.Length >= 2) {
				// In the low branch, one time in three a random room is taken; otherwise the
				// lowest-importance room is taken and the streak grows. When LEFT or RIGHT is set,
				// First throws if no candidate lies on that side.
				if (par < ang && moveRoomLowCount < (10 - aiLevel)) {
					if (UnityEngine.Random.Range (0, 3) == 0) {
						if (movePostionType == PostionType.LEFT) {
							nextRoom = rm.Shuffle ().Where (x => x.posType == PostionType.LEFT).First ();
						} else if (movePostionType == PostionType.RIGHT) {
							nextRoom = rm.Shuffle ().Where (x => x.posType == PostionType.RIGHT).First ();	
						} else {
							nextRoom = rm.Shuffle ().First ();
						}

					} else {
						if (movePostionType == PostionType.LEFT) {
							nextRoom = rm.OrderBy(x => x.importantPoint).Where (x => x.posType == PostionType.LEFT).First ();
						} else if (movePostionType == PostionType.RIGHT) {
							nextRoom = rm.OrderBy(x => x.importantPoint).Where (x => x.posType == PostionType.RIGHT).First ();	
						} else {
							nextRoom = rm.OrderBy(x => x.importantPoint).First ();
						}
						moveRoomLowCount++;
					}
				} else {
					if (movePostionType == PostionType.LEFT) {
						nextRoom = rm.OrderByDescending(x => x.importantPoint).Where (x => x.posType == PostionType.LEFT).First ();
					} else if (movePostionType == PostionType.RIGHT) {
						nextRoom = rm.OrderByDescending(x => x.importantPoint).Where (x => x.posType == PostionType.RIGHT).First ();	
					} else {
						nextRoom = rm.OrderByDescending(x => x.importantPoint).First ();
					}
					moveRoomLowCount = 0;
				}
			} else {
				nextRoom = rm [0];
			}
			// The chosen model is fetched again by its id before the refusal checks.
			nextRoom = core.GetRoomData (nextRoom.roomID);
			if (nextRoom.roomID != core.GetPlayerRoomID () && looktype == LookType.STOP && core.checkRoomID == nextRoom.roomID) {
				return false;
			}
			if (nextRoom.isEndPostionLeft && core.player.look == GameCore.PlayerLook.LEFT) {
				return false;
			}
			if (nextRoom.isEndPostionRight && core.player.look == GameCore.PlayerLook.RIGHT) {
				return false;
			}
			RoomModel nowRoom = core.GetRoomData (nowRoomID);
			if(nowRoom.isEndPostionLeft && core.player.look == GameCore.PlayerLook.LEFT && core.player.doorLeft.isOpen){
				return false;
			}
			if(nowRoom.isEndPostionRight && core.player.look == GameCore.PlayerLook.RIGHT && core.player.doorRight.isOpen){
				return false;
			}
			if (nowRoom.isEndPostionLeft || nowRoom.isEndPostionRight) {
				if (isInCamera == true) {
					return false;
				}
			}
			if (nowRoom.isEndPostionLeft || nowRoom.isEndPostionRight) {
				if (core.isPlayOkyo == true) {
					return false;
				}
			}
			// isAttack is set as soon as an end-position room gets this far, even if
			// LastRoomInCheck refuses the move below.
			if (isAttack == false) {
				if(nowRoom.isEndPostionLeft || nowRoom.isEndPostionRight){
					isAttack = true;
				}
			}
			// The sound distance is measured from the old position, because the transform moves
			// only later in SetRoom.
			if (core.LastRoomInCheck (nowRoomID, isNext)) {
				nowRoomID = nextRoom.roomID;
				float dis = 0;
				bool islast = core.IsLastRoom (nowRoomID);
				if (looktype == LookType.NEGLECT) {
					if (!islast) {
						core.isDisplayNoizeMode = true;
					}
				}
				dis = Vector3.Distance(gameObject.transform.position,core.player.transform.position);
				if(dis <= 15){
					if(enemey == Enemy.MONKEY){
						MasterAudio.PlaySound("tambrin");
					}else if(enemey == Enemy.MOKEI){
						MasterAudio.PlaySound("hikizuru");
						MasterAudio.PlaySound("kimowara");
					}
				}
				// The animator stays off and the model hidden, unless the new room is the last
				// room, until SetRoom runs.
				anim.enabled = false;
				ChangeLayer (islast);
				isMoveTime = true;
				return true;
			} else {
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// GetComponentsInChildren includes the object itself; isShow false puts the whole hierarchy on
	/// layer 9, and true puts it on layer 0.
	/// </summary>
	public void ChangeLayer(bool isShow = false){
		if(!isShow){
			gameObject.layer = 9;
			this.gameObject.GetComponentsInChildren<Transform>().ToList().ForEach(x => x.gameObject.layer = 9);
		}else{
			gameObject.layer = 0;
			this.gameObject.GetComponentsInChildren<Transform>().ToList().ForEach(x => x.gameObject.layer = 0);
		}
	}


	//ルームに入るまでの処理
	public void ChangeRoomInit(){
		stayTime = 0;
		// Only the first enemy to reach the player's room claims core.inPlayerRoom, which then
		// stops every enemy's ticks and Next calls.
		if (core.inPlayerRoom == false && nowRoomID == core.GetPlayerRoomID ()) {
			inPlayerRoom = true;
			core.inPlayerRoom = true;
		}
	}

	/// <summary>
	/// Does nothing unless a move is pending. It shows the model at the new room's position, and
	/// for MOKEI at a right end position it plays a sound two times in three.
	/// </summary>
	public void SetRoom(){
		if (isMoveTime) {
			ChangeLayer (true);
			anim.enabled = true;
			RoomPostion rp = posList.Where(x => x.roomID == nowRoomID).First();
			SetRoomPostion (rp);
			isMoveTime = false;
			if (enemey == Enemy.MOKEI && core.GetRoomData (nowRoomID).isEndPostionRight == true && UnityEngine.Random.Range (0, 3) != 0) {
				MasterAudio.PlaySound ("kimowara");
			}
		}
	}
	public void SetRoomPostion(RoomPostion rp){
		gameObject.transform.position = rp.postion;
		gameObject.transform.eulerAngles = rp.rotation;
		// For example, animID 3 plays the state "Base Layer.Room3" from its first frame.
		var animName = "Base Layer.Room" + rp.animID;
		Debug.Log (animName);
		anim.Play (animName, 0, 0.0f);
	}
	public void Attack(){
		// Setting game over first stops the gated room-change watcher, the ticks and any later
		// Next calls.
		core.setting.isGameOver = true;
		ChangeLayer (true);
		anim.enabled = true;
		gameObject.transform.position = attackPostion;
		gameObject.transform.eulerAngles = attackRotation;
		anim.Play ("Base Layer.RoomPlayer", 0, 0.0f);
		MasterAudio.PlaySound ("deadVoice");
	}

	public void Attack2(){
		// Takes control away from the player and, if they are looking sideways, turns their view
		// back to center.
		if (core.player.look != GameCore.PlayerLook.CENTER) {
			core.setting.isControl = false;
			core.LookCenter ();
		} else if (core.checkRoomID != core.GetPlayerRoomID()) {
			core.setting.isControl = false;
		}
	}


	void OnBecameInvisible() {
		// InTheRoomCheck reads isInCamera and refuses to move the enemy out of an end position
		// while it is rendered.
		isInCamera = false;
	}


	void OnBecameVisible() {
		isInCamera = true;
	}

	void Update () {

	}
}
