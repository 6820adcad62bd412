/*
 * Drives a stationary cannon that fires a BuletDo bullet at angle 180 every 2 seconds while the
 * player is within 7 units (on y in level 3, on x otherwise), and deactivates after a lethal
 * player shot.
 */
using Assets.script;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemyPhaoSt5 : IEnemyBasic
{
    public float CountTimeAttack;

    public override void Update()
    {
        float Distance;
        if(IGameController.Instance.level != 3)
        {
            Distance = Mathf.Abs(transform.position.x - IPlayerController.Instance.transform.position.x);
        }
        else
        {
            Distance = Mathf.Abs(transform.position.y - IPlayerController.Instance.transform.position.y);
        }

        if (Distance <= 7f)
        {
            // The counter pauses rather than resets when the player leaves range.
            CountTimeAttack += Time.deltaTime;
            if(CountTimeAttack >= 2)
            {
                CountTimeAttack = 0;
                StartCoroutine(BanDan());
            }
        }
        base.Update();
    }
    IEnumerator BanDan()
    {
        // Layer -1 with normalized time 0 restarts the firing animation from its first frame on
        // every shot.
        EnemyAni.Play("Ban", -1, 0);
        // The bullet appears 0.15 seconds after the animation starts, half a unit left of and 0.9
        // above the cannon.
        yield return new WaitForSeconds(0.15f);
        BulletMove bullet = IGameController.Instance.BuletDo.Spawn().GetComponent<BulletMove>();
        bullet.InitBullet(transform.position + new Vector3(-0.5f, 0.9f, 0), 180);
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
        // HP is tested before the base handler runs, so the cannon dies on a player shot after HP
        // has already reached zero.
        if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
        {
            if (HpEnemy <= 0)
            {
                IGameController.Instance.EffectNoCau.Spawn(transform.position + Vector3.up / 2);
                SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.EnemyDie);
                gameObject.SetActive(false);
            }
        }
        base.OnTriggerEnter2D(other);
    }
}
