/*
 * Holds game flags, control and level defaults, a time limit of 6*60*60 = 21600 and the last room
 * ID as public fields.
 */
using UnityEngine;

public class GameSetting : MonoBehaviour {

	public bool isPlay = false;
	public bool isGameOver = false;
	public bool isGameClear = false;
	public bool showUI = false;

		public string googleplayURL = string.Empty;
	public bool isControl = true;
	public int level = 1;

	public int timeLimit = 6 * 60 * 60;

	// ラストの部屋
	public int lastRoomID = 8;

}
