/*
 * Runs the title menu. Awake counts launches, sets the share text and builds one load button per
 * saved night. It then wires every menu button through UniRx streams that share two flags. Once
 * isControll is set, all input is blocked while a scene change is pending. isShowLoadMenu marks an
 * open load or help panel. Starting a game waits sceneChangeWaitTime, then ChangeScene fades the
 * effect panel in and loads the next scene.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UniRx;
using System.Linq;
using Nend;
using GREE.Ex;

public class TitleScene : MonoBehaviour {

	private float sceneChangeWaitTime = 1.8f;

	public NguiButtonRx newGameButton;
	public NguiButtonRx loadGameButton;
	public NguiButtonRx closeButton;
	public NguiButtonRx gameFeatButton;

	public bool isShowLoadMenu;

	public NguiButtonRx helpButton;
	public NguiButtonRx helpCloseButton;

	public UIScrollView sv;

	public GameObject gridArea;
	public GameObject loadButton;
	public UIPanel loadMenuPanel;
	public UIPanel helpPanel;

	public bool isControll;
	public UIPanel fadeEffect;

	public SocialManager snsButton;

	private int wakeUpCount;

	private void Awake() {

		// The launch count persists in PlayerPrefs and is clamped so it never stores more than
		// 9999.
		wakeUpCount = PlayerPrefs.GetInt("wakeUpCount", 0);
		wakeUpCount = wakeUpCount + 1;
		if(wakeUpCount>9999) {
			wakeUpCount = 9999;
		}

		PlayerPrefs.SetInt("wakeUpCount", wakeUpCount);

		string shareSentence = string.Empty;
		if(Application.platform == RuntimePlatform.Android) {
			shareSentence = "[ANDROID]山村家の呪い";
		} else {
			shareSentence = "[iOS]山村家の呪い";
		}
		snsButton.shareText = shareSentence;

		helpPanel.gameObject.SetActive(false);

		// The load menu starts collapsed. PanelTween animates its Y scale between 0 and 1 to open
		// or close it.
		loadMenuPanel.gameObject.transform.SetLocalScaleY(0f);

		// Load returns the number of saved nights. With 3, it builds buttons labelled for nights 1
		// to 3, with ids 1 to 3 that later become SystemManager.day.
		int loadCount = SingletonMonoBehaviour<SaveManager>.Instance.Load();
		var gr = gridArea.GetComponent<UIGrid>();

		if(loadCount > 0) {
			for(int i = 0; i < loadCount; i++) {
				var button = Instantiate(loadButton) as GameObject;
				button.transform.parent = gridArea.transform;
				button.transform.localPosition = Vector3.zero;
				button.transform.localScale = Vector3.one;
				button.transform.FindChild("Label").GetComponent<UILabel>().text = (string.Format("第{0}夜", i+1));
				button.GetComponent<NguiButtonRx>().id = (i+1);
				button.GetComponent<NguiButtonRx>().OnButtonClickObservable
					.Where(x => x.state == NguiButtonRx.ButtonState.Click)
						.Where(x => !isControll)
							.Do(x => {
								MasterAudio.PlaySound("gameStart");
								// Collapses the load panel and sets isControll, so no button
								// reacts during the wait.
								LeanTween.value(gameObject, PanelTween, 1f, 0f, 0.2f);
								isControll = true;
							 })
								 .Delay(System.TimeSpan.FromSeconds (sceneChangeWaitTime))
									 .Subscribe(x => {
										
										SystemManager.isLoadStart = true;
										// x.id is the clicked button's id, so picking the second
										// night sets day 2 and ChangeSceneComplete loads GameMain.
										SystemManager.day = x.id;
										ChangeScene();

									}).AddTo(gameObject);
			}

			// Reposition lays the new buttons out in the grid, and a drag amount of zero scrolls
			// the view back to its start.
			gr.Reposition();
			sv.SetDragAmount(0f, 0f, false);

		} else {
			// With no saves, the load button is disabled.
			loadGameButton.button.isEnabled = false;
		}

		newGameButton.OnButtonClickObservable
			.Where(x => x.state == NguiButtonRx.ButtonState.Click)
			.Where(x => !isControll)
				.Do (x => {
					MasterAudio.PlaySound("gameStart");
					// Setting isControll here also blocks the load, close, help and ad buttons for
					// the rest of the scene.
					isControll = true;
				})
					.Delay(System.TimeSpan.FromSeconds (sceneChangeWaitTime))
						.First()
							.Subscribe(x => {

							Debug.Log("next");

							SystemManager.isLoadStart = true;
							// A new game always starts at day 1, which ChangeSceneComplete routes
							// through the Intro scene.
							SystemManager.day = 1;
							ChangeScene();
				}).AddTo(gameObject);


		loadGameButton.OnButtonClickObservable
			.Where(x => x.state == NguiButtonRx.ButtonState.Click)
			.Where(x => !isControll)
			.Where(x => !isShowLoadMenu)
				.Subscribe(x => {

				sv.SetDragAmount(0f, 0f, false);

				gr.Reposition();

				MasterAudio.PlaySound("openWindow");
				LeanTween.value(gameObject, PanelTween, 0f, 1f, 0.2f);
				isShowLoadMenu = true;

			}).AddTo(gameObject);

		closeButton.OnButtonClickObservable
			.Where(x => x.state == NguiButtonRx.ButtonState.Click)
			.Where(x => !isControll)
			.Where(x => isShowLoadMenu == true)
				.Subscribe(x => {

					MasterAudio.PlaySound("closeWindow");

					LeanTween.value(gameObject, PanelTween, 1f, 0f, 0.2f);
					isShowLoadMenu = false;

		}).AddTo(gameObject);

		helpButton.OnButtonClickObservable
			.Where(x => x.state == NguiButtonRx.ButtonState.Click)
			.Where(x => !isControll)
			.Where(x => !isShowLoadMenu)
				.Subscribe(x => {

				MasterAudio.PlaySound("openWindow");

				// Help reuses isShowLoadMenu, so the help and load panels cannot be opened at the
				// same time.
				isShowLoadMenu = true;
				helpPanel.gameObject.SetActive(true);

		}).AddTo(gameObject);

		helpCloseButton.OnButtonClickObservable
			.Where(x => x.state == NguiButtonRx.ButtonState.Click)
			.Where(x => !isControll)
			.Where(x => isShowLoadMenu == true)
				.Subscribe(x => {

				MasterAudio.PlaySound("closeWindow");

				helpPanel.gameObject.SetActive(false);

				isShowLoadMenu = false;

			}).AddTo(gameObject);

		gameFeatButton.OnButtonClickObservable
			.Where(x => x.state == NguiButtonRx.ButtonState.Click)
			.Where(x => !isControll)
			.Do(x => {
				MasterAudio.PlaySound("gameStart");
			})
				.Subscribe(x => {

				// Range with int bounds excludes the upper one, so ad is 0 or 1 and each wall is
				// picked about half the time.
				int ad = UnityEngine.Random.Range(0, 2);
				if(ad == 0) {
					SingletonMonoBehaviour<GameFeat>.Instance.ShowWall();
				} else {
					SingletonMonoBehaviour<AppC>.Instance.apc.Ad.OpenAdView();
				}

		}).AddTo(gameObject);


		// Fades the effect panel from fully shown to hidden over 1s as the title appears.
		LeanTween.value(gameObject, EffectTween, 1f, 0f, 1f);
		SingletonMonoBehaviour<ADManager>.Instance.nendIcon.Hide();
	}

	public void ChangeScene() {
		LeanTween.value(gameObject, EffectTween, 0f, 1f, 1f).setOnComplete(ChangeSceneComplete);
	}

	public void ChangeSceneComplete() {
		// Night 1 goes through the Intro scene, which then loads GameMain itself.
		if(SystemManager.day == 1) {
			Application.LoadLevel("Intro");
		} else {
			Application.LoadLevel("GameMain");
		}
	}

	public void PanelTween(float value) {
		loadMenuPanel.gameObject.transform.SetLocalScaleY(value);
	}
	public void EffectTween(float value) {
		fadeEffect.alpha = value;
	}



	#region android backkeyLogic
	void Update() {

		if(Application.platform == RuntimePlatform.Android)
			if(Input.GetKey(KeyCode.Escape)) {
				// Runs on every frame the back key is held, and only on Android.
				SingletonMonoBehaviour<GameFeat>.Instance.GameQuitAD();
			}

	}
	#endregion
}
