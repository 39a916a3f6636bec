/*
 * Tests utility scripts that no game scene uses. Each test builds a one-off scene whose callback
 * creates objects and sets the fields the scripts read, the way the inspector would. It then
 * advances the host by single frames, by simulated seconds or by text commands, and checks
 * component state or the lines the scripts print. Every helper shares the base class's output
 * writer. Run returns only what its own commands printed, so Lines counts within that slice alone.
 */
using System;
using System.IO;
using System.Linq;
using NendUnityPlugin.AD;
using OBDEZA;
using UnityEngine;
using Xunit;

/// <summary>
/// The author's scripts that no scene of the game uses: each test builds the small scene that would host
/// them (the host's part: objects, components, fields wired as the inspector would), then runs frames.
/// </summary>
public class UtilityTests : HostTest
{
	/// <summary>
	/// Registers the callback under the fixed name "X" and loads it at once. Every test reuses that
	/// name, and the base constructor calls Host.Reset before each test.
	/// </summary>
	static void Scene(Action build)
	{
		Host.RegisterScene("X", build);
		Host.LoadScene("X");
	}

	/// <summary>
	/// Each call makes a new named GameObject. That name is what text commands such as "press bbb"
	/// or "send player" refer to.
	/// </summary>
	static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

	/// <summary>
	/// Counts whole lines equal to the text after trimming a trailing carriage return, so Windows
	/// line endings still match. A line that only contains the text is not counted, which keeps
	/// "タップ！" and "ダブルタップ！" apart.
	/// </summary>
	static int Lines(string text, string line) => text.Split('\n').Count(l => l.TrimEnd('\r') == line);

	static void Until(Func<bool> done)
	{
		// Advances at most 600 frames and stops as soon as the condition holds. It never fails on
		// a timeout, so the assertion after it reports a condition that never came true.
		for(int i = 0; i < 600 && !done(); i++) Host.Frame();
	}

	[Fact]
	public void AlertWindowOpensOnTapAndDoubleTapClosesAndTakesButtons()
	{
		// These are assigned inside the scene callback so the test can reach the components once
		// the scene is built.
		SystemParam sys = null;
		AlertWindow alert = null;
		Scene(() =>
		{
			sys = Add<SystemParam>("SystemParam");
			sys.enableButton = true;
			Add<UIButton>("bbb");
			alert = Add<AlertWindow>("alert");
			alert.alertID = 1;
		});
		// One frame lets start-up code run, and the alert must still be hidden before any input.
		Host.Frame();
		Assert.False(alert.gameObject.activeSelf);

		// Marks the output position so the tap lines are counted only from here on.
		int start = output.GetStringBuilder().Length;
		// One press held 0.1 s and then released should count as a single tap. Until then waits
		// for the alert to turn active.
		Run("press bbb", "wait 0.1", "release bbb");
		Until(() => alert.gameObject.activeSelf);
		// Opening grows the vertical scale from under 0.1, to between 0.4 and 0.7 after 0.1 s
		// more, to exactly 1 after a further 0.6 s.
		Assert.True(alert.transform.localScale.y < 0.1f);
		Host.Run(0.1f);
		Assert.InRange(alert.transform.localScale.y, 0.4f, 0.7f);
		Host.Run(0.6f);
		Assert.Equal(1f, alert.transform.localScale.y);
		var tap = output.ToString().Substring(start);
		Assert.Equal(1, Lines(tap, "タップ！"));
		Assert.Equal(0, Lines(tap, "ダブルタップ！"));

		// Clearing isShowAlert starts the close. After 0.1 s the alert is still active and partly
		// shrunk, and after 0.15 s more it is inactive with a scale of 0.
		sys.isShowAlert = false;
		Host.Run(0.1f);
		Assert.True(alert.gameObject.activeSelf);
		Assert.InRange(alert.transform.localScale.y, 0.3f, 0.7f);
		Host.Run(0.15f);
		Assert.False(alert.gameObject.activeSelf);
		Assert.Equal(0f, alert.transform.localScale.y);

		// Two press/release pairs with no wait between them must read as one double tap and no
		// single tap, and they reopen the alert.
		var twice = Run("press bbb", "release bbb", "press bbb", "release bbb", "wait 0.6");
		Assert.Equal(1, Lines(twice, "ダブルタップ！"));
		Assert.Equal(0, Lines(twice, "タップ！"));
		Assert.True(alert.gameObject.activeSelf);

		// Each button flag is raised alone before running 0.1 s, and each must print its line
		// exactly once. YES is cleared before NO is set so both are never set together.
		sys.isYesButtonClick = true;
		Assert.Equal(1, Lines(Run("wait 0.1"), "YES"));
		sys.isYesButtonClick = false;
		sys.isNoButtonClick = true;
		Assert.Equal(1, Lines(Run("wait 0.1"), "NO"));

		alert.isOneButtonMode = true;
		Assert.Equal(1, Lines(Run("wait 0.5"), "oneButtonMode"));

		// After the alert is destroyed and a frame passes, the same YES flag must print nothing.
		UnityEngine.Object.Destroy(alert.gameObject);
		Host.Frame();
		sys.isNoButtonClick = false;
		sys.isYesButtonClick = true;
		Assert.Equal(0, Lines(Run("wait 0.1"), "YES"));
	}

	[Fact]
	public void AutoBattleAttacksSpawnsWalksFlinchesAndDies()
	{
		AutoBattleCore core = null;
		Scene(() =>
		{
			core = Add<AutoBattleCore>("AutoBattleCore");
			core.anim = core.gameObject.AddComponent<Animator>();
			// The controller starts in "Idle" and moves to "Attack" on trigger "tAtk". The attack
			// button's click must fire it, as the state check 0.2 s later confirms.
			core.anim.runtimeAnimatorController = new RuntimeAnimatorController { start = "Idle" }.On("Idle", "tAtk", "Attack");
			core.atkButton = Add<UIButton>("atkButton");
			core.player = Add<UnitPlayerCore>("player").gameObject;
			core.player.transform.position = new Vector3(5, 0, 0);
			var enemy = Add<UnitEnemyCore>("enemyUnit");
			enemy.anim = enemy.gameObject.AddComponent<Animator>();
			enemy.moveSpeed = 0.3f;
			// The enemy becomes a prefab that CreateUnit copies, and its moveSpeed of 0.3 sets how
			// long the walk to the player takes.
			core.enemyUnit = Host.Prefab(enemy.gameObject);
		});
		Host.Frame();
		Assert.Equal(1, Lines(Run("click atkButton", "wait 0.2"), "AttackTrue"));
		Assert.True(core.anim.GetCurrentAnimatorStateInfo(0).IsName("Attack"));

		core.CreateUnit();
		Host.Frame();
		// The spawned copy is found by its "Enemy" tag. Single fails if there is none or more than
		// one.
		var unit = GameObject.FindGameObjectsWithTag("Enemy").Single().GetComponent<UnitEnemyCore>();
		Assert.Same(unit, core.nowTarget);
		Assert.Equal(1f, unit.transform.forward.x, 4);
		// Straight after spawning the unit is out of range, so an AttackStart message neither
		// prints "dmg" nor sets isDmg.
		Assert.DoesNotContain("dmg", Run("send player AttackStart"));
		Assert.False(unit.isDmg);

		// After 2 s the unit stands 0.7 to 1 unit from the player at x = 5, and one more second
		// leaves its x unchanged, so it has stopped.
		Host.Run(2);
		var x = unit.transform.position.x;
		Assert.InRange(Vector3.Distance(unit.transform.position, core.player.transform.position), 0.7f, 1f);
		Host.Run(1);
		Assert.Equal(x, unit.transform.position.x);

		// In range, AttackStart prints "dmg" and sets isDmg. The flinch still holds at 0.45 s and
		// has ended by 0.55 s, with isAtk false by then.
		Assert.Contains("dmg", Run("send player AttackStart"));
		Assert.True(unit.isDmg);
		Host.Run(0.45f);
		Assert.True(unit.isDmg);
		Host.Run(0.1f);
		Assert.False(unit.isDmg);
		Assert.False(core.isAtk);
		// A further attack sets isDmg again, so the flag can be raised anew after it clears.
		Run("send player AttackStart", "wait 0.4");
		Assert.True(unit.isDmg);

		// With life at 0 the unit is dead within a second and the effect line prints once.
		unit.life = 0;
		Assert.Equal(1, Lines(Run("wait 1"), "エフェクト表示"));
		Assert.True(unit.isDead);
	}

	[Fact]
	public void IdleSystemRepopsAndLevelsUpFromAnEnemysDeathUntilTheEventEnds()
	{
		HoutiGameSystem game = null;
		ObjectManager om = null;
		UnitEnemy enemy = null;
		Scene(() =>
		{
			game = Add<HoutiGameSystem>("HoutiGameSystem");
			game.systemDefine = game.gameObject.AddComponent<SystemDefine>();
			// maxEnemy 2 and createMarginTime 1 govern spawning, and levelList {0, 10, 30} gives
			// the experience thresholds.
			game.systemDefine.maxEnemy = 2;
			game.systemParam = game.gameObject.AddComponent<SystemParam>();
			game.systemParam.createMarginTime = 1;
			game.gameObject.AddComponent<TimerManager>();
			game.gameObject.AddComponent<LevelManager>().levelList = new[] { 0, 10, 30 };
			om = game.gameObject.AddComponent<ObjectManager>();
			om.playerUnit = Add<UnitPlayer>("player");
			om.playerUnit.param = om.playerUnit.gameObject.AddComponent<PlayerParam>();
			enemy = Add<UnitEnemy>("enemy");
			var param = enemy.gameObject.AddComponent<UnitParam>();
			param.life = 5;
			param.experience = 10;
			om.enemyUnitList.Add(enemy);
		});
		// With one listed enemy, 3.5 s produces three CreateUnit lines, and the next-level target
		// is the threshold 10.
		Assert.Equal(3, Lines(Run("wait 3.5"), "CreateUnit"));
		Assert.Equal(10, game.nextLevelExp);

		// With two listed enemies, 3 s produce no CreateUnit. The extra entry is removed
		// afterwards so the count returns to one.
		om.enemyUnitList.Add(Add<UnitEnemy>("enemy2"));
		Run("wait 1.1");
		Assert.Equal(0, Lines(Run("wait 3"), "CreateUnit"));
		om.enemyUnitList.RemoveAt(1);

		// The enemy's 10 experience reaches the player between 0.5 and 0.7 s. Reaching 10 starts
		// the level-up event and moves the target to 30.
		enemy.param.life = 0;
		Host.Run(0.5f);
		Assert.Equal(0, om.playerUnit.param.experience);
		Host.Run(0.2f);
		Assert.Equal(10, om.playerUnit.param.experience);
		Assert.True(game.isEvent);
		Assert.Equal(30, game.nextLevelExp);

		// While the event runs, spawning stops and the event does not end by itself.
		Run("wait 1.1");
		var during = Run("wait 3");
		Assert.DoesNotContain("CreateUnit", during);
		Assert.DoesNotContain("イベント終了", during);

		// Ending the event prints its end line once, spawning resumes within 1.2 s, and the
		// experience stays at 10.
		game.LevelUpEventEnd();
		var after = Run("wait 1.2");
		Assert.Equal(1, Lines(after, "イベント終了"));
		Assert.Contains("CreateUnit", after);
		Assert.Equal(10, om.playerUnit.param.experience);
	}

	[Fact]
	public void DateMathBezierAndLevelCallsGiveTheResultsTheirCommentsState()
	{
		DateTimeManager dt = null;
		LevelManager lm = null;
		Scene(() =>
		{
			dt = Add<DateTimeManager>("DateTimeManager");
			lm = dt.gameObject.AddComponent<LevelManager>();
			lm.levelList = new[] { 0, 10, 30 };
		});
		Host.Frame();

		// 17 February 2024 is a Saturday in a leap year, which the weekday, 29-day month and
		// month-end checks below depend on.
		var sat = new DateTime(2024, 2, 17, 13, 45, 0);
		Assert.Equal(DateTimeManager.TimeComparisonList.Past, dt.DateComparison(2000, 1, 1));
		Assert.Equal(DateTimeManager.TimeComparisonList.Future, dt.DateComparison(3000, 1, 1, 12));
		// An impossible month must throw ArgumentOutOfRangeException rather than return a
		// comparison.
		Assert.Throws<ArgumentOutOfRangeException>(() => dt.DateComparison(2024, 13, 1));
		// Asking for today's weekday at 00:00 gives the date a week ahead, not today.
		Assert.Equal(DateTime.Today.AddDays(7), dt.getNextWeekDate(DateTime.Today.DayOfWeek, 0, 0));
		// Adding −30 minutes and +15 seconds to 13:45:00 gives 13:15:15.
		Assert.Equal(new DateTime(2024, 2, 17, 13, 15, 15), dt.AddHourMinSec(sat, 0, -30, 15));
		Assert.True(dt.CheckDate(6, sat));
		Assert.False(dt.CheckDate(0, sat));
		Assert.Equal(new DateTime(2024, 2, 18, 13, 45, 0), dt.GetNextDay(sat));
		Assert.Equal(29, dt.DaysInMonth(sat));
		Assert.Equal(new DateTime(2024, 2, 1, 13, 45, 0), dt.BeginOfMonth(sat));
		Assert.Equal(new DateTime(2024, 2, 29), dt.EndOfMonth(sat));
		Assert.Equal("土曜日", dt.ConvertDate(sat, "曜日"));
		// Sunday maps to 6, and an undefined weekday value of 7 gives −1.
		Assert.Equal(6, dt.GetDayOfWeekID(DayOfWeek.Sunday));
		Assert.Equal(-1, dt.GetDayOfWeekID((DayOfWeek)7));

		Assert.Equal(50f, new MathUtil { minValue = -50 }.GetPercentage(25));
		Assert.Equal(0f, new MathUtil { minValue = 10, maxValue = 110 }.GetPercentage(10));
		Assert.Equal(150f, new MathUtil { minValue = 100, maxValue = 200 }.GetPercentageValue(50));
		Assert.Equal(35f, new MathUtil().GetConvertValue(150, 5, 25), 4);
		// A minimum above the maximum throws ArgumentException, and so does GetConvertValue(1, 2,
		// 1).
		Assert.Throws<ArgumentException>(() => new MathUtil { minValue = 2, maxValue = 1 }.GetOneSize());
		Assert.Throws<ArgumentException>(() => new MathUtil().GetConvertValue(1, 2, 1));

		// arc lengths {0,1,3,6,10}: map(0.5) is about 0.667 (the comment's example)
		var bezier = new LTBezier(Vector3.zero, new Vector3(2 / 3f, 0, 0), new Vector3(4, 0, 0), new Vector3(10, 0, 0), 0.25f);
		// The total length is the last sampled arc length, 10.
		Assert.Equal(10f, bezier.length, 4);
		// Here point(0.5) evaluates the curve at t = 2/3: 3·(1/9)·(2/3)·(2/3) + 3·(1/3)·(4/9)·4 +
		// (8/27)·10 = 4/27 + 48/27 + 80/27 = 44/9.
		Assert.Equal(44 / 9f, bezier.point(0.5f).x, 3);

		// 15 lies between the thresholds 10 and 30, so the level is 1. Experience of 40 is past
		// the last threshold, so the next target is int.MaxValue.
		Assert.Equal(1, lm.GetNowLevel(15));
		Assert.Equal(int.MaxValue, lm.GetNextLevelExp(40));
	}

	[Fact]
	public void CountDownEndsOnceAndStopWatchCountsUpInTheirLabels()
	{
		CountDownTimer down = null;
		StopWatch up = null;
		int completed = 0;
		Scene(() =>
		{
			down = Add<CountDownTimer>("CountDownTimer");
			down.text = down.gameObject.AddComponent<UILabel>();
			down.startTime = 2;
			down.paused = false;
			down.completeEvent = () => completed++;
			up = Add<StopWatch>("StopWatch");
			up.text = up.gameObject.AddComponent<UILabel>();
			up.startTime = 3659;
			up.paused = false;
		});
		// After 0.5 s the countdown from 2 s reads 1 s and 50, and the stopwatch from 3659 s (1 h
		// 0 min 59 s) reads 01:00:59:50.
		Host.Run(0.5f);
		Assert.Equal("00:00:01:50", down.text.text);
		Assert.Equal("01:00:59:50", up.text.text);

		// The bonus leaves 1.5 + 1 = 2.5 s. Nothing fires at 2.4 s, and completion fires once by
		// 2.6 s with the label at zero.
		down.addBouns(1);
		Host.Run(2.4f);
		Assert.Equal(0, completed);
		Host.Run(0.2f);
		Assert.Equal(1, completed);
		Assert.Equal("00:00:00:00", down.text.text);

		// A bonus after completion neither restarts the count nor fires again. The stopwatch
		// meanwhile reaches 3659 + 4.1 s, so it reads 01:01:03.
		down.addBouns(1);
		Host.Run(1);
		Assert.Equal(1, completed);
		Assert.Equal("00:00:00:00", down.text.text);
		Assert.StartsWith("01:01:03:", up.text.text);
	}

	[Fact]
	public void TimerManagerDailyLoginCheckFollowsTheRecordedPlay()
	{
		TimerManager tm = null;
		Scene(() => tm = Add<TimerManager>("TimerManager"));
		Host.Frame();
		// With no recorded play the first check is true, and after the "pause" command a same-day
		// check is false.
		Assert.True(tm.dailyLoginCheck());
		Run("pause");
		Assert.False(tm.dailyLoginCheck());

		// A last play stored as ticks one day back makes the check true again, and after
		// Application.Quit it is false.
		PlayerPrefs.SetString("lastPlayTimer", DateTime.Now.AddDays(-1).Ticks.ToString());
		Assert.True(tm.dailyLoginCheck());
		Application.Quit();
		Assert.False(tm.dailyLoginCheck());
	}

	[Fact]
	public void WebImageDisplayLoadsALocalImageIntoItsTexture()
	{
		WebImageDisplay web = null;
		int completed = 0;
		Scene(() =>
		{
			web = Add<WebImageDisplay>("WebImageDisplay");
			web.gameObject.AddComponent<UITexture>();
			web.complete = w => completed++;
		});
		Host.Frame();
		var dir = Directory.CreateTempSubdirectory().FullName;
		try
		{
			web.imageUrl = Path.Combine(dir, "dot.png");
			// The image bytes are written to a temporary file and read back by Load. One frame
			// later complete has fired once, the texture is 1 pixel wide and the sprite is 480
			// wide.
			File.WriteAllBytes(web.imageUrl, Convert.FromBase64String(
				"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
			web.Load();
			Host.Frame();
			Assert.Equal(1, completed);
			Assert.Equal(1, web.sprite.material.mainTexture.width);
			Assert.Equal(480, web.sprite.width);

			// A missing file leaves the counter at 1, so complete is not raised when loading
			// fails.
			web.imageUrl = Path.Combine(dir, "none.png");
			web.Load();
			Host.Run(0.1f);
			Assert.Equal(1, completed);
		}
		finally
		{
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void UIViewportFitsItsCameraBetweenTwoCorners()
	{
		UIViewport viewport = null;
		Scene(() =>
		{
			var main = Add<Camera>("Main Camera");
			main.gameObject.tag = "MainCamera";
			main.orthographicSize = 5.68f; // 100 pixels a unit on the 640×1136 screen
			viewport = Add<UIViewport>("viewport");
			viewport.fullSize = 2;
			// the comment's tl (100,500) and br (300,200) on 400×800, scaled to 640×1136: (160,710) and (480,284)
			viewport.topLeft = new GameObject("topLeft").transform;
			viewport.topLeft.position = new Vector3(-1.6f, 1.42f);
			viewport.bottomRight = new GameObject("bottomRight").transform;
			viewport.bottomRight.position = new Vector3(1.6f, -2.84f);
		});
		Host.Frame();
		var cam = viewport.GetComponent<Camera>();
		// Expected rect from the scaled corners: x 160/640 = 0.25, y 284/1136 = 0.25, width
		// 320/640 = 0.5, height 426/1136 = 0.375. The size is then fullSize 2 × 0.375 = 0.75.
		Assert.Equal(0.25f, cam.rect.x, 4);
		Assert.Equal(0.25f, cam.rect.y, 4);
		Assert.Equal(0.5f, cam.rect.width, 4);
		Assert.Equal(0.375f, cam.rect.height, 4);
		Assert.Equal(0.75f, cam.orthographicSize, 4);
	}

	/// <summary>
	/// The private StartDialog can only be reached by a message sent by name. It keeps the sender
	/// so the test can check what CC_GUI passed.
	/// </summary>
	class Dialog : MonoBehaviour
	{
		public object from;

		void StartDialog(object cc) => from = cc;
	}

	[Fact]
	public void CutsceneActionsStartTheDialogLoadTheLevelAndSetTheSpeed()
	{
		CC_GUI gui = null, none = null;
		CC_LoadLevel load = null;
		CC_PlaySpeed speed = null;
		Dialog dialog = null;
		Camera[] cams = null;
		// "Next" is registered first so the load action has a scene to switch to.
		Host.RegisterScene("Next", () => { });
		Scene(() =>
		{
			gui = Add<CC_GUI>("gui");
			gui.m_DialogGO = (dialog = Add<Dialog>("dialog")).gameObject;
			none = Add<CC_GUI>("none");
			load = Add<CC_LoadLevel>("load");
			load.m_ToLoadLevel = "Next";
			cams = new[] { Add<Camera>("cam1"), Add<Camera>("cam2") };
			speed = Add<CC_PlaySpeed>("speed");
			speed.m_PlaybackSpeed = 0.5f;
		});
		Host.Frame();
		gui.OnAnimEvent();
		Assert.Same(gui, dialog.from);
		none.OnAnimEvent();
		// A CC_GUI with no dialog object prints an error naming itself instead.
		Assert.Contains("CC_GUI.OnAnimEvent: no dialog GO specified: none", output.ToString());

		speed.OnAnimEvent();
		Assert.Equal(0.5f, Time.timeScale);
		load.OnAnimEvent();
		// Every camera is disabled at once, before the scene change appears 0.02 s later.
		Assert.All(cams, c => Assert.False(c.enabled));
		Assert.Contains("[scene] Next", Run("wait 0.02"));
		// Half of Host.Step shows the 0.5 time scale carries into the loaded scene.
		Assert.Equal(Host.Step * 0.5f, Time.deltaTime);
	}

	[Fact]
	public void SenpukiSpinsItsModel()
	{
		Senpuki fan = null;
		Scene(() =>
		{
			fan = Add<Senpuki>("Senpuki");
			fan.rotModel = new GameObject("rotModel");
			fan.rotModel.transform.parent = fan.transform;
			fan.rot = new Vector3(0, 0, 10);
		});
		// Three frames at 10 degrees each give 30 about z, so the turn is applied per frame, not
		// per second.
		Host.Run(3 * Host.Step);
		Assert.Equal(30f, fan.rotModel.transform.localEulerAngles.z, 3);
	}

	[Fact]
	public void AdScriptsPrintTheirSdkCalls()
	{
		Scene(() =>
		{
			var ad = Add<ADManager>("ADManager");
			ad.nendIcon = ad.gameObject.AddComponent<NendAdIcon>();
			ad.nendBanner = ad.gameObject.AddComponent<NendAdBanner>();
			var nend = Add<NendInterstitial>("NendInterstitial");
			nend.apiKey_android = "KEY";
			nend.spotID_android = "SPOT";
			Add<AppC>("AppC").appKey = "MEDIA";
			Add<GameFeat>("GameFeat");
		});
		Host.Frame();
		ADManager.Instance.nendIcon.Show();
		ADManager.Instance.nendBanner.Hide();
		AppC.Instance.apc.Ad.OpenAdView();
		GameFeat.Instance.ShowWall();
		// The pause and resume pair must yield exactly one activateGF call with a first flag of
		// true and one with false.
		Run("pause", "resume");
		var text = output.ToString();
		const string activity = "com.unity3d.player.UnityPlayer.currentActivity", gf = "jp.basicinc.gamefeat.android.";
		Assert.Contains("[ad] nend interstitial load KEY SPOT", text);
		Assert.Contains("[ad] nend icon show", text);
		Assert.Contains("[ad] nend banner hide", text);
		Assert.Contains("[ad] appC ad view", text);
		Assert.Contains("[android] " + gf + "sdk.controller.GameFeatAppController.show(" + activity + ")", text);
		Assert.Equal(1, Lines(text, "[android] " + gf + "unity.GameFeatUnityPlugin.activateGF(" + activity + ", true, true, true)"));
		Assert.Equal(1, Lines(text, "[android] " + gf + "unity.GameFeatUnityPlugin.activateGF(" + activity + ", false, true, true)"));
	}
}
