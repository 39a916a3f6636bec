// Stand-in for the EasyTouch add-on: EasyTouch (On_Swipe, On_SwipeEnd, host hooks Swipe and SwipeEnd) and Gesture (swipeVector)
using UnityEngine;

public class Gesture
{
	public Vector2 swipeVector;
}

public class EasyTouch : MonoBehaviour
{
	public delegate void SwipeHandler(Gesture gesture);
	public delegate void SwipeEndHandler(Gesture gesture);

	public static event SwipeHandler On_Swipe;
	public static event SwipeEndHandler On_SwipeEnd;

	public static void Swipe(float dx)
	{
		var gesture = new Gesture { swipeVector = new Vector2(dx, 0f) };
		if (On_Swipe != null)
			foreach (SwipeHandler h in On_Swipe.GetInvocationList()) Host.Catch(() => h(gesture));
	}

	public static void SwipeEnd()
	{
		var gesture = new Gesture();
		if (On_SwipeEnd != null)
			foreach (SwipeEndHandler h in On_SwipeEnd.GetInvocationList()) Host.Catch(() => h(gesture));
	}
}
