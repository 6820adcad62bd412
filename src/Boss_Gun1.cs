/*
 * Drives one boss gun. Each second from enabling, it replays its firing animation, waits for time
 * seconds, then lobs a bullet from offset _post. Disabling cancels the repeat, and a lethal player
 * hit leaves an explosion and deactivates the gun.
 */
using UnityEngine;
using System.Collections;

public class Boss_Gun1 : IEnemyBasic {


	public float time;

	public Vector3 _post;
	public override void OnEnable ()
	{
		base.OnEnable ();
		InvokeRepeating ("Attack",0f,1f);
	}

	public override void Start ()
	{
		base.Start ();
	}

	void Attack ()
	{
		StartCoroutine (BanDan ());
	}

	IEnumerator BanDan ()
	{
		EnemyAni.Play ("Boss1_Gun1", -1, 0f);
		yield return new WaitForSeconds (time);
		// x falls between -3.5 and -2 and y between 2 and 3, so every shot arcs up and to the
		// left.
		IGameController.Instance.Boss1Bullet.Spawn (transform.position + _post, Quaternion.identity).GetComponent <Rigidbody2D>().velocity = new Vector2 (Random.Range (-2f, -3.5f), Random.Range (2f, 3f));
	}





	public override void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF") {
			if (HpEnemy <= 0) {
				IGameController.Instance.EffectNoCau.Spawn (transform.position);
				gameObject.SetActive (false);
			} 
		}
		base.OnTriggerEnter2D (other);
	}

	void OnDisable ()
	{
		CancelInvoke ();
	}
		
}
