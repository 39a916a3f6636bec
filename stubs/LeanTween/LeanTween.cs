// Stand-in for the LeanTween add-on: LeanTween (value, rotateY, moveLocalY, moveLocalZ), LTDescr, LeanTweenType
using System;
using UnityEngine;

public enum LeanTweenType
{
	linear,
}

public class LTDescr
{
	readonly GameObject go;
	readonly Func<float> start;
	readonly Action<float> apply;
	readonly float to;
	readonly float time;
	float from;
	float delay;
	float passed;
	bool started;
	bool done;
	Action onComplete;

	internal LTDescr(GameObject go, Func<float> start, Action<float> apply, float to, float time)
	{
		this.go = go;
		this.start = start;
		this.apply = apply;
		this.to = to;
		this.time = time;
		Host.TweenUpdate += Tick;
	}

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	/// <summary>
	/// The ease argument is ignored, so every tween here runs linearly, whereas LeanTween shapes
	/// the motion with the chosen easing curve.
	/// </summary>
	public LTDescr setEase(LeanTweenType ease)
	{
		return this;
	}

	public void cancel()
	{
		Stop();
	}

	void Stop()
	{
		done = true;
		Host.TweenUpdate -= Tick;
	}

	void Tick()
	{
		if (done) return;
		if (go == null)
		{
			Stop();
			return;
		}
		passed += Time.deltaTime;
		if (passed + 1e-5f < delay) return;
		if (!started)
		{
			started = true;
			from = start();
		}
		float t = Mathf.Max(0f, passed - delay);
		if (t + 1e-5f < time)
		{
			apply(from + (to - from) * (t / time));
			return;
		}
		Stop();
		Host.Catch(() => apply(to));
		if (onComplete != null) Host.Catch(onComplete);
	}
}

public static class LeanTween
{
	public static LTDescr value(GameObject gameObject, Action<float> callback, float from, float to, float time)
	{
		return new LTDescr(gameObject, () => from, callback, to, time);
	}

	public static LTDescr rotateY(GameObject gameObject, float to, float time)
	{
		var tr = gameObject.transform;
		return new LTDescr(gameObject, () => Nearest(tr.eulerAngles.y, to), y => {
			var e = tr.eulerAngles;
			tr.eulerAngles = new Vector3(e.x, y, e.z);
		}, to, time);
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		return moveLocal(gameObject, 1, to, time);
	}

	public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
	{
		return moveLocal(gameObject, 2, to, time);
	}

	static LTDescr moveLocal(GameObject gameObject, int axis, float to, float time)
	{
		var tr = gameObject.transform;
		return new LTDescr(gameObject, () => axis == 1 ? tr.localPosition.y : tr.localPosition.z, v => {
			var p = tr.localPosition;
			tr.localPosition = axis == 1 ? new Vector3(p.x, v, p.z) : new Vector3(p.x, p.y, v);
		}, to, time);
	}

	static float Nearest(float angle, float to)
	{
		while (angle - to > 180f) angle -= 360f;
		while (to - angle > 180f) angle += 360f;
		return angle;
	}
}
