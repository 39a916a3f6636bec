// Stand-in for NGUI's buttons: UIButtonColor (State, state) and UIButton (isEnabled, state following the OnPress message)
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Pressed,
		Disabled,
	}

	public State state = State.Normal;
}

public class UIButton : UIButtonColor
{
	bool mEnabled = true;

	public bool isEnabled
	{
		get { return enabled && mEnabled; }
		set
		{
			mEnabled = value;
			state = value ? State.Normal : State.Disabled;
		}
	}

	void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		state = isPressed ? State.Pressed : State.Normal;
	}
}
