/*
 * Drives an enemy that stays hidden at zero scale for Time seconds after it is enabled. It then
 * appears, walks one unit toward x = 0, fires two aimed bullets and walks five more units before
 * deactivating. OnDisable puts it back at the position recorded in Start and kills its tweens, so
 * a re-enabled instance starts from the same spot.
 */
using Assets.script;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemyState4 : IEnemyBasic
{
    /// <summary>
    /// Recorded once in Start and restored on every disable.
    /// </summary>
    Vector3 post;
    public string Run;
    public string Attack;

    /// <summary>
    /// Seconds of hidden delay before the enemy appears; inside this class the name refers to this
    /// field, not to Unity's Time class.
    /// </summary>
    public float Time;

    public override void OnEnable()
    {
        transform.localScale = Vector3.zero;
        base.OnEnable();
        StartCoroutine(Xuly());
    }
    public override void Start()
    {
        post = transform.position;
    }
    IEnumerator Xuly()
    {
        yield return new WaitForSeconds(Time);
        EnemyAni.Play(Run);
        transform.localScale = Vector3.one;

        // The side of x = 0 decides both direction and sprite flip; at exactly x = 0 neither
        // branch runs, so the enemy neither moves nor flips.
        if (transform.position.x > 0)
        {
            transform.DOLocalMoveX(transform.position.x + -1, 1).SetEase(Ease.Linear).OnComplete(() =>
            {
                EnemyAni.Play(Attack);
            });
            GetComponent<SpriteRenderer>().flipX = false;
        }
        else if (transform.position.x < 0)
        {
            transform.DOLocalMoveX(transform.position.x + 1, 1).SetEase(Ease.Linear).OnComplete(() =>
             {
                 EnemyAni.Play(Attack);
             });
            GetComponent<SpriteRenderer>().flipX = true;
        }
        // Called right after the tween starts, so the 3-second delay in CreateBullet overlaps the
        // 1-second walk.
        EnemyDoAttack();
    }

    void EnemyDoAttack()
    {
        StartCoroutine(CreateBullet());
    }
    IEnumerator CreateBullet()
    {
        yield return new WaitForSeconds(3);
        Vector3 Direct = IPlayerController.Instance.transform.position - transform.position;
        float Angle = Mathf.Atan2(Direct.y, Direct.x) * Mathf.Rad2Deg;
        BulletMove bullet = IGameController.Instance.Bullet.Spawn().GetComponent<BulletMove>();
        // Each shot is rotated 10 degrees counterclockwise from the direct line to the player, so
        // a player straight to the right (0°) gets a 10° shot.
        Angle += 10;
        bullet.InitBulletMap2(transform.position, Angle);
        // The second shot reads the player's position again, so it aims where the player is one
        // second later.
        yield return new WaitForSeconds(1);

        Vector3 Direct2 = IPlayerController.Instance.transform.position - transform.position;
        float Angle2 = Mathf.Atan2(Direct2.y, Direct2.x) * Mathf.Rad2Deg;
        BulletMove bullet2 = IGameController.Instance.Bullet.Spawn().GetComponent<BulletMove>();
        Angle2 += 10;
        bullet2.InitBulletMap2(transform.position, Angle2);
        yield return new WaitForSeconds(1);

        EnemyAni.Play(Run);
        // Keeps walking the same way as on entry, 5 units over 6 seconds, then deactivates; at x =
        // 0 neither branch runs and the enemy stays active.
        if (transform.position.x > 0)
        {
            transform.DOLocalMoveX(transform.position.x + -5, 6).SetEase(Ease.Linear).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }
        else if (transform.position.x < 0)
        {
            transform.DOLocalMoveX(transform.position.x + 5, 6).SetEase(Ease.Linear).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }
    }
    private void OnDisable()
    {
        transform.position = post;
        // Kills any walk tween so a pending OnComplete does not run later.
        transform.DOKill();
    }
}
