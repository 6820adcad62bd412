/*
 * A bullet that uses the base movement and, while enabled, spins its BulletTransform child by -30
 * degrees roughly every frame. The coroutine handle is kept so that disabling can stop exactly
 * that coroutine.
 */
using UnityEngine;
using System.Collections;

public class Bullet4 : BulletMove {

	public Transform BulletTransform;
	private Coroutine _coroutine;

	public override void OnEnable ()
	{
		base.OnEnable ();
		_coroutine=StartCoroutine (AutoRotate());
	}
	void OnDisable()
	{
		StopCoroutine (_coroutine);
	}

	public override void InitBullet(Vector2 position,float angle)
	{
		base.InitBullet (position, angle);
	}

	public override void Update ()
	{
		base.Update ();
	}

	public IEnumerator AutoRotate()
	{
		while (true) {
			yield return new WaitForSeconds (Time.deltaTime);
			BulletTransform.eulerAngles += new Vector3 (0f, 0f, -30f);
		}
	}

}
