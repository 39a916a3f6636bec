/*
 * Runs the player's melee loop. A button press triggers the attack animation. AttackStart then
 * marks the attack and damages the current target if it is within 1 unit. AttackEnd clears the
 * mark about 500 ms later. CreateUnit spawns tagged enemies.
 */
using UnityEngine;
using System.Linq;
using UniRx;

public class AutoBattleCore : SingletonMonoBehaviour<AutoBattleCore> {
	public bool isPlay = true;
	public GameObject enemyUnit;
	public GameObject player;
	public Animator anim;
	public UIButton atkButton;
	public bool isAtk = false;
	public UnitEnemyCore nowTarget = null;

	void Start () {
		// Frames collect while the button is up. The first pressed frame closes the buffer and
		// calls Attack, and Repeat resubscribes so later presses work.
		Observable.EveryUpdate ().Select (_ => atkButton.state)
			.Where (state => state != UIButtonColor.State.Pressed)
			.Buffer (Observable.EveryUpdate ().Where (_ => atkButton.state == UIButtonColor.State.Pressed))
			.First ()
			.Repeat ()
			.Subscribe (_ => {
					Attack();
			});

		// Each frame with isAtk true schedules AttackEnd 500 ms later, so the flag drops about
		// half a second after AttackStart.
		Observable.EveryUpdate ().Where (_ => isAtk == true)
			.Delay(System.TimeSpan.FromMilliseconds (500))
			.Subscribe(_ =>{
			AttackEnd();
		});
	}

	public void Attack(){
		AnimatorStateInfo currentState = anim.GetCurrentAnimatorStateInfo(0);
		Debug.Log("Attack" + currentState.IsName("Idle"));
		anim.SetTrigger ("tAtk");
	}

	public void AttackStart(){
		isAtk = true;
		// nowTarget is set by each enemy in its own Start, so this hits the most recently started
		// enemy.
		float distance = Vector3.Distance (nowTarget.gameObject.transform.position, player.transform.position);
		Debug.Log (distance);
		// A target at 0.8 units is damaged, but one at 1.2 is not; 1 is also the distance at which
		// enemies stop walking.
		if (distance <= 1) {
			Debug.Log ("dmg");
			nowTarget.Damage ();
		}
	}

	public void AttackEnd(){
		isAtk = false;
	}

	// ユニット生成
	public void CreateUnit(){
		Debug.Log ("create!" + GameObject.FindGameObjectsWithTag ("Enemy").Length);
		// The unit spawns at the origin, turned 90° about Y.
		GameObject unit = Instantiate (enemyUnit, Vector3.zero, Quaternion.identity) as GameObject;
		unit.tag = "Enemy";
		unit.transform.localEulerAngles = new Vector3(0,90,0);
	}

	void Update () {
	}
}
