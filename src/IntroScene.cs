/*
 * Scrolls the intro text up to y 1200 over tweenTime seconds and then loads GameMain. A click on
 * the button loads it at once.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using UniRx;

public class IntroScene : MonoBehaviour {

	public NguiButtonRx button;
	public UILabel text;
	public float tweenTime = 30f;

	public bool onClick;


	// Use this for initialization
	void Start () {
		LeanTween.moveLocalY(text.gameObject, 1200f, tweenTime).setOnComplete(NextScene);

		button.OnButtonClickObservable
			.Where( x => x.state == NguiButtonRx.ButtonState.Click )
				.Where( x => !onClick )
					.Subscribe(x => {
						// Keeps repeated clicks from loading the scene again.
						onClick = true;
						NextScene();

		});
	}

	private void NextScene() {
		Application.LoadLevel("GameMain");
	}



}
