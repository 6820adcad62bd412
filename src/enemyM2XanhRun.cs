/*
 * Runs horizontally toward the centre from whichever side it was enabled on, facing its direction.
 * It recycles itself once x leaves the −1.15 to 1.15 band. A player bullet hit with HpEnemy at or
 * below zero spawns a death effect, plays a sound and recycles it; other hits go to base handling.
 * With ID 1, that lethal hit also drops an item chosen by status_map2. The item starts at scale
 * 0.6, grows to 1 over a second, and is launched upward.
 */
using UnityEngine;
using DG.Tweening;
public class enemyM2XanhRun : IEnemyBasic {
    Vector3 Direct;
    Rigidbody2D _rigid;
    public float speed;
    public int ID ;
    public override void OnEnable()
    {
        base.OnEnable();
        // Fetched once and kept across pool reuse.
        if (_rigid == null)
        {
            _rigid = GetComponent<Rigidbody2D>();
        }
        // x > 0 runs left and unflipped; x ≤ 0, including exactly 0, runs right and flipped.
        if (transform.position.x > 0)
        {
            sprite.flipX = false;
            Direct = Vector3.left;
        }
        else
        {
            sprite.flipX = true;
            Direct = Vector3.right;
        }
        EnemyAni.Play("run");
    }
    public override void Update()
    {
        // Checked before moving, so an enemy enabled outside ±1.15 is recycled on its first
        // Update; spawn points must lie inside this band.
        if (this.transform.position.x < -1.15f || this.transform.position.x > 1.15f)
        {
            gameObject.Recycle();
        }
        // Direct is a unit vector, so speed is in units per second.
        transform.Translate(Direct * Time.deltaTime * speed);
        base.Update();
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
            if (ID == 1) 
            {

                if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
                {
                    // HP is read before any handling, so the drop happens only on the hit that
                    // finds HP already at zero, the same hit that recycles the enemy below.
                    if (HpEnemy <= 0)
                    {
                        // Items drop only for kills strictly inside the band.
                        if (this.transform.position.x > -1.15f)
                        {
                            if (this.transform.position.x < 1.15f) {
                                // status_map2 1 drops ItemDanR, 2 or 4 drops ItemDanM, and 5 drops
                                // ItemDanF; any other value drops nothing.
                                if (IGameController.Instance.status_map2 == 1)
                                {
                                   GameObject go= IGameController.Instance.ItemDanR.Spawn(this.transform.position);
                                    go.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                                    go.transform.DOScale(Vector3.one,1f);
                                    // Horizontal velocity equals the enemy's x. A kill at 0.8
                                    // gives (0.8, 4) and one at −0.5 gives (−0.5, 4), so items fly
                                    // away from the centre.
                                    go.GetComponent<Rigidbody2D>().velocity = new Vector2(this.transform.position.x, 4);
                                }
                                else if (IGameController.Instance.status_map2 == 2)
                                {
                                     GameObject go=IGameController.Instance.ItemDanM.Spawn(this.transform.position);
                                     go.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                                    go.transform.DOScale(Vector3.one, 1f);
                                    go.GetComponent<Rigidbody2D>().velocity = new Vector2(this.transform.position.x, 4);
                                }
                                else if (IGameController.Instance.status_map2 == 4)
                                {
                                     GameObject go=IGameController.Instance.ItemDanM.Spawn(this.transform.position);
                                     go.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                                    go.transform.DOScale(Vector3.one, 1f);
                                    go.GetComponent<Rigidbody2D>().velocity = new Vector2(this.transform.position.x, 4);
                                }
                                else if (IGameController.Instance.status_map2 == 5)
                                {
                                    GameObject go=IGameController.Instance.ItemDanF.Spawn(this.transform.position);
                                    go.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                                    go.transform.DOScale(Vector3.one, 1f);
                                    go.GetComponent<Rigidbody2D>().velocity = new Vector2(this.transform.position.x, 4);
                                }
                            }
                        }
                      
                    }
                }
            }


        // This block runs for every ID, after any drop.
        if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
        {
            if (HpEnemy <= 0)
            {
                IGameController.Instance.EnemyDieEffect.Spawn(this.transform.position, Quaternion.identity);
                SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.EnemyDie);
                gameObject.Recycle();
            }
            else
            {
                // Only non-lethal hits reach base handling; a lethal hit bypasses it entirely.
                base.OnTriggerEnter2D(other);
            }
        }
    }
}
