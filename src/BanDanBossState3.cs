/*
 * Handles the third boss stage: it can fire a three-shot fan, and it ends the fight when a player
 * bullet hits it while its HP is zero or below. The base trigger handler runs first, so the HP
 * check sees whatever that handler has done with the hit. On death it sets the win flag and
 * scatters explosion effects. It then hides the player, passes its parent object to the map-3
 * scene change and deactivates itself.
 */
using UnityEngine;

public class BanDanBossState3 : IEnemyBasic {

	public override void OnEnable () {
		base.OnEnable ();
	}	
	
	void BanDan()
	{
		// All three shots start 1.8 units below the boss. The angles -90, -60 and -120 degrees aim
		// straight down and 30 degrees to either side, and Init turns each angle into a fixed
		// velocity.
		IGameController.Instance.BuletBossState3.Spawn (transform.position + new Vector3 (0f, -1.8f, 0f)).GetComponent <BuletBoss2>().Init(-90f);
		IGameController.Instance.BuletBossState3.Spawn (transform.position + new Vector3 (0f, -1.8f, 0f)).GetComponent <BuletBoss2>().Init(-60f);
		IGameController.Instance.BuletBossState3.Spawn (transform.position + new Vector3 (0f, -1.8f, 0f)).GetComponent <BuletBoss2>().Init(-120f);
	}
	public override void OnTriggerEnter2D (Collider2D other)
	{
		base.OnTriggerEnter2D (other);
		if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF") 
		{
			if (HpEnemy <= 0) 
			{
				SoundManagerController.Instance.PlaySound (SoundManagerController.Instance.BossNo, 1f);	
				IGameController.Instance.checkwin = true;
				// Ten bursts form two columns 0.4 units apart that step down to 3 units below the
				// boss, with two wider bursts 1.2 units out on the -1 row.
				IGameController.Instance.EffectNoCau.Spawn (transform.position + new Vector3 (0.2f, 0f, 0f));
				IGameController.Instance.EffectNoCau.Spawn (transform.position + new Vector3 (-0.2f, 0f, 0f));
				IGameController.Instance.EffectNoCau.Spawn (transform.position + new Vector3 (0.2f, -1f, 0f));
				IGameController.Instance.EffectNoCau.Spawn (transform.position + new Vector3 (-0.2f, -1f, 0f));
				IGameController.Instance.EffectNoCau.Spawn (transform.position + new Vector3 (1.2f, -1f, 0f));
				IGameController.Instance.EffectNoCau.Spawn (transform.position + new Vector3 (-1.2f, -1f, 0f));
				IGameController.Instance.EffectNoCau.Spawn (transform.position + new Vector3 (0.2f, -2f, 0f));
				IGameController.Instance.EffectNoCau.Spawn (transform.position + new Vector3 (-0.2f, -2f, 0f));
				IGameController.Instance.EffectNoCau.Spawn (transform.position + new Vector3 (0.2f, -3f, 0f));
				IGameController.Instance.EffectNoCau.Spawn (transform.position + new Vector3 (-0.2f, -3f, 0f));
				IGameController.Instance.Player.SetActive (false);
				IGameController.Instance.ChuyenCanhMap3 (transform.parent.gameObject);
				gameObject.SetActive (false);
			}
		}
	}
}
