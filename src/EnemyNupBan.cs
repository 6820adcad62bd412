/*
 * Runs a stationary shooter that fires while the player is within 8 units horizontally. For every
 * 2 seconds spent in range, it turns toward the player's side, plays its shooting animation and,
 * 0.55 s after the timer fires, spawns a BulletMove shot left or right.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyNupBan : IEnemyBasic
{
    public float CountTimeAttack;
    private float Angle;
    public bool IsFacingRight = true;
    public override void Update()
    {
        if (Mathf.Abs(transform.position.x - IPlayerController.Instance.transform.position.x) <= 8)
        {
            // The timer only advances while the player is in range and is not reset when they
            // leave, so time already built up carries over.
            CountTimeAttack += Time.deltaTime;
            if (CountTimeAttack >= 2)
            {
                CountTimeAttack = 0;
                StartCoroutine(Attack());
            }
        }
        base.Update();
    }
    private IEnumerator Attack()
    {
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(CreateBullet());
    }
    IEnumerator CreateBullet()
    {
        if (transform.position.x > IPlayerController.Instance.transform.position.x)
        {
            if (IsFacingRight == true)
            {
                IsFacingRight = false;
                // Facing and Angle change only when the player switches sides; with IsFacingRight
                // starting true, Angle starts at 0, which fires to the right.
                sprite.flipX = false;
                Angle = 180;
            }
        }
        else
        {
            if (IsFacingRight == false)
            {
                IsFacingRight = true;
                sprite.flipX = true;
                Angle = 0;
            }
        }
        EnemyAni.Play("StatusDungBan");
        yield return new WaitForSeconds(0.25f);
        BulletMove bullet = IGameController.Instance.Bullet.Spawn().GetComponent<BulletMove>();
        // The bullet starts 0.4 units (up / 2.5) above the enemy.
        bullet.InitBullet(Vector3.up / 2.5f + transform.position, Angle);
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
        // The base handler is never called, so HP stays at MaxHpEnemy; at zero the first player
        // shot disables it.
        if (HpEnemy <= 0 && (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF"))
        {
            IGameController.Instance.EffectEnemy2Die.Spawn(transform.position).GetComponent<Rigidbody2D>().velocity = new Vector2(1, 4);
            gameObject.SetActive(false);
        }
    }
}
