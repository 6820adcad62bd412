/*
 * Spread bullet: each launch also spawns four more bullets from BulletPrefab around the same
 * angle, making a five-way fan with this one.
 */
using UnityEngine;

public class Bullet5 : BulletMove {

	public GameObject BulletPrefab;
	public override void InitBullet(Vector2 position,float angle)
	{
		// Offsets of -16, -8, +8 and +16 degrees around the aimed angle give five shots 8 degrees
		// apart.
		BulletPrefab.Spawn ().GetComponent <BulletMove>().InitBullet2 (position, angle-8);
		BulletPrefab.Spawn ().GetComponent <BulletMove>().InitBullet2 (position, angle-16);
		BulletPrefab.Spawn ().GetComponent <BulletMove>().InitBullet2 (position, angle+8);
		BulletPrefab.Spawn ().GetComponent <BulletMove>().InitBullet2 (position, angle+16);
		base.InitBullet (position, angle);
	}

	public override void InitMap2(Vector2 position,float angle)
	{
		// Map 2 uses tighter offsets of 4 and 6 degrees either side. It sets this bullet's own
		// speed of 2.8 and direction itself rather than calling the base method.
		BulletPrefab.Spawn ().GetComponent <BulletMove>().InitBulletMap2 (position, angle-4);
		BulletPrefab.Spawn ().GetComponent <BulletMove>().InitBulletMap2 (position, angle-6);
		BulletPrefab.Spawn ().GetComponent <BulletMove>().InitBulletMap2 (position, angle+4);
		BulletPrefab.Spawn ().GetComponent <BulletMove>().InitBulletMap2 (position, angle+6);
		tocdodan = 2.8f;
		transform.eulerAngles = new Vector3 (0f, 0f, angle);
		angle*=Mathf.Deg2Rad;
		transform.position = position;
		Direct = new Vector2 (Mathf.Cos (angle), Mathf.Sin (angle)) * tocdodan;
	}
}
