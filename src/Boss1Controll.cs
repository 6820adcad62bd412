/*
 * Runs the first boss, which is built from a list of parts, two guns, a background sprite and an
 * end-of-map object. Enabling shows all of them and puts the background at sorting order 0. Each
 * player bullet that hits while HP is above zero plays a sound, removes one HP and recycles the
 * bullet. The first hit at zero HP while part 0 is still active starts XuLyBoss. That coroutine
 * blows up the guns and part 0 at once, then the other parts one every 0.3 seconds, and finally
 * lifts the background to sorting order 21.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss1Controll : IEnemyBasic {

	public GameObject Boss_Gun1;
	public GameObject Boss_Gun2;
	public GameObject BOSS_BG;
	public List<GameObject> Boss_1;
	public GameObject EndMap;
	public override void OnEnable ()
	{
		BOSS_BG.GetComponent <SpriteRenderer> ().sortingOrder = 0;
		EndMap.SetActive (true);
		for (int i = 0; i < Boss_1.Count; i++) 
		{
			Boss_1 [i].SetActive (true);
		}
		Boss_Gun1.SetActive (true);
		Boss_Gun2.SetActive (true);

		base.OnEnable ();
	}

	public override void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "danThuong" ||other.tag == "danB" ||other.tag == "danM"  ||other.tag == "danS" || other.tag == "danL" || other.tag == "danF") {
			// This class counts damage itself and never calls the base trigger handler, and its
			// tag list also accepts danB.
			if (HpEnemy > 0) {
				SoundManagerController.Instance.PlaySound (SoundManagerController.Instance.EnemyTrungDan, 1f);

				HpEnemy--;
				other.Recycle ();
			} else if (Boss_1 [0].activeSelf) {
				// The sequence runs once: it hides part 0 first, so hits after death do not
				// restart it.
				StopCoroutine ("XuLyBoss");
				StartCoroutine ("XuLyBoss");
			}
		} 
	}

	IEnumerator XuLyBoss()
	{
		IGameController.Instance.EffectNoCau.Spawn (Boss_Gun1.transform.position);
		IGameController.Instance.EffectNoCau.Spawn (Boss_Gun2.transform.position);
		Boss_Gun1.SetActive (false);
		Boss_Gun2.SetActive (false);
		EndMap.SetActive (false);
		Boss_1 [0].SetActive (false);

		SoundManagerController.Instance.PlaySound (SoundManagerController.Instance.BossNo, 1f);
		// The loop starts at 1 because part 0 is already hidden above. With five parts, the last
		// one goes about 1.2 seconds after death.
		for (int i = 1; i < Boss_1.Count; i++) {
			yield return new WaitForSeconds (0.3f);
			Boss_1 [i].SetActive (false);
			IGameController.Instance.EffectNoCau.Spawn (Boss_1 [i].transform.position + new Vector3 (-0.5f, -0.5f, 0f), Quaternion.identity);
			IGameController.Instance.EffectNoCau.Spawn (Boss_1 [i].transform.position + new Vector3 (0.5f, -0.5f, 0f), Quaternion.identity);
			IGameController.Instance.EffectNoCau.Spawn (Boss_1 [i].transform.position + new Vector3 (0f, -1f, 0f), Quaternion.identity);

		}
		BOSS_BG.GetComponent <SpriteRenderer> ().sortingOrder = 21;

	}
}
