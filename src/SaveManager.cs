/*
 * Stores the furthest day reached in PlayerPrefs, clamped to 0–6; Save only ever raises the stored
 * value.
 */
using UnityEngine;

public class SaveManager : SingletonMonoBehaviour<SaveManager> {

	public const string saveDay = "saveDay";

	void Start(){


	}

	public void Save(int day){

		day = Mathf.Clamp(day, 0, 6);

		if(Load()<day){
			PlayerPrefs.SetInt(saveDay,day);
		}

	}

	public int Load(){
	
		return Mathf.Clamp(PlayerPrefs.GetInt(saveDay,0),0,6);

	}

}
