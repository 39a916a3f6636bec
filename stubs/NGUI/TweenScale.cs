// Stand-in for NGUI's tweening: TweenScale (Begin, onFinished) and EventDelegate (Callback, Set, Remove)
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		list.Clear();
		list.Add(new EventDelegate(callback));
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		return list != null && list.RemoveAll(d => d.mCallback == callback) > 0;
	}

	internal static void Execute(List<EventDelegate> list)
	{
		foreach (var d in list.ToArray())
			if (d.mCallback != null) Host.Catch(() => d.mCallback());
	}
}

public class TweenScale : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float elapsed;
	bool hooked;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		var tween = go.GetComponent<TweenScale>();
		if (tween == null) tween = go.AddComponent<TweenScale>();
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.duration = duration;
		tween.elapsed = 0f;
		tween.enabled = true;
		if (!tween.hooked)
		{
			tween.hooked = true;
			Host.TweenUpdate += tween.Tick;
			tween.Destroyed += () => Host.TweenUpdate -= tween.Tick;
		}
		return tween;
	}

	/// <summary>
	/// The scale moves linearly from the value read at Begin, with none of the easing curve, delay
	/// or loop style that NGUI's tweeners offer.
	/// </summary>
	void Tick()
	{
		if (this == null || !enabled || !gameObject.activeInHierarchy) return;
		elapsed += Time.deltaTime;
		float f = elapsed + 1e-5f >= duration ? 1f : elapsed / duration;
		transform.localScale = f >= 1f ? to : from + (to - from) * f;
		if (f < 1f) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}
}
