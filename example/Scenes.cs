/*
 * Registers with Host a builder for each of the Title, Intro, GameMain and Ending scenes. Each
 * builder creates the objects and components its scene's scripts expect and fills the public
 * fields those scripts read. Small helpers make a named object under an optional parent, a button
 * paired with NguiButtonRx, a panel with a starting alpha, a share button, and an Animator whose
 * controller starts in a named state. The GameMain builder lays out eight linked rooms from the
 * static tables. It places each of three enemies with one position per room, and wires player,
 * doors, cameras and UI into GameCore.
 */
using System.Collections.Generic;
using UnityEngine;
using NendUnityPlugin.AD;

/// <summary>
/// The host's part: builds the objects of the four scenes, wired as the inspector would.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("Title", BuildTitle);
		Host.RegisterScene("Intro", BuildIntro);
		Host.RegisterScene("GameMain", BuildGameMain);
		Host.RegisterScene("Ending", BuildEnding);
	}

	/// <summary>
	/// A null parent leaves the new object at the root of the scene.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null)
	{
		var go = new GameObject(name);
		if(parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// NguiButtonRx and UIButton share one object, so an OnPress or OnClick message sent to it
	/// reaches both. id stays 0 except for the camera buttons, which get 1 to 7.
	/// </summary>
	static NguiButtonRx Button(string name, GameObject parent = null, int id = 0)
	{
		var go = Obj(name, parent);
		var rx = go.AddComponent<NguiButtonRx>();
		rx.button = go.AddComponent<UIButton>();
		rx.id = id;
		return rx;
	}

	static UIPanel Panel(string name, float alpha, GameObject parent = null)
	{
		var panel = Add<UIPanel>(name, parent);
		panel.alpha = alpha;
		return panel;
	}

	/// <summary>
	/// The share button's own object also carries the SocialManager, which points back at that
	/// button.
	/// </summary>
	static SocialManager Share(string name, GameObject parent = null)
	{
		var button = Button(name, parent);
		var sns = button.gameObject.AddComponent<SocialManager>();
		sns.socialButton = button;
		sns.shareURL = "https://example.com/share";
		return sns;
	}

	static Animator Anim(GameObject go, RuntimeAnimatorController controller)
	{
		var anim = go.AddComponent<Animator>();
		anim.runtimeAnimatorController = controller;
		return anim;
	}

	/// <summary>
	/// In the chained calls below, After takes a source state, a delay in seconds and a target
	/// state. On takes a source state, a trigger name and a target state.
	/// </summary>
	static RuntimeAnimatorController Controller(string start)
	{
		return new RuntimeAnimatorController { start = start };
	}

	/// <summary>
	/// Title and GameMain each call this, so each of those scenes gets its own ADManager, with icon
	/// and banner on one object, and its own SaveManager.
	/// </summary>
	static void Ads()
	{
		var ad = Add<ADManager>("ADManager");
		ad.nendIcon = ad.gameObject.AddComponent<NendAdIcon>();
		ad.nendBanner = ad.gameObject.AddComponent<NendAdBanner>();
		Add<SaveManager>("SaveManager");
	}

	static void BuildTitle()
	{
		Ads();
		Add<GameFeat>("GameFeat");
		Add<AppC>("AppC");
		Add<NendInterstitial>("NendInterstitial");

		var title = Add<TitleScene>("TitleScene");
		title.newGameButton = Button("newGameButton");
		title.loadGameButton = Button("loadGameButton");
		title.gameFeatButton = Button("gameFeatButton");
		title.helpButton = Button("helpButton");
		title.snsButton = Share("snsButton");

		title.loadMenuPanel = Panel("loadMenuPanel", 1f);
		title.closeButton = Button("closeButton", title.loadMenuPanel.gameObject);
		title.sv = Add<UIScrollView>("sv", title.loadMenuPanel.gameObject);
		title.gridArea = Obj("gridArea", title.sv.gameObject);
		title.gridArea.AddComponent<UIGrid>();

		// The template load button, with its child Label, is built as a scene object and handed to
		// Host.Prefab. TitleScene keeps what Host.Prefab returns.
		var loadButton = Button("loadButton").gameObject;
		Add<UILabel>("Label", loadButton);
		title.loadButton = Host.Prefab(loadButton);

		title.helpPanel = Panel("helpPanel", 1f);
		title.helpCloseButton = Button("helpCloseButton", title.helpPanel.gameObject);
		title.fadeEffect = Panel("fadeEffect", 1f);
	}

	static void BuildIntro()
	{
		var intro = Add<IntroScene>("IntroScene");
		intro.button = Button("button");
		intro.text = Add<UILabel>("text");
	}

	/// <summary>
	/// Index 0 is a placeholder, so room IDs 1 to 8 index the tables directly. Room 1 branches into
	/// a left path 2, 5, 6 and a right path 3, 4, 7. Both paths end at 8, which leads nowhere.
	/// backRooms holds the same links reversed, so room 8 goes back to 6 and 7.
	/// </summary>
	static readonly int[][] nextRooms = { null, new[] { 2, 3 }, new[] { 5 }, new[] { 4 }, new[] { 7 }, new[] { 6 }, new[] { 8 }, new[] { 8 }, new int[0] };
	static readonly int[][] backRooms = { null, new int[0], new[] { 1 }, new[] { 1 }, new[] { 3 }, new[] { 2 }, new[] { 5 }, new[] { 4 }, new[] { 6, 7 } };
	/// <summary>
	/// A negative x marks the left-side rooms 2, 5 and 6, and a positive x the right-side rooms 3,
	/// 4 and 7. Rooms 1 and 8 sit at x 0. z falls from 40 at room 1 to 0 at room 8, so the paths
	/// close in on the player.
	/// </summary>
	static readonly float[] roomX = { 0, 0, -10, 10, 10, -10, -10, 10, 0 };
	static readonly float[] roomZ = { 0, 40, 30, 30, 20, 20, 10, 10, 0 };

	/// <summary>
	/// Valid for ids 0 to 8. For example, id 3 gives (10, 0, 30).
	/// </summary>
	static Vector3 RoomCenter(int id)
	{
		return new Vector3(roomX[id], 0f, roomZ[id]);
	}

	static void BuildGameMain()
	{
		var coreGo = Obj("GameCore");
		// GameSetting is added before GameCore on the same object.
		var setting = coreGo.AddComponent<GameSetting>();
		setting.googleplayURL = "https://play.example.com/store/apps/details?id=placeholder";
		var core = coreGo.AddComponent<GameCore>();

		var player = Add<PlayerCore>("PlayerCore");
		// The player stands at room 8's centre, the origin, which is where both paths end.
		player.transform.position = RoomCenter(8);
		player.gazeGainValue = 10f;
		player.gazeRecoverGainValue = 5f;

		Ads();
		Add<EnemyManager>("EnemyManager");

		var ui = Obj("UI");
		player.buttonArea = Panel("buttonArea", 1f, ui);
		core.buttonList = Obj("buttonList", player.buttonArea.gameObject);
		// There are seven camera buttons, camera1 to camera7, with ids 1 to 7, against eight
		// rooms.
		player.buttons = new NguiButtonRx[7];
		for(int i = 0; i < 7; i++)
		{
			player.buttons[i] = Button("camera" + (i + 1), core.buttonList, i + 1);
		}
		player.leftDoorButton = Button("leftDoorButton", player.buttonArea.gameObject);
		player.rightDoorButton = Button("rightDoorButton", player.buttonArea.gameObject);
		player.gazeSprite = Add<UISprite>("gazeSprite", ui);
		core.reiryokuText = Add<UISprite>("reiryokuText", ui);
		core.cameraEffect = Add<UISprite>("cameraEffect", ui);
		core.timeLabel = Add<UILabel>("timeLabel", ui);
		core.dayLabel = Add<UILabel>("dayLabel", ui);

		// The clear and game-over panels start at alpha 0.
		core.gameClearPanel = Panel("gameClearPanel", 0f, ui);
		core.nextStageButton = Button("nextStageButton", core.gameClearPanel.gameObject);
		core.gameClearSnsButton = Share("gameClearSnsButton", core.gameClearPanel.gameObject);
		core.gameOverPanel = Panel("gameOverPanel", 0f, ui);
		core.titleBackButton = Button("titleBackButton", core.gameOverPanel.gameObject);
		core.gameOverSnsButton = Share("gameOverSnsButton", core.gameOverPanel.gameObject);
		core.reviewButton = new[] { Button("reviewButton", ui) };

		core.talk = Add<AutoTalk>("talk", ui);
		core.talk.label = Add<UILabel>("talkLabel", ui);
		core.helpview = Add<HelpView>("helpview", ui);
		core.helpview.panel = core.helpview.gameObject.AddComponent<UIPanel>();

		var logo = Add<StartLogo>("StartLogo", ui);
		// The logo's animator leaves TitleAnim for TitleAnimEnd after 2 seconds.
		Anim(logo.gameObject, Controller("Base Layer.TitleAnim").After("Base Layer.TitleAnim", 2f, "Base Layer.TitleAnimEnd"));
		logo.label = Add<UILabel>("logoLabel", logo.gameObject);

		var cameraRoot = Obj("CameraRoot");
		var roomCamera = Add<RoomCamera>("RoomCamera", cameraRoot);
		roomCamera.gameObject.tag = "MainCamera";
		roomCamera.gameObject.AddComponent<Camera>();
		roomCamera.gameObject.AddComponent<OLDTVScreen>();
		roomCamera.gameObject.AddComponent<OLDTVTube>();
		// The camera object plays the Noize controller. Its parent, CameraRoot, has a separate
		// animator that idles until TriggerStart, then runs StartCamera and reaches StartCameraEnd
		// after 5 seconds.
		Anim(roomCamera.gameObject, Controller("Base Layer.Noize"));
		roomCamera.rootanim = Anim(cameraRoot, Controller("Base Layer.Idle")
			.On("Base Layer.Idle", "TriggerStart", "Base Layer.StartCamera")
			.After("Base Layer.StartCamera", 5f, "Base Layer.StartCameraEnd"));
		core.roomCamera = roomCamera;
		core.mainLight = Add<Light>("mainLight");

		// Room id n is stored at index n - 1.
		core.roomList = new RoomModel[8];
		for(int id = 1; id <= 8; id++)
		{
			var room = Add<RoomModel>("room" + id);
			room.transform.position = RoomCenter(id);
			room.roomID = id;
			room.roomName = "room" + id;
			// The score is the room id, plus 0.5 for right-side rooms: room 2 gives 2, room 3
			// gives 3.5 and room 8 gives 8.
			room.importantPoint = id + (roomX[id] > 0 ? 0.5f : 0f);
			// The side follows the sign of the room's x: negative gives LEFT, positive gives
			// RIGHT, and zero gives NONE.
			room.posType = roomX[id] < 0 ? EnemyCore.PostionType.LEFT : roomX[id] > 0 ? EnemyCore.PostionType.RIGHT : EnemyCore.PostionType.NONE;
			room.nextRoomIDList = nextRooms[id];
			room.backRoomIDList = backRooms[id];
			room.isStartPostion = id == 1;
			room.isEndPostionLeft = id == 6;
			room.isEndPostionRight = id == 7;
			room.isNearTheGoal = id == 8;
			// Each room gets a child named CameraPostion, 2 units up and 3 units back from the
			// room's centre.
			Obj("CameraPostion", room.gameObject).transform.localPosition = new Vector3(0f, 2f, -3f);
			core.roomList[id - 1] = room;
		}

		var looks = new Dictionary<EnemyCore.Enemy, EnemyCore.LookType>
		{
			{ EnemyCore.Enemy.NINGYO, EnemyCore.LookType.STOP },
			{ EnemyCore.Enemy.MONKEY, EnemyCore.LookType.NEGLECT },
			{ EnemyCore.Enemy.MOKEI, EnemyCore.LookType.STEALTH },
		};
		var enemies = new List<EnemyCore>();
		foreach(var pair in looks)
		{
			var enemy = Add<EnemyCore>(pair.Key.ToString());
			Anim(enemy.gameObject, Controller("Base Layer.Room0"));
			Obj("body", enemy.gameObject);
			enemy.enemey = pair.Key;
			enemy.looktype = pair.Value;
			enemy.startDay = 1;
			enemy.nowRoomID = 1;
			// Every enemy's attack spot is 1 unit in +z from room 8's centre.
			enemy.attackPostion = RoomCenter(8) + new Vector3(0f, 0f, 1f);
			enemy.posList = new RoomPostion[8];
			for(int id = 1; id <= 8; id++)
			{
				// animID equals the room id. Each position is shifted along x by the enemy's enum
				// value minus 1, so enemies with different values stand apart when they share a
				// room.
				enemy.posList[id - 1] = new RoomPostion { roomID = id, animID = id, postion = RoomCenter(id) + new Vector3((int)pair.Key - 1, 0f, 0f) };
			}
			enemies.Add(enemy);
		}
		core.enemyList = enemies.ToArray();

		// Both doors start open, with their model 1.79 units forward in local z.
		player.doorLeft = MakeDoor("doorLeft", Door.DoorType.LEFT);
		player.doorRight = MakeDoor("doorRight", Door.DoorType.RIGHT);

		// TapObject looks for the target name "okyo". The object that carries that name and a
		// BoxCollider is placed at room 8's centre.
		core.tapobj = Add<TapObject>("TapObject");
		core.tapobj.targetName = "okyo";
		Add<BoxCollider>("okyo").transform.position = RoomCenter(8);

		var clock = Add<AnalogClock>("AnalogClock", ui);
		clock.secBar = Obj("secBar", clock.gameObject);
		clock.hourBar = Obj("hourBar", clock.gameObject);
		var senpuki = Add<Senpuki>("Senpuki");
		senpuki.rotModel = Obj("wing", senpuki.gameObject);
		senpuki.rot = new Vector3(0f, 0f, 10f);
	}

	static Door MakeDoor(string name, Door.DoorType type)
	{
		var door = Add<Door>(name);
		door.type = type;
		door.isOpen = true;
		door.doorModel = Obj("model", door.gameObject);
		door.doorModel.transform.localPosition = new Vector3(0f, 0f, 1.79f);
		return door;
	}

	/// <summary>
	/// The ending camera moves on to EndingAnimLoop after 3 seconds. The door opens on triggerOpen
	/// and MONKEY moves on triggerMove. The effect and endingText panels start at alpha 0.
	/// </summary>
	static void BuildEnding()
	{
		var ending = Add<EndingScene>("EndingScene");
		ending.camAnim = Anim(Obj("EndingCamera"), Controller("Base Layer.EndingAnim")
			.After("Base Layer.EndingAnim", 3f, "Base Layer.EndingAnimLoop"));
		ending.doorAnim = Anim(Obj("door"), Controller("Base Layer.Close")
			.On("Base Layer.Close", "triggerOpen", "Base Layer.Open"));
		ending.monkeyAnim = Anim(Obj("MONKEY"), Controller("Base Layer.Idle")
			.On("Base Layer.Idle", "triggerMove", "Base Layer.Move"));
		ending.effect = Panel("effect", 0f);
		ending.endingText = Panel("endingText", 0f);
		ending.at = Add<AutoTalk>("talk");
		ending.at.label = Add<UILabel>("talkLabel");
	}
}
