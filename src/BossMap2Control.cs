/*
 * Runs the map-2 boss. Starting 2 seconds after enabling, it aims a shot at the player every 2
 * seconds, but only while the player is lower than the boss. Disabling cancels the repeating shot.
 * A lethal player hit sets the win flag, hides the joystick, the player and two children of the
 * map-2 boss, spawns the map-2 transition at the player and recycles the boss.
 */
using UnityEngine;

public class BossMap2Control : IEnemyBasic {

	public override void OnEnable () {
		base.OnEnable ();
		InvokeRepeating ("BanDan", 2f, 2f);
	}

	void BanDan()
	{
		if (IPlayerController.Instance.transform.position.y < transform.position.y) {
			IGameController.Instance.BuletBossMap2.Spawn (transform.position).GetComponent <BuletBoss2>().Init2();
		}

	}

	void OnDisable()
	{
		CancelInvoke ();
	}

	public override void OnTriggerEnter2D (Collider2D other)
	{
		base.OnTriggerEnter2D (other);
		if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF") {
			if (HpEnemy <= 0) {
				SoundManagerController.Instance.PlaySound (SoundManagerController.Instance.BossNo, 1f);	
				IGameController.Instance.checkwin = true;
				IGameController.Instance.EffectNoCau.Spawn (transform.position + new Vector3 (0f, -0.5f, 0f));
				IGameController.Instance.JoyStickControl.SetActive (false);
				IGameController.Instance.Player.SetActive (false);
				// Children 3 and 4 are found by index, so reordering the hierarchy changes what
				// gets hidden.
				IGameController.Instance.BossMap2.transform.GetChild (3).gameObject.SetActive (false);	
				IGameController.Instance.BossMap2.transform.GetChild (4).gameObject.SetActive (false);	
				IGameController.Instance.HoatCanhMap2.Spawn (IPlayerController.Instance.transform.position);

				gameObject.Recycle ();
			}
		}
	}
}
