using UnityEngine;

public class StopWatch : MonoBehaviour {

    public float startTime = 0;
	public float timer = 0;
	public bool paused = true;
	
	public UILabel text;


	// Use this for initialization
	void Start () {
		reset();
	}

	public void reset()
	{
		timer = startTime;
	}

	// Update is called once per frame
	void Update () {

		if (paused)
			return;

		timer += Time.deltaTime;
		// The timer only grows, so this is reached only from a startTime below zero.
		if (timer <= 0)
		{
			timer = 0;
			paused = true;
		}

		// Uses the same hh:mm:ss:hundredths layout and 99 cap as CountDownTimer.
		float msec = (timer % 1) * 100;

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
