/*
 * Drives a small enemy that hops toward the centre once per second and, while standing on
 * GroundMap2 ground, fires at the player with an 81% chance each second. It is recycled when it
 * leaves the band x ∈ (-1.15, 1.15). A lethal player shot adds 100 points and updates the saved
 * high score and a saved extra-life counter; for ID 1 it may also drop a weapon item chosen by
 * status_map2. Jump and Attack run on InvokeRepeating, which OnEnable restarts and OnDisable
 * cancels.
 */
using UnityEngine;
using DG.Tweening;
using Assets.script;

public class enemyM2xanh : IEnemyBasic
{
    /// <summary>
    /// Origin of the short downward ground ray that tells standing from jumping.
    /// </summary>
    public Transform Boxdung;
    private Rigidbody2D _rigid;
    private RaycastHit2D _hit;
    private bool checkdown;
    /// <summary>
    /// Only an ID of 1 lets this enemy drop an item.
    /// </summary>
    public int ID;
    private Vector2 JumpE = new Vector2(0.5f, 4);
    public override void OnEnable()
    {
        base.OnEnable();
        if (_rigid == null)
        {
            _rigid = GetComponent<Rigidbody2D>();
        }

        // Enemies right of x = 0 face and hop left with (-0.5, 4), and the rest hop right, so each
        // heads toward the centre.
        if (transform.position.x > 0)
        {
            sprite.flipX = false;
            JumpE = new Vector2(-0.5f, 4);
        } else
        {
            sprite.flipX = true;
            JumpE = new Vector2(0.5f, 4);
        }

        checkdown = false;

        // Clears earlier schedules so re-enabling a pooled instance does not stack extra Jump and
        // Attack calls.
        CancelInvoke();

        // Both start at once (delay 0) and repeat every second.
        InvokeRepeating("Jump", 0, 1);
        InvokeRepeating("Attack", 0, 1);
    }

    public override void Update()
    {
        // This is the same band the Attack and item-drop checks use; outside it the enemy goes
        // back to the pool.
        if (transform.position.x < -1.15f || transform.position.x > 1.15f)
        {
            CancelInvoke();
            gameObject.Recycle();

        }
        // Casts a 0.01-unit ray straight down from Boxdung against the GroundMap2 mask; a hit
        // means the enemy is standing.
        _hit = Physics2D.Raycast(Boxdung.position, new Vector2(0, -0.01f), 0.01f, IPlayerController.Instance.GroundMap2);
        if (_hit.collider != null)
        {
            EnemyAni.Play("ngoi");
            checkdown = true;
        }
        else
        {
            EnemyAni.Play("nhay");
            checkdown = false;
        }
        base.Update();
    }

    private void Attack()
    {
        int rd = Random.Range(0, 100);
        // Random.Range(0, 100) gives 0–99, so rd <= 80 covers 81 values, an 81% chance, and only
        // while grounded.
        if (rd <= 80 && checkdown == true)
        {
            if (transform.position.x > -1.15f)
            {
                if (transform.position.x < 1.15f)
                {
                    Vector3 diff = IPlayerController.Instance.transform.position - transform.position;
                    // Atan2 gives the direction to the player in degrees; a player one unit left
                    // and one unit up gives 135.
                    float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
                    BulletMove bullet = IGameController.Instance.Bullet.Spawn().GetComponent<BulletMove>();
                    // The bullet starts half a unit above the enemy.
                    bullet.InitBulletMap2((transform.position + Vector3.up / 2), angle);
                }
            }
        }
        
    }
    private void Jump()
    {
        _rigid.velocity = JumpE;
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
        // The item drop runs before the shared death handling below, and only when HP is already
        // at or below zero and the enemy is inside the band.
        if(ID == 1)
        {
            if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
            {
                if (HpEnemy <= 0)
                {
                    if (transform.position.x > -1.15f)
                    {
                        if (transform.position.x < 1.15f)
                        {
                            // status_map2 of 1 drops ItemDanR, 2 or 4 drops ItemDanM and 5 drops
                            // ItemDanF; any other value drops nothing.
                            if (IGameController.Instance.status_map2 == 1)
                            {
                                GameObject item = IGameController.Instance.ItemDanR.Spawn(transform.position);
                                // The item pops in at 0.6 scale and grows to full size over one
                                // second.
                                item.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                                item.transform.DOScale(Vector3.one, 1);
                                // Horizontal speed equals the enemy's x coordinate, so x = 0.8
                                // gives 0.8 units per second to the right, with an upward speed of
                                // 4.
                                item.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.position.x, 4);
                            }     
                            
                            else if(IGameController.Instance.status_map2 == 2)
                            {
                                GameObject item = IGameController.Instance.ItemDanM.Spawn(transform.position);
                                item.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                                item.transform.DOScale(Vector3.one, 1);
                                item.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.position.x, 4);
                            }
                            else if (IGameController.Instance.status_map2 == 4)
                            {
                                GameObject item = IGameController.Instance.ItemDanM.Spawn(transform.position);
                                item.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                                item.transform.DOScale(Vector3.one, 1);
                                item.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.position.x, 4);
                            }
                            else if (IGameController.Instance.status_map2 == 5)
                            {
                                GameObject item = IGameController.Instance.ItemDanF.Spawn(transform.position);
                                item.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                                item.transform.DOScale(Vector3.one, 1);
                                item.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.position.x, 4);
                            }

                        }
                    }
                }
            }
        }
        // HP is tested before any base handling, so the kill registers on a player shot after HP
        // is already at or below zero; colliders that are not player shots never reach the base
        // handler.
        if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
        {
            if (HpEnemy <= 0)
            {
                IGameController.Instance.EnemyDieEffect.Spawn(transform.position, Quaternion.identity);
                SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.EnemyDie);
                IGameController.Instance.Score += 100;
                // MaxScore persists across sessions and is raised only when the current score
                // beats it.
                if (PlayerPrefs.GetInt("MaxScore", 0) < IGameController.Instance.Score)
                {
                    PlayerPrefs.SetInt("MaxScore", IGameController.Instance.Score);
                }
                // TangMang is a persisted points counter toward an extra life that grows by 100
                // per kill, so from zero, 30 kills of this enemy reach 3000.
                int value = PlayerPrefs.GetInt("TangMang", 0);
                value += 100;
                PlayerPrefs.SetInt("TangMang", value);
                if (PlayerPrefs.GetInt("TangMang", 0) >= 3000)
                {
                    // With Mang above 5 the counter is not reset, so it keeps growing and the
                    // bonus is tried again on each later kill.
                    if (IGameController.Instance.Mang <= 5)
                    {
                        IGameController.Instance.Mang = IGameController.Instance.Mang +  1;
                        IPlayerController.Instance.ShowMang();
                        PlayerPrefs.SetInt("TangMang", 0);
                        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.ThemMang);
                    }
                }
                gameObject.Recycle();
            }
            else
            {
                // Only non-lethal hits reach the base handler; the killing hit skips it.
                base.OnTriggerEnter2D(other);
            }
        }
    }
    private void OnDisable()
    {
        // Stops the repeating Jump and Attack calls while the instance is disabled.
        CancelInvoke();
    }
}
