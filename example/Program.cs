/*
 * Reads commands from standard input, one line at a time, until input ends or Host.quit is set.
 * Before the loop it seeds Unity's random generator from the first argument, registers the scenes
 * and loads Title. Execute splits each line on spaces. The commands wait, pause, resume, show,
 * swipe and key act at once. The commands press, release, click, tap and send first look up an
 * active object by name through Find. Commands that imitate input step the host by one frame or
 * more, so their effects have landed before the next line is read.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's command loop: typed commands become touches, swipes, keys and waits.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		// A non-numeric first argument makes int.Parse throw before any scene loads. With no
		// argument, the generator keeps its default state.
		if(args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
		Scenes.Register();
		Host.LoadScene("Title");
		string line;
		while(!Host.quit && (line = Console.ReadLine()) != null)
		{
			Execute(line);
		}
		return 0;
	}

	public static void Execute(string line)
	{
		Host.Print("> " + line);
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0) return;
		// arg stays null for a one-word command. For wait and swipe, float.Parse then throws. For
		// key, TryParse fails and the line falls through to "unknown command".
		string arg = words.Length > 1 ? words[1] : null;
		switch(words[0])
		{
			case "wait": Host.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return;
			case "pause": Host.Pause(true); return;
			case "resume": Host.Pause(false); return;
			case "show": Show(); return;
			// The swipe move and its end come a frame apart, so handlers see On_SwipeEnd in a
			// later frame than On_Swipe.
			case "swipe":
				EasyTouch.Swipe(float.Parse(arg, CultureInfo.InvariantCulture));
				Host.Frame();
				EasyTouch.SwipeEnd();
				Host.Frame();
				return;
			case "key":
				KeyCode key;
				// A key name that is not a KeyCode member breaks out of the switch. Since words[0]
				// is "key", it then ends at "unknown command".
				if(!Enum.TryParse(arg, out key)) break;
				Host.SetKey(key);
				Host.Frame();
				return;
		}
		var go = arg == null ? null : Find(arg);
		// send needs a third word, the message name. "send x" alone is reported as an unknown
		// command.
		if(words[0] == "press" || words[0] == "release" || words[0] == "click" || words[0] == "tap" || (words[0] == "send" && words.Length > 2))
		{
			if(go == null)
			{
				Host.Print("no active object " + arg);
				return;
			}
			var button = go.GetComponent<UIButton>();
			// Only objects that carry a UIButton are checked. A disabled one blocks press, release
			// and click, but send and tap still go through.
			if(button != null && !button.isEnabled && words[0] != "send" && words[0] != "tap")
			{
				Host.Print("button " + arg + " is disabled");
				return;
			}
			switch(words[0])
			{
				case "press": go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver); break;
				case "release": Release(go); break;
				// The press and the release are a frame apart, so anything that reacts to
				// OnPress(true) runs before OnPress(false) and OnClick arrive.
				case "click":
					go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
					Host.Frame();
					Release(go);
					break;
				// GetComponent gives null here when the object has no Collider.
				case "tap": Host.SetMouseDown(go.GetComponent<Collider>()); break;
				case "send": go.SendMessage(words[2]); break;
			}
			Host.Frame();
			return;
		}
		Host.Print("unknown command: " + line);
	}

	/// <summary>
	/// Sends OnPress(false) and then OnClick. On an NguiButtonRx, this sets state to Release and
	/// then to Click, and each step notifies subscribers.
	/// </summary>
	static void Release(GameObject go)
	{
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// A trailing "#n" picks the n-th active match in Host.Objects order, counting from 1. For
	/// example, "door#2" skips one "door" and returns the second. The suffix is only split off when
	/// '#' is not the first character and the rest parses as an int. A failed TryParse sets n to 0,
	/// and Skip(-1) then skips nothing, so the first match of the whole name is returned.
	/// </summary>
	public static GameObject Find(string name)
	{
		int n = 1;
		int hash = name.LastIndexOf('#');
		if(hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash);
		return Host.Objects().Where(x => x.activeInHierarchy && x.name == name).Skip(n - 1).FirstOrDefault();
	}

	static string F(float value)
	{
		// Gives at most two decimals with a dot in every culture: 0.5 gives "0.5", 1 gives "1",
		// and 0.333 gives "0.33".
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Prints one line for each label, panel, button and sprite on an active object. If a GameCore
	/// exists, it then prints the viewed room, the player's look and gaze, the door states, and the
	/// enemies standing in that room.
	/// </summary>
	static void Show()
	{
		foreach(var go in Host.Objects().Where(x => x.activeInHierarchy))
		{
			var label = go.GetComponent<UILabel>();
			if(label != null) Host.Print("label " + go.name + ": " + label.text);
			var panel = go.GetComponent<UIPanel>();
			if(panel != null) Host.Print("panel " + go.name + ": " + F(panel.alpha));
			var button = go.GetComponent<UIButton>();
			if(button != null) Host.Print("button " + go.name + (button.isEnabled ? "" : " (disabled)"));
			var sprite = go.GetComponent<UISprite>();
			// " red" is appended only when the sprite's color equals Color.red.
			if(sprite != null) Host.Print("sprite " + go.name + ": fill " + F(sprite.fillAmount) + (sprite.enabled ? "" : " hidden") + (sprite.color == Color.red ? " red" : ""));
		}
		var core = UnityEngine.Object.FindObjectOfType(typeof(GameCore)) as GameCore;
		if(core == null) return;
		var player = core.player;
		Host.Print(string.Format("camera {0} look {1} gaze {2} doors L {3} R {4}", core.checkRoomID, player.look, F(player.gazeNow),
			player.doorLeft.isOpen ? "open" : "closed", player.doorRight.isOpen ? "open" : "closed"));
		// Enemies that are between rooms (isMoveTime) are left out even when their nowRoomID
		// matches the viewed room.
		Host.Print("in view: " + string.Join(" ", core.enemyList.Where(x => x.nowRoomID == core.checkRoomID && !x.isMoveTime).Select(x => x.enemey.ToString())));
	}
}
