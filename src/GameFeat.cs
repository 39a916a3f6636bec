/*
 * Drives the GameFeat Android plugin through the current Unity activity. Start activates it with
 * three true flags, and resuming from pause reactivates it with the first flag false. ShowWall
 * opens the app wall. GameQuitAD loads an exit popup ad, and its finish callback quits the app.
 */
using UnityEngine;

public class GameFeat : SingletonMonoBehaviour<GameFeat> {
	public AndroidJavaClass unityPlayer;
	public AndroidJavaObject activity;
	public AndroidJavaClass plugin;

	void Start () {
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		// Runs once at startup. OnApplicationPause repeats this with a different first argument.
		plugin.CallStatic("activateGF", activity, true, true, true);
	}

	public void ShowWall(){
		//CallStaticMethodではなくてNewで生成する場合
		AndroidJavaObject gfAppController = new AndroidJavaObject("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// Builds a fresh controller and looks up the activity on each call instead of reusing the
		// cached fields.
		gfAppController.Call("show", activity);
	}

	//ゲーム終了時にギャラリー広告を表示して、広告からのコールバックを受け取る
	public void GameQuitAD(){
		AndroidJavaClass plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// Passes this GameObject's name so the plugin can address its callback to this object.
		plugin.CallStatic("loadExitPopupAd", activity, this.gameObject.name);
	}

	/// <summary>
	/// Finishing the exit popup ends the application, whatever msg holds.
	/// </summary>
	void didFinishGameFeatPopup (string msg) {
		Application.Quit ();
	}

	void OnApplicationPause(bool pauseStatus)  {
		// Runs only on resume (pauseStatus false), refreshing the cached activity and plugin
		// before reactivating.
		if (!pauseStatus) {
			unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
			plugin.CallStatic("activateGF", activity, false, true, true);
		}
	}


	void Update () {
	
	}
}
