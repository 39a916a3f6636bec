/*
 * Plays the game's Title, Intro, GameMain and Ending scenes through the test host, which logs
 * sounds, scene loads, ads and shares as text in output. Each test loads a scene and then drives
 * it, either through Run commands (clicks, presses, swipes, key presses and waits) or by calling
 * Host.Frame directly. It then checks game state and the log written since a chosen offset. Night
 * puts the game into a playing night the way the load menu does. Until and Lines step frames while
 * sampling, counting sixty frames to a second. Talk reads the expected dialogue from the talk
 * data, so that AssertShown can compare it with what the label actually showed and when.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DarkTonic.MasterAudio;
using Xunit;

/// <summary>
/// The game played through the example's scenes and commands.
/// </summary>
public class GameTests : HostTest
{
	/// <summary>
	/// Text logged when the review button opens the store page; the tests expect it on game over
	/// only from night 3 on, and after a clear only from night 2 on.
	/// </summary>
	const string Store = "[url] https://play.example.com/store/apps/details?id=placeholder";

	/// <summary>Starts night DAY as the load menu does and runs until play starts; HOLD keeps the spirits in room 1.</summary>
	static GameCore Night(int day, bool hold = false)
	{
		// The new-game and load-menu tests show these two values being set before GameMain opens,
		// so setting them here starts night DAY the same way.
		SystemManager.isLoadStart = true;
		SystemManager.day = day;
		Host.LoadScene("GameMain");
		var core = GameCore.Instance;
		// The hold is applied only after one frame has run; play is then awaited for up to ten
		// seconds, that is 600 frames.
		Host.Frame();
		if(hold) foreach(var e in core.enemyList) e.isStart = false;
		Until(() => core.setting.isPlay, 10f);
		return core;
	}

	/// <summary>Runs frames until COND holds (at most MAX seconds), calling EACH after every frame.</summary>
	static void Until(Func<bool> cond, float max, Action each = null)
	{
		// The condition is tested before each frame, so no frame runs when it already holds; with
		// MAX 10 at most 600 frames run.
		for(int i = 0; i < max * 60 && !cond(); i++)
		{
			Host.Frame();
			each?.Invoke();
		}
	}

	static int Count(string text, string part)
	{
		// Counts pieces after splitting, minus one: "a x a" split on "a" gives three pieces, so 2;
		// overlapping occurrences count once.
		return text.Split(part).Length - 1;
	}

	static string[] Talk(int day)
	{
		// Expected dialogue for one night, sorted by the postion field; the ending's dialogue is
		// stored under day 100.
		var data = (Entity_TalkData)Resources.Load("Data/TalkData");
		return data.param.Where(x => x.day == day).OrderBy(x => x.postion).Select(x => x.text).ToArray();
	}

	/// <summary>Samples LABEL each frame while COND is false: each new line with the time it appeared.</summary>
	static List<(float time, string text)> Lines(UILabel label, Func<bool> cond, float max, Action each = null)
	{
		var lines = new List<(float, string)>();
		Until(cond, max, () =>
		{
			// A line is recorded only when the label is non-empty and differs from the last
			// recorded line, so blank gaps between lines are skipped, and a line repeated straight
			// after itself counts once.
			if(label.text != "" && (lines.Count == 0 || lines[lines.Count - 1].Item2 != label.text)) lines.Add((Time.time, label.text));
			each?.Invoke();
		});
		return lines;
	}

	static void AssertShown(string[] talk, List<(float time, string text)> lines)
	{
		Assert.Equal(talk, lines.Select(x => x.text));
		// Lines must match the talk data exactly and in order, and each must appear one second
		// (±0.02) after the one before it.
		for(int i = 1; i < lines.Count; i++) Assert.InRange(lines[i].time - lines[i - 1].time, 0.98f, 1.02f);
	}

	// ---- Title ----

	[Theory]
	[InlineData(RuntimePlatform.Android, 0, 1, "[ANDROID]")]
	[InlineData(RuntimePlatform.IPhonePlayer, 9999, 9999, "[iOS]")]
	public void TitleCountsLaunchesSetsShareTextFadesInAndHidesIcon(RuntimePlatform platform, int before, int after, string share)
	{
		// On Android a stored launch count of 0 becomes 1, while a stored 9999 on iPhone stays
		// 9999.
		Application.platform = platform;
		PlayerPrefs.SetInt("wakeUpCount", before);
		Host.LoadScene("Title");
		Assert.Equal(after, PlayerPrefs.GetInt("wakeUpCount"));
		Assert.StartsWith(share, Find<SocialManager>("snsButton").shareText);
		Assert.Contains("[ad] nend icon hide", output.ToString());
		var cover = Find<UIPanel>("fadeEffect");
		Assert.Equal(1f, cover.alpha);
		// The cover starts opaque and fades linearly over one second: about half at 0.5 s, still
		// above zero at 0.95 s, and zero at 1.0 s.
		Run("wait 0.5");
		Assert.InRange(cover.alpha, 0.48f, 0.52f);
		Run("wait 0.45");
		Assert.True(cover.alpha > 0f);
		Run("wait 0.05");
		Assert.Equal(0f, cover.alpha);
	}

	[Fact]
	public void NewGameGoesToIntroAfterTheStartSoundAndFade()
	{
		Host.LoadScene("Title");
		// Two clicks give only one start sound, and no scene has loaded 1.7 s in; the Intro loads
		// between 2.3 and 2.9 s after the click.
		var o = Run("click newGameButton", "click newGameButton", "wait 1.7");
		Assert.Equal(1, Count(o, "[sound] gameStart"));
		Assert.DoesNotContain("[scene]", o);
		Run("wait 0.6");
		Assert.InRange(Find<UIPanel>("fadeEffect").alpha, 0.3f, 0.8f);
		Assert.Contains("[scene] Intro", Run("wait 0.6"));
		Assert.True(SystemManager.isLoadStart);
		Assert.Equal(1, SystemManager.day);
	}

	[Fact]
	public void LoadMenuListsSavedNightsOpensClosesAndStartsThePickedNight()
	{
		Host.LoadScene("Title");
		// With no saved night, the load button is disabled and the grid holds no buttons.
		Assert.Contains("button loadGameButton is disabled", Run("click loadGameButton"));
		Assert.Empty(Find<TitleScene>("TitleScene").gridArea.transform.GetComponentsInChildren<NguiButtonRx>());

		PlayerPrefs.SetInt(SaveManager.saveDay, 3);
		Host.LoadScene("Title");
		var title = Find<TitleScene>("TitleScene");
		var buttons = title.gridArea.GetComponentsInChildren<NguiButtonRx>();
		Assert.Equal(new[] { 1, 2, 3 }, buttons.Select(b => b.id));
		Assert.Equal(new[] { "第1夜", "第2夜", "第3夜" }, buttons.Select(b => b.GetComponentsInChildren<UILabel>()[0].text));
		// There is one button per saved night, ids 1 to 3, stacked 200 units apart downward.
		Assert.Equal(new[] { 0f, -200f, -400f }, buttons.Select(b => b.transform.localPosition.y));
		var menu = title.loadMenuPanel.transform;
		Assert.Equal(0f, menu.localScale.y);

		// The menu opens by scaling y from 0 to 1 within 0.2 s; a second click while it is open
		// plays nothing, and closing scales it back to 0.
		Assert.Contains("[sound] openWindow", Run("click loadGameButton", "wait 0.2"));
		Assert.Equal(1f, menu.localScale.y);
		Assert.DoesNotContain("openWindow", Run("click loadGameButton"));
		Assert.Contains("[sound] closeWindow", Run("click closeButton", "wait 0.2"));
		Assert.Equal(0f, menu.localScale.y);

		Run("click loadGameButton", "wait 0.2");
		// Picking night 3 plays the start sound and closes the menu; GameMain loads by about 2.9 s
		// after the click and opens on night 3.
		var o = Run("click loadButton(Clone)#3", "wait 0.3");
		Assert.Contains("[sound] gameStart", o);
		Assert.Equal(0f, menu.localScale.y);
		Assert.Contains("[scene] GameMain", Run("wait 2.6"));
		Assert.Equal(3, GameCore.Instance.nowDay);
	}

	[Fact]
	public void HelpOpensAndClosesAndBlocksTheLoadMenuMeanwhile()
	{
		PlayerPrefs.SetInt(SaveManager.saveDay, 1);
		Host.LoadScene("Title");
		// The help close button is inactive until help opens, and while help is open the load menu
		// will not open.
		Assert.Contains("no active object helpCloseButton", Run("click helpCloseButton"));
		Assert.Contains("[sound] openWindow", Run("click helpButton"));
		Assert.True(Find<TitleScene>("TitleScene").helpPanel.gameObject.activeSelf);
		Assert.DoesNotContain("openWindow", Run("click loadGameButton"));
		Assert.Contains("[sound] closeWindow", Run("click helpCloseButton"));
		Assert.False(Find<TitleScene>("TitleScene").helpPanel.gameObject.activeSelf);
	}

	[Fact]
	public void AdWallOpensGameFeatOrAppC()
	{
		Host.LoadScene("Title");
		// Every click plays the start sound and opens one of the two ad walls; both walls must
		// appear across the four clicks, so the choice varies from click to click.
		var o = Run("click gameFeatButton", "click gameFeatButton", "click gameFeatButton", "click gameFeatButton");
		Assert.Equal(4, Count(o, "[sound] gameStart"));
		int gameFeat = Count(o, "GameFeatAppController.show(com.unity3d.player.UnityPlayer.currentActivity)");
		int appC = Count(o, "[ad] appC ad view");
		Assert.Equal(4, gameFeat + appC);
		Assert.True(gameFeat > 0 && appC > 0);
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, true)]
	[InlineData(RuntimePlatform.IPhonePlayer, false)]
	public void BackKeyOnAndroidOpensTheExitPopupAndQuits(RuntimePlatform platform, bool quits)
	{
		Application.platform = platform;
		Host.LoadScene("Title");
		// Only on Android does Escape show the exit popup ad and quit the app.
		var o = Run("wait 0.1", "key Escape");
		Assert.Equal(quits, o.Contains("GameFeatUnityPlugin.loadExitPopupAd(com.unity3d.player.UnityPlayer.currentActivity, \"GameFeat\")"));
		Assert.Equal(quits, Host.quit);
	}

	[Fact]
	public void ShareButtonSharesOnRelease()
	{
		Host.LoadScene("Title");
		// The share is sent on release, not on press.
		Assert.DoesNotContain("[share]", Run("press snsButton"));
		Assert.Matches(@"\[share\] \[ANDROID\]\S+ https://example\.com/share", Run("release snsButton"));
	}

	// ---- Intro ----

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void IntroScrollsThenGoesToTheNightOrIsSkipped(bool skip)
	{
		Host.LoadScene("Intro");
		var text = Find<UILabel>("text").transform;
		// After 15 s the text has scrolled to y ≈ 600. Left alone, the scene moves on to GameMain
		// between 29.9 and 30.1 s. A double click skips at once, but loads the scene only once.
		Run("wait 15");
		Assert.InRange(text.localPosition.y, 590f, 610f);
		if(skip)
		{
			var o = Run("click button", "click button");
			Assert.Equal(1, Count(o, "[scene] GameMain"));
		}
		else
		{
			Assert.DoesNotContain("[scene]", Run("wait 14.9"));
			Assert.Contains("[scene] GameMain", Run("wait 0.2"));
		}
	}

	// ---- GameMain ----

	[Theory]
	[InlineData(1)]
	[InlineData(3)]
	public void NightStartsWithLogoTalkHelpAndCameraAnimation(int day)
	{
		SystemManager.isLoadStart = true;
		SystemManager.day = day;
		Host.LoadScene("GameMain");
		var core = GameCore.Instance;
		var root = Find<RoomCamera>("RoomCamera").rootanim;
		Assert.Equal($"第{day}夜", Find<UILabel>("logoLabel").text);
		float play = -1f, help = -1f;
		// The output offset is taken after loading, so only what is logged during the sampled
		// twelve seconds is checked; the closure notes the first frame of play and the first frame
		// the help view is fully shown.
		int start = output.GetStringBuilder().Length;
		var lines = Lines(core.talk.label, () => Time.time > 12f, 12f, () =>
		{
			if(play < 0 && core.setting.isPlay) play = Time.time;
			if(help < 0 && core.helpview != null && core.helpview.panel.alpha == 1f) help = Time.time;
		});
		var o = output.ToString().Substring(start);
		Assert.Null(Program.Find("StartLogo"));
		Assert.Equal($"第{day}夜", core.dayLabel.text);
		Assert.Contains("[sound] noizeTalk", o);
		Assert.Contains("[sound] noizeEnd", o);
		Assert.True(core.talk.talkComplete);
		AssertShown(Talk(day), lines);
		// The first talk line appears at about 3 s.
		Assert.InRange(lines[0].time, 2.9f, 3.1f);
		Assert.True(core.setting.isControl && core.setting.showUI);
		Assert.Equal(1f, core.player.buttonArea.alpha);
		// Night 1 ends on the start camera animation, with play near 5 s and help near 11.4 s;
		// later nights stay Idle, start play near 2 s and never create the help view.
		if(day == 1)
		{
			Assert.True(root.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.StartCameraEnd"));
			Assert.InRange(play, 4.9f, 5.2f);
			Assert.InRange(help, 11.3f, 11.5f);
		}
		else
		{
			Assert.True(root.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Idle"));
			Assert.InRange(play, 1.9f, 2.2f);
			Assert.Null(Program.Find("helpview"));
		}
	}

	[Fact]
	public void NightOneStartsOnACameraWithoutTheOldTVEffect()
	{
		SystemManager.isLoadStart = true;
		SystemManager.day = 1;
		Host.LoadScene("GameMain");
		var cam = Find<RoomCamera>("RoomCamera");
		// The camera is disabled across the frame in which its old TV component is destroyed, and
		// the night must still reach play without that component.
		cam.enabled = false;
		UnityEngine.Object.Destroy(cam.GetComponent<OLDTVTube>());
		Host.Frame();
		cam.enabled = true;
		Until(() => GameCore.Instance.setting.isPlay, 10f);
		Assert.True(GameCore.Instance.setting.isPlay);
	}

	[Fact]
	public void ClockRunsNinetyTimesFasterChimesHourlyMovesTheHandsAndClearsAt6()
	{
		var core = Night(2, hold: true);
		// Sixty real seconds give about 5400 game seconds (90 times faster), that is 1:30. So the
		// label reads 1時 and one chime sounds. The hour bar sits at 45° (1.5 h × 30°), and secBar
		// sits at 180°, half a turn for the 30 minutes.
		var o = Run("wait 60");
		Assert.InRange(core.totalTime, 5400f - 3f, 5400f + 3f);
		Assert.Equal("1時", core.timeLabel.text);
		Assert.Equal(1, Count(o, "[sound] hato"));
		Assert.InRange(Find<Transform>("hourBar").eulerAngles.z, 44.5f, 45.5f);
		Assert.InRange(Find<Transform>("secBar").eulerAngles.z, 175f, 185f);

		// This leaves one game minute before 21600 (6 h), which takes two thirds of a real second
		// at 90 times speed, so the next second reaches 6時 and clears the night.
		core.totalTime = 21600f - 60f;
		o = Run("wait 1");
		Assert.Equal("6時", core.timeLabel.text);
		Assert.Contains("[sound] hato", o);
		Assert.True(core.setting.isGameClear);
	}

	[Fact]
	public void MonitorCamerasShowARoomWithNoiseWhileHeldAndCostGauge()
	{
		var core = Night(2, hold: true);
		var player = core.player;
		var cam = Find<RoomCamera>("RoomCamera");
		var noise = MasterAudio.GetGroupInfo("noizeNomal").Group;
		// Holding camera 3 shows the room with noise at full volume, moves the camera to the
		// room's spot and drains the gauge by 10 per second (94.83 to about 84.8). Releasing sets
		// checkRoomID to 8, mutes the noise and recovers the gauge by 5 per second.
		var o = Run("press camera3");
		Assert.Contains("camera 3 look CENTER gaze 94.83 doors L open R open", Run("show"));
		Assert.Contains("[sound] cameraChangeSE", o);
		Assert.Contains("[sound] noize", o);
		Assert.True(cam.screen.enabled && cam.tube.enabled && core.mainLight.enabled);
		Assert.False(core.cameraEffect.enabled);
		Assert.Equal(1f, noise.groupMasterVolume);
		Assert.Equal(new Vector3(10f, 2f, 27f), cam.transform.position);
		Assert.InRange(player.gazeNow, 94.8f, 94.9f);
		Run("wait 1");
		Assert.InRange(player.gazeNow, 84.7f, 84.9f);

		o = Run("release camera3");
		Assert.Equal(8, core.checkRoomID);
		Assert.Contains("[sound stop] noize", o);
		Assert.False(cam.screen.enabled || cam.tube.enabled || core.mainLight.enabled);
		Assert.True(core.cameraEffect.enabled);
		Assert.Equal(0f, noise.groupMasterVolume);
		float gaze = player.gazeNow;
		Run("wait 1");
		Assert.InRange(player.gazeNow - gaze, 4.9f, 5.1f);
	}

	[Fact]
	public void SwipeLooksLeftOrRightAndBack()
	{
		var core = Night(2, hold: true);
		var player = core.player;
		var cam = Find<RoomCamera>("RoomCamera").transform;
		// A swipe of 5 is too short to turn. A swipe of 20 looks left (yaw 315°), which hides the
		// camera buttons and shows the left door button; a second left swipe stays at 315°.
		Run("swipe 5", "wait 0.6");
		Assert.Equal(GameCore.PlayerLook.CENTER, player.look);

		Run("swipe 20");
		Assert.Equal(GameCore.PlayerLook.LEFT, player.look);
		Assert.Contains("no active object camera3", Run("press camera3"));
		Assert.NotNull(Program.Find("leftDoorButton"));
		Run("wait 0.6", "swipe 20", "wait 0.6");
		Assert.Equal(315f, cam.eulerAngles.y);

		// Swiping back hides the door button at once and recenters within 0.6 s; a further swipe
		// the same way looks right, at 45°.
		Run("swipe -20");
		Assert.Null(Program.Find("leftDoorButton"));
		Run("wait 0.6");
		Assert.Equal(GameCore.PlayerLook.CENTER, player.look);
		Assert.Equal(0f, cam.eulerAngles.y);
		Assert.NotNull(Program.Find("camera3"));

		Run("swipe -20", "wait 0.6");
		Assert.Equal(GameCore.PlayerLook.RIGHT, player.look);
		Assert.Equal(45f, cam.eulerAngles.y);
		Assert.NotNull(Program.Find("rightDoorButton"));
		Assert.Null(Program.Find("leftDoorButton"));
	}

	[Fact]
	public void DoorsToggleWithSoundsDrainWhileShutAndStopRecovery()
	{
		var core = Night(2, hold: true);
		var player = core.player;
		var door = player.doorLeft.doorModel.transform;
		// The left door button exists only while looking left.
		Assert.Contains("no active object leftDoorButton", Run("press leftDoorButton"));
		Run("swipe 20", "wait 0.6");

		// A shut door sits at z 0.55 and drains the gauge by 5 per second; once reopened it sits
		// at 1.79, and the gauge recovers by 5 per second.
		Assert.Contains("[sound] fusumaClose", Run("press leftDoorButton", "wait 0.2"));
		Assert.False(player.doorLeft.isOpen);
		Assert.Equal(0.55f, door.localPosition.z, 4);
		float gaze = player.gazeNow;
		Run("wait 1");
		Assert.InRange(gaze - player.gazeNow, 4.9f, 5.1f);

		Assert.Contains("[sound] fusumaOpen", Run("press leftDoorButton", "wait 0.2"));
		Assert.True(player.doorLeft.isOpen);
		Assert.Equal(1.79f, door.localPosition.z, 4);
		gaze = player.gazeNow;
		Run("wait 1");
		Assert.InRange(player.gazeNow - gaze, 4.9f, 5.1f);
	}

	[Fact]
	public void GaugeAtZeroOverheatsOpensDoorsAndRefillsThreeSecondsLater()
	{
		var core = Night(2, hold: true);
		var player = core.player;
		// A shut door plus a held camera drain the gauge until overheat, which forces the door
		// open, turns the gauge text red and leaves checkRoomID at 8.
		Run("swipe 20", "wait 0.6", "press leftDoorButton", "swipe -20", "wait 0.6", "press camera3");
		int start = output.GetStringBuilder().Length;
		Until(() => player.isOverHeat, 15f);
		var o = output.ToString().Substring(start);
		Assert.Equal(0f, player.gazeNow);
		Assert.Equal(Color.red, core.reiryokuText.color);
		Assert.Equal(8, core.checkRoomID);
		Assert.True(player.doorLeft.isOpen);
		Assert.Contains("[sound] fusumaOpen", o);

		// A camera press during overheat changes nothing. Recovery comes more than 2.8 s and at
		// most 3.3 s after the release, refilling the gauge to 100 with a chime.
		Run("press camera3");
		Assert.Equal(8, core.checkRoomID);
		Run("release camera3", "wait 2.8");
		Assert.True(player.isOverHeat);
		o = Run("wait 0.5");
		Assert.Contains("[sound] tin", o);
		Assert.False(player.isOverHeat);
		Assert.Equal(100f, player.gazeNow, 1);
		Assert.Equal(Color.white, core.reiryokuText.color);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void OkyoPlaysOnceForTenSecondsByDoubleTapOrPlayOkyo(bool byTap)
	{
		var core = Night(2, hold: true);
		string again = byTap ? "tap okyo" : "send GameCore PlayOkyo";
		// A single tap plays nothing. Two taps or two PlayOkyo calls play the okyo exactly once;
		// it stops after 10 s and cannot be played again that night.
		if(byTap) Assert.DoesNotContain("okyou", Run("tap okyo", "wait 0.5"));
		var o = Run(again, again, "wait 0.3");
		Assert.Contains("[sound] switch", o);
		Assert.Equal(1, Count(o, "[sound] okyou"));
		Assert.True(core.isPlayOkyo);
		Assert.DoesNotContain("okyou", Run("wait 9.5"));
		o = Run("wait 0.5");
		Assert.Contains("[sound stop] okyou", o);
		Assert.False(core.isPlayOkyo);
		Assert.True(core.useOkyo);
		Assert.DoesNotContain("[sound] okyou", Run(again, again, "wait 0.5"));
	}

	[Theory]
	[InlineData(1, 0f, "MOKEI", EnemyCore.StayType.STOPPER, 1, EnemyCore.PostionType.NONE)]
	[InlineData(2, 0f, "NINGYO", EnemyCore.StayType.STOPPER, 4, EnemyCore.PostionType.NONE)]
	[InlineData(2, 10801f, "MONKEY", EnemyCore.StayType.CHANGER, 3, EnemyCore.PostionType.NONE)]
	[InlineData(3, 0f, "NINGYO", EnemyCore.StayType.STOPPER, 5, EnemyCore.PostionType.LEFT)]
	[InlineData(3, 15001f, "NINGYO", EnemyCore.StayType.CHANGER, 7, EnemyCore.PostionType.LEFT)]
	[InlineData(4, 10801f, "MONKEY", EnemyCore.StayType.WALKER, 5, EnemyCore.PostionType.LEFT)]
	[InlineData(5, 12601f, "MONKEY", EnemyCore.StayType.CHANGER, 7, EnemyCore.PostionType.NONE)]
	[InlineData(6, 12601f, "NINGYO", EnemyCore.StayType.WALKER, 6, EnemyCore.PostionType.NONE)]
	[InlineData(6, 15001f, "MOKEI", EnemyCore.StayType.WALKER, 7, EnemyCore.PostionType.NONE)]
	[InlineData(7, 0f, "MONKEY", EnemyCore.StayType.STOPPER, 1, EnemyCore.PostionType.NONE)]
	public void SpiritsTakeEachNightsSettingsAndLateNightChanges(int day, float time, string name, EnemyCore.StayType stay, int level, EnemyCore.PostionType side)
	{
		// Setting the clock just past a threshold (10801 is one second after 3 h) and running a
		// few frames lets the late-night settings apply. Every spirit starts in room 1, except
		// MONKEY on night 4, which starts in room 5.
		var core = Night(day, hold: true);
		core.totalTime = time;
		Run("wait 0.1");
		var spirit = Find<EnemyCore>(name);
		Assert.Equal(stay, spirit.staytype);
		Assert.Equal(level, spirit.aiLevel);
		Assert.Equal(side, spirit.movePostionType);
		Assert.Equal(day == 4 && name == "MONKEY" ? 5 : 1, spirit.nowRoomID);
	}

	[Fact]
	public void SpiritsWalkRoomToRoomByLookType()
	{
		var core = Night(3);
		var ningyo = Find<EnemyCore>("NINGYO");
		var monkey = Find<EnemyCore>("MONKEY");
		var mokei = Find<EnemyCore>("MOKEI");
		// With stayTime at 99 on every spirit, MONKEY leaves room 1 while camera 1 is held, but
		// NINGYO and MOKEI, which are in view, stay put and move only after the release.
		foreach(var e in core.enemyList) e.stayTime = 99;

		var o = Run("press camera1", "wait 1.5");
		Assert.Equal(1, ningyo.nowRoomID);
		Assert.Equal(1, mokei.nowRoomID);
		Assert.Contains(monkey.nowRoomID, new[] { 2, 3 });
		// While moving, MONKEY is on layer 9; once it arrives, it returns to layer 0 at the
		// position listed for its room.
		Assert.True(monkey.isMoveTime);
		Assert.Equal(9, monkey.gameObject.layer);
		Assert.Contains("[sound] noizeNomal", o);
		Assert.Contains("in view: NINGYO MOKEI\n", Run("show"));

		Run("release camera1", "wait 1.5");
		Assert.Equal(2, ningyo.nowRoomID);
		Assert.Contains(mokei.nowRoomID, new[] { 2, 3 });
		Run("wait 5");
		Assert.False(monkey.isMoveTime);
		Assert.Equal(0, monkey.gameObject.layer);
		Assert.Equal(monkey.posList[monkey.nowRoomID - 1].postion, monkey.transform.position);
		Run("wait 12");
		Assert.Equal(2, ningyo.nowRoomID);
	}

	[Theory]
	[InlineData("door", 5)]
	[InlineData("okyo", 6)]
	[InlineData("open", 8)]
	public void ShutDoorTurnsASpiritBackAndOkyoHoldsIt(string guard, int room)
	{
		var core = Night(3, hold: true);
		var ningyo = Find<EnemyCore>("NINGYO");
		// NINGYO alone is released and placed in room 6 one frame before the guard is set. A shut
		// left door turns it back to room 5, and the okyo keeps it in room 6 for the okyo's 10
		// seconds. With nothing in the way it reaches room 8, the player's room.
		ningyo.isStart = true;
		ningyo.nowRoomID = 6;
		Host.Frame();
		if(guard == "door") Run("swipe 20", "wait 0.6", "press leftDoorButton");
		if(guard == "okyo") Run("send GameCore PlayOkyo");
		ningyo.stayTime = 99;
		Run("wait 1.5");
		Assert.Equal(room, ningyo.nowRoomID);
		Assert.Equal(room == 8, core.inPlayerRoom);
		Assert.Equal(guard != "okyo", ningyo.isAttack);
		if(guard != "okyo") return;
		Run("wait 10");
		Assert.Equal(8, ningyo.nowRoomID);
	}

	[Fact]
	public void SpiritLeftInTheRoomFor30SecondsAttacksAndTheGameIsOver()
	{
		var core = Night(3, hold: true);
		Find<EnemyCore>("NINGYO").nowRoomID = 8;
		// Looking left does not help once a spirit is in room 8: nothing happens through 29.6 s,
		// and by 30.6 s two death voices have played and the game is over.
		Run("wait 0.1", "swipe 20", "wait 29.5");
		Assert.Equal(GameCore.PlayerLook.LEFT, core.player.look);
		Assert.False(core.setting.isGameOver);
		var o = Run("wait 1");
		Assert.Equal(2, Count(o, "[sound] deadVoice"));
		Assert.True(core.setting.isGameOver);
		Run("wait 2");
		Assert.Equal(1f, core.gameOverPanel.alpha);
	}

	[Theory]
	[InlineData(2)]
	[InlineData(3)]
	public void SpiritInTheRoomAttacksAndTheGameIsOver(int day)
	{
		var core = Night(day, hold: true);
		var ningyo = Find<EnemyCore>("NINGYO");
		ningyo.nowRoomID = 8;
		Host.Frame();
		Assert.True(core.inPlayerRoom);
		// With a spirit already in room 8, pressing and releasing a camera is enough to set off
		// the attack.
		var o = Run("press camera1", "release camera1");
		Assert.Equal(2, Count(o, "[sound] deadVoice"));
		Assert.True(core.setting.isGameOver);
		Assert.Equal(ningyo.attackPostion, ningyo.transform.position);
		Assert.True(ningyo.anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.RoomPlayer"));
		// The clock is read here to show that it stays frozen after game over; the panel becomes
		// fully opaque between 1.9 and 2.0 s later.
		float clock = core.totalTime;

		Run("wait 1.9");
		Assert.True(core.gameOverPanel.alpha < 1f);
		o = Run("wait 0.1");
		Assert.Equal(1f, core.gameOverPanel.alpha);
		Assert.Contains("[ad] nend icon show", o);
		Assert.Contains("[ad] nend interstitial show", o);
		Assert.Equal(clock, core.totalTime);
		Assert.Matches($@"\[share\] \[ANDROID\]\S+{day}日目0時に呪われました https://example\.com/share", Run("click gameOverSnsButton"));
		o = Run("click reviewButton");
		// On game over, the review button exists only from night 3 on.
		Assert.Contains(day >= 3 ? Store : "no active object reviewButton", o);
		Assert.Contains("[scene] Title", Run("release titleBackButton"));
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(6)]
	public void NightClearedAt6SavesAndLeadsToTheNextNightOrTheEnding(int day)
	{
		var core = Night(day, hold: true);
		// This is one game minute short of 6 h, as in the clock test.
		core.totalTime = 21600f - 60f;
		var o = Run("wait 1");
		Assert.Contains("[playlist stop]", o);
		Assert.False(core.setting.isPlay);
		o = Run("wait 2");
		Assert.Equal(1f, core.gameClearPanel.alpha);
		Assert.Contains("[sound] gameClear", o);
		Assert.Contains("[ad] nend interstitial show", o);
		// The saved night advances to the next one, but never past 6.
		Assert.Equal(Math.Min(day + 1, 6), PlayerPrefs.GetInt(SaveManager.saveDay));
		Assert.Matches($@"^\[ANDROID\]\S+{day}日目無事生還しました$", core.gameClearSnsButton.shareText);
		Assert.Contains(day >= 2 ? Store : "no active object reviewButton", Run("click reviewButton"));

		o = Run("release nextStageButton");
		// After night 6, the next button goes to the ending instead of another night.
		if(day == 6)
		{
			Assert.Contains("[scene] Ending", o);
			return;
		}
		Assert.Contains("[scene] GameMain", o);
		Assert.Equal(day + 1, GameCore.Instance.nowDay);
	}

	[Fact]
	public void PausingTheAppStopsTheClock()
	{
		Host.LoadScene("Title");
		// On the title, pausing and resuming logs a call to the ad plugin. During a night, paused
		// frames leave totalTime unchanged, and one second after resuming adds about 90 game
		// seconds.
		Assert.Contains("activateGF(com.unity3d.player.UnityPlayer.currentActivity, false, true, true)", Run("wait 0.1", "pause", "resume"));
		var core = Night(2, hold: true);
		Run("wait 1");
		float time = core.totalTime;
		Run("pause", "wait 5");
		Assert.Equal(time, core.totalTime);
		Run("resume", "wait 1");
		Assert.InRange(core.totalTime - time, 88f, 92f);
	}

	// ---- Ending ----

	[Fact]
	public void EndingTalksOpensTheDoorFadesShowsTheTextAndReturnsToTitle()
	{
		Host.LoadScene("Ending");
		var talk = Find<AutoTalk>("talk");
		int start = output.GetStringBuilder().Length;
		// The ending dialogue is day 100 in the talk data and must finish within 5 s.
		AssertShown(Talk(100), Lines(talk.label, () => talk.talkComplete, 5f));
		var o = output.ToString().Substring(start);
		Assert.Contains("[sound] fusumaOpen", o);
		Assert.Contains("[sound] deadVoice", o);
		Run("wait 0.2");
		Assert.True(Find<Animator>("door").GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Open"));
		Assert.True(Find<Animator>("MONKEY").GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Move"));
		Assert.Equal(1f, Find<UIPanel>("effect").alpha);
		// The ending text is fully shown 1.4 s after the talk ends, and the title loads between
		// 2.9 and 3.3 s after the talk ends.
		Run("wait 1.2");
		Assert.Equal(1f, Find<UIPanel>("endingText").alpha);
		Assert.DoesNotContain("[scene]", Run("wait 1.5"));
		Assert.Contains("[scene] Title", Run("wait 0.4"));
	}

	// ---- Engine and add-on rules the scenes rest on ----

	[Fact]
	public void ReloadOfGameMainGivesAFreshGameCore()
	{
		var old = Night(2);
		// Reloading GameMain directly destroys the old core, so it compares equal to null while
		// the reference still exists. The player and the spirits then bind to the new core, which
		// reports night 1 even though Night started night 2.
		Application.LoadLevel("GameMain");
		Host.Frame();
		var fresh = GameCore.Instance;
		Assert.True(old == null);
		Assert.False(ReferenceEquals(old, fresh));
		Assert.True(fresh != null);
		Run("wait 0.1");
		Assert.Same(fresh, PlayerCore.Instance.core);
		Assert.Same(fresh, Find<EnemyCore>("NINGYO").core);
		Assert.Equal(1, fresh.nowDay);
	}

	[Fact]
	public void NightClearedShowsInTheLoadMenuOfANewRun()
	{
		Host.LoadScene("Title");
		var core = Night(1, hold: true);
		core.totalTime = 21600f - 60f;
		Run("wait 3");
		// Resetting the host, the game's statics and the scene registry before loading the title
		// again acts as a new launch in which only the saved prefs carry over. So the cleared
		// night 1 unlocks night 2, and the launch count reaches 2 from the two title loads.
		Host.Reset();
		SystemManager.Reset();
		Scenes.Register();
		Host.LoadScene("Title");
		var title = Find<TitleScene>("TitleScene");
		Assert.True(title.loadGameButton.button.isEnabled);
		Assert.Equal(new[] { "第1夜", "第2夜" }, title.gridArea.GetComponentsInChildren<UILabel>().Select(l => l.text));
		Assert.Equal(2, PlayerPrefs.GetInt("wakeUpCount"));
	}

	[Fact]
	public void NightTwoClockReads1時After40SecondsAndClearsAfter240()
	{
		var core = Night(2, hold: true);
		// Frames are counted from the frame in which play started, at 60 per second. 3600 game
		// seconds at 90 times speed is 40 s, and 21600 is 240 s. Hours 2 to 6 give five chimes.
		int frames = 1; // the frame that started play
		Until(() => core.timeLabel.text == "1時", 45f, () => frames++);
		Assert.InRange(frames / 60f, 40f, 41f);
		int from = output.GetStringBuilder().Length;
		Until(() => core.setting.isGameClear, 250f, () => frames++);
		Assert.InRange(frames / 60f, 240f, 241f);
		Assert.Equal(5, Count(output.ToString().Substring(from), "[sound] hato"));
	}

	[Fact]
	public void OldSceneCallbacksStopAfterReload()
	{
		var old = Night(3, hold: true);
		Application.LoadLevel("GameMain");
		Host.Frame();
		float time = old.totalTime;
		// Changes made to the old scene's objects after the reload must drive nothing: no okyo or
		// recovery chime sounds, the clock and gauge stay still, and the stay counter is
		// unchanged.
		old.isPlayOkyo = true;
		old.player.gazeNow = 0f;
		old.player.doorLeft.isOpen = false;
		old.enemyList[0].isStart = true;
		int stay = old.enemyList[0].stayTime;
		var o = Run("wait 3.5");
		Assert.DoesNotContain("okyou", o);
		Assert.DoesNotContain("tin", o);
		Assert.Equal(time, old.totalTime);
		Assert.Equal(0f, old.player.gazeNow);
		Assert.Equal(stay, old.enemyList[0].stayTime);
	}

	[Fact]
	public void LookLeftTurnsTheCameraInHalfASecondAndCostsFive()
	{
		var core = Night(2, hold: true);
		var cam = Find<RoomCamera>("RoomCamera").transform;
		// At 0.45 s the turn is not finished (yaw still above 315) and no cost has been taken. At
		// 0.5 s the yaw lands on 315 and the gauge drops by 5, while control is kept.
		Run("swipe 20", "wait 0.45");
		Assert.InRange(cam.eulerAngles.y, 315.1f, 320f);
		Assert.Equal(100f, core.player.gazeNow);
		Run("wait 0.05");
		Assert.Equal(315f, cam.eulerAngles.y);
		Assert.InRange(core.player.gazeNow, 95f, 95.2f);
		Assert.True(core.setting.isControl);
	}
}
