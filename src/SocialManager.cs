/*
 * When the optional social button is released, opens the share call with the configured text and
 * URL.
 */
using UnityEngine;
using UniRx;

public class SocialManager : MonoBehaviour {

	public NguiButtonRx socialButton;

	public string shareText = string.Empty;
	public string shareURL = string.Empty;

	void Start () {

		if(socialButton!=null){
			socialButton.OnButtonClickObservable
				.Where(x=>x.state==NguiButtonRx.ButtonState.Release)
				.Subscribe (x => {
					ShowSocialMenu();
				});
		}

			
		
	}

	public void ShowSocialMenu(){
	
		SocialConnector.Share(shareText,shareURL);

	}




	void Update () {
	
	}
}
