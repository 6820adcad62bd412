/*
 * Runs a boss-mounted gun that starts firing 4 s after it is enabled and then fires every 3 s.
 * Each volley plays the open animation named by GunBossOpen, spawns three boss bullets with
 * horizontal velocities -3.2, 0 and 3.2, and switches back to the GunBossClose animation 1.8 s
 * later. Disabling the gun cancels the repeating call.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gun_BossMap2 : IEnemyBasic
{
    public string GunBossClose;
    public string GunBossOpen;
    public override void OnEnable()
    {
        base.OnEnable();
        EnemyAni.Play(GunBossClose);
        // InvokeRepeating looks up BanDan by its name string, and OnDisable cancels it, so
        // re-enabling starts one fresh schedule rather than stacking a second one.
        InvokeRepeating("BanDan", 4, 3);
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();       
    }
    private void BanDan()
    {
        EnemyAni.Play(GunBossOpen);
        GameObject bullet1 =IGameController.Instance.Boss1Bullet.Spawn(transform.position);
        bullet1.GetComponent<Rigidbody2D>().velocity = new Vector2(-3.2f, 0);
        GameObject bullet2 = IGameController.Instance.Boss1Bullet.Spawn(transform.position);
        bullet2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        GameObject bullet3 = IGameController.Instance.Boss1Bullet.Spawn(transform.position);
        bullet3.GetComponent<Rigidbody2D>().velocity = new Vector2(3.2f, 0);
        StartCoroutine(SetAnimation());
    }
    IEnumerator SetAnimation()
    {
        yield return new WaitForSeconds(1.8f);
        EnemyAni.Play(GunBossClose);
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
        base.OnTriggerEnter2D(other);
        if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
        {
            if (HpEnemy <= 0)
            {
                IGameController.Instance.EffectNoCau.Spawn(transform.position+ new Vector3(0, -0.5f,0));
                gameObject.SetActive(false);
            }
        }      
    }
    private void OnDisable()
    {
        CancelInvoke();
    }
}
