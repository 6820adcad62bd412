/*
 * Breakable weapon box. When a player bullet hits it at zero HP or below, it throws out the pickup
 * chosen by loaiDan, leaves an explosion and deactivates itself. OpenBox and CloseBox only switch
 * its animation.
 */
using UnityEngine;

public class BoxSinhDan : IEnemyBasic {

	public byte loaiDan;
	private Vector2 v2= new Vector2(1f, 8f);

	void OpenBox()
	{
		EnemyAni.Play ("BoxDan");
	}

	void CloseBox() 
	{
		EnemyAni.Play ("BoxDanDong");
	}
	public override void OnTriggerEnter2D (Collider2D other)
	{
		base.OnTriggerEnter2D (other);
		if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF") {
			if (HpEnemy <= 0) {
				// Values 1 to 4 drop the M, F, S or L pickup. Any other value drops nothing, but
				// the box still breaks. Each pickup leaves with velocity (1, 8), a high arc to the
				// right.
				if (loaiDan == 1) {
					IGameController.Instance.ItemDanM.Spawn (transform.position).GetComponent <Rigidbody2D>().velocity = v2;
				} else if (loaiDan == 2) {
					IGameController.Instance.ItemDanF.Spawn (transform.position).GetComponent <Rigidbody2D>().velocity = v2;
				} else if (loaiDan == 3) {
					IGameController.Instance.ItemDanS.Spawn (transform.position).GetComponent <Rigidbody2D>().velocity = v2;
				} else if (loaiDan == 4) {
					IGameController.Instance.ItemDanL.Spawn (transform.position).GetComponent <Rigidbody2D>().velocity = v2;
				}
				IGameController.Instance.EffectNoCau.Spawn (transform.position);
				gameObject.SetActive (false);
			}
		}
	}
}
