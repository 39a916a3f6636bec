/*
 * Drives the player's controls and the gaze meter through reactive pipelines that are all wired
 * once in Start. Room buttons, pressed only while looking at the centre, spend gaze and switch the
 * camera, and releasing them switches it to the player's room. Swipes turn the view left or right,
 * where door buttons toggle the doors while the player's own room is being checked. Holding a
 * button drains gaze each frame, hitting the minimum starts an overheat that blocks input, and
 * after a delay the meter refills and input resumes.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using UniRx.InternalUtil;
using DarkTonic.MasterAudio;
using System;

public class PlayerCore : SingletonMonoBehaviour<PlayerCore> {

	public GameCore core;
	public GameCore.PlayerLook look = GameCore.PlayerLook.CENTER;

	public float gazeNow;
	public float gazeMin;
	public float gazeMax = 100;
	public float gazeGainValue;
	public float gazeRecoverGainValue;
	public bool isOverHeat;
	public float gazeOverHeatRecoveryTime = 3f;
	public float swipeLeng = 10;
	public bool onPressButton;

	public NguiButtonRx[] buttons;
	public NguiButtonRx leftDoorButton;
	public NguiButtonRx rightDoorButton;

	public Door doorLeft;
	public Door doorRight;

	public UISprite gazeSprite;

	public UIPanel buttonArea;

	void Start()
	{

		// Supplies the per-frame streams that drive gaze drain and recovery at the end of Start.
		var trigger = this.gameObject.AddComponent<ObservableUpdateTrigger>();
		gazeNow = gazeMax;
		core = SingletonMonoBehaviour<GameCore> .Instance;
		// Captured once, so releases always return the camera to this room, and doors and swipes
		// only respond while core.checkRoomID equals it.
		var playerRoomID = core.GetPlayerRoomID();
		// Hiding the UI is instant, while showing it fades buttonArea from 0 to 1 over one second
		// through SetSpriteAlpha.
		core.setting.ObserveEveryValueChanged(x=>x.showUI)
		.Where(x=>x==false)
		.Subscribe (x =>
		{
			buttonArea.alpha = 0f;
		})
		.AddTo(this.gameObject);
		
		core.setting.ObserveEveryValueChanged(x=>x.showUI)
		.Where(x=>x==true)
		.Subscribe (x =>
		{
			LeanTween.value(this.gameObject,SetSpriteAlpha,0f,1f,1f);
		})
		.AddTo(this.gameObject);
		
		
		// Each door button appears only while looking to its own side, and returning to CENTER
		// hides both.
		this.ObserveEveryValueChanged(x=>look)
		.Where(x=>x==GameCore.PlayerLook.LEFT)
		.Subscribe (x =>
		{
			leftDoorButton.gameObject.SetActive(true);
		})
		.AddTo(this.gameObject);

		this.ObserveEveryValueChanged(x=>look)
			.Where(x=>x==GameCore.PlayerLook.CENTER)
			.Subscribe (x =>
			{
				leftDoorButton.gameObject.SetActive(false);
				rightDoorButton.gameObject.SetActive(false);
			})
			.AddTo(this.gameObject);

		this.ObserveEveryValueChanged(x=>look)
			.Where(x=>x==GameCore.PlayerLook.RIGHT)
			.Subscribe (x =>
			{
				rightDoorButton.gameObject.SetActive(true);
			})
			.AddTo(this.gameObject);

		// Press requires isControl but release does not, so letting go still clears onPressButton
		// and resets the camera while control is off.
		for(int i = 0;i<buttons.Length;i++){
			buttons[i].OnButtonClickObservable
				.Where(x=>core.setting.isPlay==true)
				.Where(x=>core.setting.isControl==true)
				.Where(x=>look == GameCore.PlayerLook.CENTER)
				.Where(x=>isOverHeat==false)					  
				.Where(x=>x.state==NguiButtonRx.ButtonState.Press)
				.Subscribe(x =>{			  
					OnPressEvent(x.id);
				})
				.AddTo(this.gameObject);

			    buttons[i].OnButtonClickObservable
					.Where(x=>core.setting.isPlay==true)
					.Where(x=>look == GameCore.PlayerLook.CENTER)
					.Where(x=>isOverHeat==false)					  
					.Where(x=>x.state==NguiButtonRx.ButtonState.Release)
					.Subscribe(x =>{			  
						OnReleaseEvent(playerRoomID);
					})
					.AddTo(this.gameObject);
		}

		leftDoorButton.OnButtonClickObservable
			.Where(x=>core.setting.isPlay==true)
			.Where(x=>core.setting.isControl==true)
			.Where(x=>isOverHeat==false)					  
			.Where(x=>x.state==NguiButtonRx.ButtonState.Press)
			.Where(x=>core.checkRoomID==playerRoomID)
			.Where(x=>look==GameCore.PlayerLook.LEFT)
			.Subscribe(x =>{			  
				doorLeft.DoorToggle();
			})
			.AddTo(this.gameObject);

		rightDoorButton.OnButtonClickObservable
			.Where(x=>core.setting.isPlay==true)
			.Where(x=>core.setting.isControl==true)
			.Where(x=>isOverHeat==false)					  
			.Where(x=>x.state==NguiButtonRx.ButtonState.Press)
			.Where(x=>core.checkRoomID==playerRoomID)
			.Where(x=>look==GameCore.PlayerLook.RIGHT)
			.Subscribe(x =>{			  
				doorRight.DoorToggle();
			})
			.AddTo(this.gameObject);

		// A swipeX below -swipeLeng looks right and one above swipeLeng looks left; with swipeLeng
		// 10, swipeX -12 calls LookRight. A swipe toward the side already in view is ignored.
		var swipeObs = core.ObserveEveryValueChanged(x=>x.swipeX);


		swipeObs
			.Where(x=>core.setting.isPlay==true)
			.Where(x=>core.setting.isControl==true)
			.Where(x=>x<-swipeLeng)
			.Where(x=>core.checkRoomID==playerRoomID)
			.Where(x=>look != GameCore.PlayerLook.RIGHT)
			.Subscribe(x =>{			  
				core.LookRight();
			})
			.AddTo(this.gameObject);
	
		swipeObs
		    .Where(x=>core.setting.isPlay==true)
			.Where(x=>core.setting.isControl==true)
			.Where(x=>x>swipeLeng)
			.Where(x=>core.checkRoomID==playerRoomID)
			.Where(x=>look != GameCore.PlayerLook.LEFT)
			.Subscribe(x =>{			  
			core.LookLeft();
		})
		.AddTo(this.gameObject);

		// The per-frame drain can push gazeNow up to one frame's step below gazeMin, and OverHeat
		// snaps it back to gazeMin.
		this.ObserveEveryValueChanged(x=>gazeNow)
			.Where(x=>gazeNow<=gazeMin)
			.Subscribe(x =>{			  
				OverHeat();
			})
			.AddTo(this.gameObject);

		// The delay length is read only once here, so changing gazeOverHeatRecoveryTime after
		// Start has no effect.
		this.ObserveEveryValueChanged(x=>isOverHeat)
			.Where(x=>x==true)
			.Delay(TimeSpan.FromSeconds(gazeOverHeatRecoveryTime))
			.Subscribe(x =>{			  
				RecoverOverHeat();
			})
			.AddTo(this.gameObject);

		this.ObserveEveryValueChanged(x=>gazeNow)
			.Subscribe(x =>{
				// The fill uses a fixed divisor of 100, so gazeNow 40 gives a fill of 0.4.
				gazeSprite.fillAmount = gazeNow/100;
			})
			.AddTo(this.gameObject);

		trigger.UpdateAsObservable()
			.Where(_ => core.setting.isPlay==true)
			.Where(_ => onPressButton==true)			
			.Where(_ => isOverHeat==false)
			.Where(_ => gazeNow>=gazeMin)
			.Subscribe(_=> {
				UseGaze(1);
			})	
			.AddTo(this.gameObject);

		// Recovery runs only while both doors are open and no button is held, so a closed door
		// freezes the meter.
		trigger.UpdateAsObservable()
			.Where(_ => core.setting.isPlay==true)
			.Where(_ => core.setting.isControl==true)
			.Where(_ => onPressButton==false)			
			.Where(_ => isOverHeat==false)
			.Where(_ => doorLeft.isOpen==true)	
			.Where(_ => doorRight.isOpen==true)
			.Where(_ => gazeNow<=gazeMax)
			.Subscribe(_=> {
				RecoveryGaze();
			})	
			.AddTo(this.gameObject);

	}

	public void SetSpriteAlpha(float val){
		buttonArea.alpha = val;
	}

	/// <summary>
	/// A press costs core.gazeGainValue once, then holding drains this component's own
	/// gazeGainValue per second through UseGaze.
	/// </summary>
	public void OnPressEvent(int id){

		onPressButton = true;
		gazeNow-=core.gazeGainValue;					

		core.ChangeRoomCamera(id);

	}

	public void OnReleaseEvent(int id){					
		onPressButton = false;
		core.ChangeRoomCamera(id);
	}

	public void UseGaze(float rate = 1){

		// Scaled by frame time, so the drain is per second: gazeGainValue 20 held for 0.5 s
		// removes 10.
		gazeNow-=gazeGainValue*rate*Time.deltaTime;	

	}

	public void RecoveryGaze(){

		// Per-second refill; the clamp below keeps the value from passing gazeMax.
		gazeNow+=gazeRecoverGainValue*Time.deltaTime;	

		if(gazeNow>gazeMax){
			gazeNow = gazeMax;
		}

	}

	/// <summary>
	/// Returns the camera to the player's room and resets checkRoomID to it, so doors and swipes
	/// accept input again once the overheat ends.
	/// </summary>
	public void OverHeat(){

		gazeNow = gazeMin;		
		onPressButton = false;
		isOverHeat = true;
		core.reiryokuText.color = Color.red;
		core.ChangeRoomCameraPlayerRoom();
		core.checkRoomID = core.GetPlayerRoomID();
	}

	public void RecoverOverHeat(){

		// Refills from gazeMin to gazeMax over 0.2 s, and isOverHeat stays true until
		// RecoverComplete, so input stays blocked during the refill.
		LeanTween.value(this.gameObject,GazeTween,gazeMin,gazeMax,0.2f).setOnComplete(RecoverComplete);

	}

	void GazeTween(float val){
		gazeNow = val;
	}

	public void RecoverComplete(){
		
		isOverHeat = false;
		core.reiryokuText.color = Color.white;
		MasterAudio.PlaySound("tin");
	}


	void Update () {
	
	}
	

}
