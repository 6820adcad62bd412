/*
 * Runs a turret that opens when the player comes within half a screen width, measured horizontally
 * or, on level 3, vertically. It then fires at the player every time seconds, snapping its aim to
 * one of twelve fixed directions, each with its own animation. Once the player is more than half a
 * width past it, the turret closes and stays closed until it is enabled again. A player shot that
 * finds HpEnemy at or below zero spawns a blast and deactivates it before the base handler runs.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gun1 : IEnemyBasic
{
    public List<Transform> AttackPositions;
    public Sprite[] Sprites;
    public float time;

    private float CountTimeAttack;
    private float Angle;
    private Vector2 Direct;
    private bool isActive;
    /// <summary>
    /// isClose latches: once it is set, Update returns at once until OnEnable clears it.
    /// </summary>
    private bool isClose;
    public override void OnEnable()
    {
        isActive = false;
        isClose = false;
        EnemyAni.Play("Gun1_Close");
        base.OnEnable();
    }

    public override void Update()
    {
        if (isClose||IPlayerController.Instance==null)
        {
            return;
        }
        float distance;
        if (IGameController.Instance.level!=3)
        {
            // The distance is signed and positive when the player is past the gun (to the right,
            // or above on level 3); only that side closes the gun, and being far behind just
            // leaves it unopened.
            distance = IPlayerController.Instance.transform.position.x - transform.position.x;
        }
        else
        {
            distance = IPlayerController.Instance.transform.position.y - transform.position.y;
        }
        // For example, with size 5 and aspect 1.6 the half-width is 8, so the gun closes once the
        // player is more than 8 units ahead.
        if (distance > Camera.main.orthographicSize * Camera.main.aspect)
        {
            EnemyAni.Play("Gun1_Close");
            isClose = true;
        }
        else if (Mathf.Abs(distance) <= Camera.main.orthographicSize * Camera.main.aspect && !isActive)
        {
            EnemyAni.Play("Gun1_Open");
            isActive = true;
        }
        else if (isActive)
        {
            CountTimeAttack += Time.deltaTime;
            if (CountTimeAttack >= time)
            {
                CountTimeAttack = 0;
                StartCoroutine(CreateBullet());
            }
        }
        base.Update();
    }

    void CallAngle()
    {
        Direct = IPlayerController.Instance.transform.position - transform.position;
        // Atan2 returns -180 to 180 degrees; for example, a player at offset (3, 3) gives 45,
        // which falls in (15, 45], so the gun plays Gun1_5 and fires at 30.
        Angle = Mathf.Atan2(Direct.y, Direct.x) * Mathf.Rad2Deg;
        if (Angle > -15 && Angle <= 15)
        {
            EnemyAni.Play("Gun1_6");
            Angle = 0;
        }
        else
        if (Angle > 15 && Angle <= 45)
        {
            EnemyAni.Play("Gun1_5");
            Angle = 30;
        }
        else
        if (Angle > 45 && Angle <= 75)
        {
            EnemyAni.Play("Gun1_4");
            Angle = 60;
        }
        else
        if (Angle > 75 && Angle <= 105)
        {
            EnemyAni.Play("Gun1_3");
            Angle = 90;
        }
        else
        if (Angle > 105 && Angle <= 135)
        {
            EnemyAni.Play("Gun1_2");
            Angle = 115;
        }
        else
        if (Angle > 135 && Angle <= 160)
        {
            EnemyAni.Play("Gun1_1");
            Angle = 145;
        }
        else
        if (Angle > 160 || Angle <= -160)
        {
            EnemyAni.Play("Gun1_0");
            Angle = -180;
        }
        else
        if (Angle > -45 && Angle <= -15)
        {
            EnemyAni.Play("Gun1_7");
            Angle = -30;
        }
        else
        if (Angle > -75 && Angle <= -45)
        {
            EnemyAni.Play("Gun1_8");
            Angle = -60;
        }
        else
        if (Angle > -105 && Angle <= -75)
        {
            EnemyAni.Play("Gun1_9");
            Angle = -90;
        }
        else
        if (Angle > -135 && Angle <= -105)
        {
            EnemyAni.Play("Gun1_10");
            Angle = -110;
        }
        else
        if (Angle > -160 && Angle <= -135)
        {
            EnemyAni.Play("Gun1_11");
            Angle = -145;
        }
    }
    IEnumerator CreateBullet()
    {
        CallAngle();
        yield return new WaitForSeconds(0.2f);
        BulletMove bullet = IGameController.Instance.Bullet.Spawn().GetComponent<BulletMove>();
        // The bullet starts about 0.48 units (up / 2.1) above the pivot, 0.2 s after aiming, along
        // the angle fixed by CallAngle.
        bullet.InitBullet(transform.position + Vector3.up / 2.1f, Angle);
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
