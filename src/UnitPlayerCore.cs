/*
 * Forwards AttackStart calls on the player to the AutoBattleCore singleton.
 */
using UnityEngine;

public class UnitPlayerCore : MonoBehaviour {

	void Start () {
	
	}

	public void AttackStart(){
		SingletonMonoBehaviour<AutoBattleCore>.Instance.AttackStart ();
	}

	void Update () {
	
	}
}
