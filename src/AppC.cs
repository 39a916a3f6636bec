/*
 * Awake builds and starts an AppCCloud client using the APPC API and appKey.
 */
using UnityEngine;

public class AppC : SingletonMonoBehaviour<AppC>
{
	public AppCCloud apc;

	public string appKey = string.Empty;

	void Awake ()
	{
		apc = new AppCCloud()
			.On (AppCCloud.API.APPC)
				.SetMK_iOS ( appKey )
				.Start ();
	}

	void Update ()
	{
	
	}
}
