/*
 * Drives the boss-5 bullet: each frame it returns itself to its pool once it leaves the main
 * camera's orthographic view, and player bullets can shoot it down.
 */
using Assets.script;
using DG.Tweening;
using UnityEngine;

public class BuletBossSt5 : IEnemyBasic
{
    public override void Update()
    {
        // The view spans orthographicSize vertically and orthographicSize × aspect horizontally
        // from the camera centre; with size 5 and a 16:9 aspect that is ±5 in y and about ±8.89 in
        // x.
        if (transform.position.y > Camera.main.transform.position.y + Camera.main.orthographicSize)
        {
            gameObject.Recycle();
        }else if(transform.position.x > Camera.main.transform.position.x + Camera.main.orthographicSize * Camera.main.aspect)
        {
            gameObject.Recycle();
        }
        else if(transform.position.x < Camera.main.transform.position.x - Camera.main.orthographicSize * Camera.main.aspect)
        {
            gameObject.Recycle();
        }else if(transform.position.y < Camera.main.transform.position.y - Camera.main.orthographicSize)
        {
            gameObject.Recycle();
        }
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        // The base handler runs first, and the HP check then decides whether this hit destroyed
        // the bullet.
        base.OnTriggerEnter2D(other);
        if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
        {
            if (HpEnemy <= 0)
            {
                IGameController.Instance.EffectNoCau.Spawn(transform.position + new Vector3(0, -0.5f, 0));
                gameObject.Recycle();
            }
        }
    }
}
