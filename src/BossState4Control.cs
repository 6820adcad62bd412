/*
 * Runs the fourth boss stage, which fires a pair of aimed shots every 2 seconds: one from vt1,
 * then one from vt2 0.3 seconds later. DoStart and OnCompleteDoTween switch all its circle
 * colliders off and back on, so the boss cannot be hit between those two calls. Both calls need
 * OnEnable to have collected the colliders first. A lethal player hit explodes both muzzles, hides
 * the joystick and the player, spawns the map-2 transition and recycles the boss.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class BossState4Control : IEnemyBasic {
	private float CountTime;
	private CircleCollider2D[] _collider2D;
	public Transform vt1;
	public Transform vt2;
	public override void OnEnable ()
	{
		_collider2D=GetComponents <CircleCollider2D> ();
		base.OnEnable ();
	}
	// Update is called once per frame
	public override void Update () {
		CountTime += Time.deltaTime;
		if (CountTime >= 2f) {
			// Resetting to zero drops any overshoot, so each cycle lasts at least 2 seconds.
			CountTime = 0f;
			StartCoroutine ("CreateBulet");
		}
	}

	IEnumerator CreateBulet()
	{
		yield return new WaitForSeconds (0f);
		IGameController.Instance.BuletBossState4.Spawn (vt1.position).GetComponent <BuletBoss2>().Init2();
		yield return new WaitForSeconds (0.3f);
		IGameController.Instance.BuletBossState4.Spawn (vt2.position).GetComponent <BuletBoss2>().Init2();	
	}
	public void DoStart()
	{
		for (int i = 0; i < _collider2D.Length; i++) {
			_collider2D [i].enabled = false;
		}
	}
	public void OnCompleteDoTween()
	{
		for (int i = 0; i < _collider2D.Length; i++) {
			_collider2D [i].enabled = true;
		}
	}
	public override void OnTriggerEnter2D (Collider2D other)
	{
		base.OnTriggerEnter2D (other);
		if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF") {
			if (HpEnemy <= 0) {
				SoundManagerController.Instance.PlaySound (SoundManagerController.Instance.BossNo, 1f);	
				IGameController.Instance.EffectNoCau.Spawn (vt1.position);
				IGameController.Instance.EffectNoCau.Spawn (vt2.position);
				IGameController.Instance.JoyStickControl.SetActive (false);
				IGameController.Instance.Player.SetActive (false);
				IGameController.Instance.HoatCanhMap2.Spawn (IPlayerController.Instance.transform.position);

				gameObject.Recycle ();
			}
		}
	}
}
