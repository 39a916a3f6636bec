/*
 * Start loads a nend interstitial ad using apiKey_android and spotID_android.
 */
using UnityEngine;

public class NendInterstitial : MonoBehaviour {

	/// 広告枠を設定するための情報。noticeのnendテンプレートの記事参照（以下同）
	public string apiKey_android = string.Empty;
	public string spotID_android = string.Empty;
	public string apiKey_ios = string.Empty;
	public string spotID_ios = string.Empty;

	void Start () {
		NendUnityPlugin.AD.NendAdInterstitial.Instance.Load(apiKey_android,spotID_android);
	}
}
