/*
 * Drives a tank that rolls in to one unit left of the camera's x over 7 seconds, then plays its
 * attack animation and fires a BuletDo bullet every 0.8 seconds while it lives. Its death lifts
 * the camera pause set by SpwanTank.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.script;
using DG.Tweening;

public class TankSt5 : IEnemyBasic
{
    public override void OnEnable()
    {
        base.OnEnable();
        EnemyAni.Play("TankSt5");
        StopCoroutine("BanDan");
        // The target x is read once, when the tween starts.
        transform.DOMoveX(Camera.main.transform.position.x - 1, 7).SetEase(Ease.Linear).OnComplete(() =>
        {
            EnemyAni.Play("Attack");
            StartCoroutine(BanDan());
        });
    }
    
    IEnumerator BanDan()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.8f);
            BulletMove bullet = IGameController.Instance.BuletDo.Spawn().GetComponent<BulletMove>();
            // Each bullet leaves 1.2 units left and 0.6 up from the tank at angle -150.
            bullet.InitBullet(transform.position + new Vector3(-1.2f, 0.6f, 0), -150);
        }
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
        {
            // HP is tested before the base handler runs, so death shows on a player shot after HP
            // has already reached zero.
            if (HpEnemy <= 0)
            {
                IGameController.Instance.EffectNoCau.Spawn(transform.position + Vector3.up / 2);
                SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.EnemyDie, 1);
                IGameController.Instance.CameraPause = false;
                StopCoroutine("BanDan");
                // Kills the move tween so its OnComplete callback does not run after death.
                transform.DOKill();
                gameObject.Recycle();
            }
        }
        base.OnTriggerEnter2D(other);
    }
    void mg()
    {
        // Repeats what the move tween's completion callback does.
        EnemyAni.Play("Attack");
        StartCoroutine(BanDan());
    }
}
