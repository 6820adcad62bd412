/*
 * Moves a boss bullet along a straight line set by Init or Init2. It recycles the bullet once it
 * leaves the main camera's view, or when a player bullet hits it at zero HP or below.
 */
using UnityEngine;

public class BuletBoss2 : IEnemyBasic {

	private Vector3 Direct;

	public void Init(float angle)
	{
		transform.eulerAngles = new Vector3 (0f, 0f, angle);
		angle*=Mathf.Deg2Rad;
		// Init sets a speed of 4 before Update halves it, so an angle of -90 moves the bullet
		// straight down at 2 units per second.
		Direct=new Vector2(Mathf.Cos(angle),Mathf.Sin(angle))*4f;
	}
	public void Init2()
	{
		Vector3 spawnPos=transform.position;
		if (IPlayerController.Instance != null) {
			// Direct is the whole offset to the target, not a unit vector, and Update halves it.
			// So the bullet reaches where the player was after about 2 seconds, whatever the
			// distance. Without a player it heads for the world origin.
			Direct = IPlayerController.Instance.transform.position - spawnPos;
		} else {
			Direct = Vector3.zero - spawnPos;
		}
	}

	public override void Update()
	{
		transform.position += Direct * Time.deltaTime * 0.5f;
		// The edges come from the orthographic size, which is half the visible height, and from
		// that size times the aspect, which is half the width.
		if (transform.position.y > Camera.main.transform.position.y + Camera.main.orthographicSize) {
			gameObject.Recycle ();
		} else if (transform.position.x > Camera.main.transform.position.x + Camera.main.orthographicSize * Camera.main.aspect) {
			gameObject.Recycle ();
		} else if (transform.position.x < Camera.main.transform.position.x - Camera.main.orthographicSize * Camera.main.aspect) {
			gameObject.Recycle ();
		} else if (transform.position.y < Camera.main.transform.position.y - Camera.main.orthographicSize) {
			gameObject.Recycle ();
		}
		
	}

	public override void OnTriggerEnter2D (Collider2D other)
	{
		base.OnTriggerEnter2D (other);
		if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF") {
			if (HpEnemy <= 0) {
				IGameController.Instance.EffectNoCau.Spawn (transform.position + new Vector3 (0f, -0.5f, 0f));
				gameObject.Recycle ();
			}
		}
	}
}
