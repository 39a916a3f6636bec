/*
 * An enemy walks toward the player until it is within 1 unit. It dies when life reaches 0 and
 * pauses walking for 500 ms after each hit. Its Start registers it as AutoBattleCore's current
 * target.
 */
using UnityEngine;
using System.Linq;
using UniRx;

public class UnitEnemyCore : MonoBehaviour {
	public bool isDead = false;
	public bool isDmg = false;
	public AutoBattleCore core;
	public int life = 10;
	public float moveSpeed = 1;
	public Animator anim;

	void Start () {
		core = SingletonMonoBehaviour<AutoBattleCore>.Instance;
		// Each newly started enemy replaces the previous target.
		core.nowTarget = this;

		// Walking stops while the enemy is hit or dead, or within 1 unit of the player, the same
		// range AttackStart uses to land damage.
		Observable.EveryUpdate ().Where (_ => isDmg == false)
			.Where (_ => isDead == false)
			.Select (_ => Vector3.Distance (transform.position, core.player.transform.position))
			.Where (a => a > 1)
			.Subscribe (_ => {
				Move ();
			});

		Observable.EveryUpdate ().Where (_ => isDead == false)
			.Where (_ => life <= 0)
			.Subscribe (_ => {
				// 死亡
				Die ();
			});
		// 死亡エフェクト
		Observable.EveryUpdate ().Where (_ => isDead == true)
			.First ()
			.Subscribe (_ => {
				DieEffect ();
			});
		// After each hit, DamageEnd runs after 500 ms, and Repeat re-arms the wait for the next
		// hit.
		Observable.EveryUpdate ().Where (_ => isDmg == true).First ()
			.Delay(System.TimeSpan.FromMilliseconds(500))
			.Repeat ()
			.Subscribe (_ => {
				DamageEnd();
			});
	}

	public void Move(){
		// moveSpeed is applied per frame, not scaled by frame time.
		transform.localPosition +=  transform.forward * moveSpeed;
	}

	public void Damage(){
		if(!isDmg)
		{
			isDmg = true;
			anim.SetTrigger ("tDmg");
		}
	}

	public void DamageEnd(){
		isDmg = false;
	}

	public void Die() {
		isDead = true;
	}

	public void DieEffect(){
		Debug.Log ("エフェクト表示");
	}

	void Update () {
	
	}
}
