/*
 * Runs a turret that rises from the ground, scaling y from 0 to 1 over 0.5 s, when the player is
 * within half a screen width. It then fires a three-shot burst every 2.2 s. It shoots only to the
 * upper left and left: angles in (105, 160], or beyond 160 in either direction, snap to 120, 150
 * or -180, and any other angle fires nothing. Once the player is within one unit of half a width
 * past it, it shrinks and deactivates.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gun2 : IEnemyBasic
{
    private float Angle;
    private Vector2 Direct;
    private float CountTimeAttack;
    private bool isClose;
    private bool isActive;

    public override void OnEnable()
    {
        // The turret starts flattened so that the rise tween in Update grows it from zero height.
        transform.localScale = new Vector3(1, 0, 1);
        isClose = false;
        isActive = false;
        base.OnEnable();      
    }

    public override void Update()
    {
        if (isClose||IPlayerController.Instance==null)
        {
            return;
        }
        float distance;
        if (IGameController.Instance.level != 3)
        {
            distance = IPlayerController.Instance.transform.position.x - transform.position.x;
        }
        else
        {
            distance = IPlayerController.Instance.transform.position.y - transform.position.y;
        }
        // The turret retracts one unit before the open range ends; for example, with a half-width
        // of 8 it retracts once the player is 7 or more units past it, and the deactivation
        // happens in the tween's completion callback.
        if (distance >= Camera.main.orthographicSize * Camera.main.aspect - 1)
        {
            transform.DOScaleY(0, 0.5f).OnComplete(() => { gameObject.SetActive(false); });
            isClose = true;
        }
        else if (Mathf.Abs(distance) <= Camera.main.orthographicSize * Camera.main.aspect && !isActive)
        {
            transform.DOScaleY(1, 0.5f);
            isActive = true;
        }
        else if (isActive)
        {
            CountTimeAttack += Time.deltaTime;
            if (CountTimeAttack >= 2.2f)
            {
                CountTimeAttack = 0;
                StartCoroutine(Attack());
            }
        }


    }
    /// <summary>
    /// Three CreateBullet coroutines start 0.2 s apart, and each aims when it starts and fires 0.2
    /// s later, so a burst's shots leave at about 0.4, 0.6 and 0.8 s.
    /// </summary>
    IEnumerator Attack()
    {
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(CreateBullet());
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(CreateBullet());
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(CreateBullet());
    }
    IEnumerator CreateBullet()
    {
        Direct = IPlayerController.Instance.transform.position - transform.position;
        Angle = Mathf.Atan2(Direct.y, Direct.x) * Mathf.Rad2Deg;
        // -180 points left just like 180; with the player to the right or below, no branch matches
        // and no bullet is spawned.
        if (Angle > 105 && Angle <= 135)
        {
            EnemyAni.Play("Gun2_2");
            Angle = 120;
            yield return new WaitForSeconds(0.2f);
            BulletMove bullet = IGameController.Instance.Bullet.Spawn().GetComponent<BulletMove>();
            // The bullet starts 0.5 units above the pivot.
            bullet.InitBullet(transform.position + Vector3.up / 2, Angle);
        }
        else
        if (Angle > 135 && Angle <= 160)
        {
            EnemyAni.Play("Gun2_1");
            Angle = 150;
            yield return new WaitForSeconds(0.2f);
            BulletMove bullet = IGameController.Instance.Bullet.Spawn().GetComponent<BulletMove>();
            bullet.InitBullet(transform.position + Vector3.up / 2, Angle);
        }
        else
        if (Angle > 160 || Angle <= -160)
        {
            EnemyAni.Play("Gun2");
            Angle = -180;
            yield return new WaitForSeconds(0.2f);
            BulletMove bullet = IGameController.Instance.Bullet.Spawn().GetComponent<BulletMove>();
            bullet.InitBullet(transform.position + Vector3.up / 2, Angle);
        }
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
        {
            if (HpEnemy <= 0)
            {
                IGameController.Instance.EffectNoCau.Spawn(transform.position);
                gameObject.SetActive(false);
            }
        }
        base.OnTriggerEnter2D(other);
    }
}
