/*
 * Counts timer down from startTime on each unpaused frame, shows it on a label as hours, minutes,
 * seconds and hundredths, and calls completeEvent when it reaches zero.
 */
using UnityEngine;

public class CountDownTimer : MonoBehaviour {

    public float startTime = 0;
	public float timer = 0;
	public bool paused = true;
	public bool isComplete;

	public UILabel text;

	public delegate void TimerComplete();
	public TimerComplete completeEvent;

	// Use this for initialization
	void Start () {
		reset();
	}

	public void reset()
	{
		isComplete = false;
		timer = startTime;
	}

	public void addBouns(float value)
	{
		// Bonus time is ignored once the countdown has finished.
		if (!isComplete)
		{
			timer += value;
		}
	}

	// Update is called once per frame
	void Update () {

		if (paused)
			return;

		timer -= Time.deltaTime;
		if (timer <= 0)
		{
			timer = 0;
			paused = true;
			isComplete = true;
			
			completeEvent(); //callback
		}

		float msec = (timer % 1) * 100;

		// Hundredths of 99.5 or more would round to 100 under the 00 format, so they are held at
		// 99.
		if (msec >= 99f)
		{
			msec = 99;
		}

		text.text = string.Format("{0:00}:{1:00}:{2:00}:{3:00}", 
			Mathf.Floor(timer / 3600),// h
			Mathf.Floor(timer / 60 % 60),//m
			Mathf.Floor(timer % 60),//s
			msec//ms
			);
	}
}
