/*
 * Plays the ending: Update copies the camera animator's layer-0 state into si each frame, and
 * Start watches it. The first time the loop state is reached, Start opens the door, moves the
 * monkey, plays sounds and fades in the effect panel, then ShowGameClear and MoveTitle lead back
 * to the title.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using UniRx;

public class EndingScene : MonoBehaviour {

	public Animator camAnim;
	public Animator doorAnim;
	public Animator monkeyAnim;

	public UIPanel effect;

	public UIPanel endingText;

	private AnimatorStateInfo si;

	public AutoTalk at;



	// Use this for initialization
	void Start () {

		at.TalkStartEnding();

		endingText.alpha = 0f;

		// First makes the sequence run only once; AddTo ends the watch with this object.
		this.ObserveEveryValueChanged(_ => si.nameHash)
			.Where(x => x == Animator.StringToHash ("Base Layer.EndingAnimLoop"))
				.First()
					.Subscribe(x => {
					doorAnim.SetTrigger("triggerOpen");
					monkeyAnim.SetTrigger("triggerMove");
					MasterAudio.PlaySound("fusumaOpen");
					MasterAudio.PlaySound("deadVoice");
					LeanTween.value(gameObject, FadeEffect, 0f, 1f, 0.5f).setDelay(0.6f).setOnComplete(ShowGameClear);

		}).AddTo(gameObject);

	}

	public void ShowGameClear() {

		LeanTween.value(gameObject, endingTextEffect, 0f, 1f, 1f);
		// The fade-out starts after 2s while the fade-in takes 1s, so the text stays fully shown
		// for about 1s before MoveTitle.
		LeanTween.value(gameObject, endingTextEffect, 1f, 0f, 1f).setDelay(2f).setOnComplete(MoveTitle);

	}

	public void MoveTitle() {
		Application.LoadLevel("Title");
	}

	public void FadeEffect(float value) {
		effect.alpha = value;
	}


	public void endingTextEffect(float value) {
		endingText.alpha = value;
	}

	void Update() {
		if(camAnim != null) {
			si = camAnim.GetCurrentAnimatorStateInfo (0);
		}
	}


}
