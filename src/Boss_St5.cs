/*
 * Runs a boss that fires a volley of five bullets when enabled. Then, every 12 seconds, it
 * vanishes for 3 seconds and reappears 2.5 units to one side, alternating right and left, and
 * fires a new volley each time. Each bullet is a pooled Bulet_BossSt5 sent along a four-point
 * DOTween path that drops down and then sweeps across. A player shot that leaves HP at or below
 * zero explodes the boss and the CuaState5 object, hides that object and returns the boss to its
 * pool.
 */
using Assets.script;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss_St5 : IEnemyBasic
{
    /// <summary>
    /// False means the next reappearance moves right and true means left; OnEnable does not reset
    /// it.
    /// </summary>
    bool check;

    public override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(AttackBoss());
        StartCoroutine(Boss());
    }

    IEnumerator Boss()
    {
        while(true)
        {
            // Each loop is 9 seconds visible plus 3 seconds hidden at zero scale.
            yield return new WaitForSeconds(9f);
            if(!check)
            {
                transform.localScale = Vector3.zero;
                yield return new WaitForSeconds(3f);
                EnemyAni.Play("Open");
                transform.localScale = Vector3.one;
                transform.position = new Vector3(transform.position.x + 2.5f, transform.position.y, transform.position.z);
                // A volley takes 5 × 0.8 = 4 seconds, so it ends well before the next 9-second
                // wait is over.
                StartCoroutine(AttackBoss());
                check = true;
            }
            else
            {
                transform.localScale = Vector3.zero;
                yield return new WaitForSeconds(3f);
                EnemyAni.Play("Open");
                transform.localScale = Vector3.one;
                transform.position = new Vector3(transform.position.x - 2.5f, transform.position.y, transform.position.z);
                StartCoroutine(AttackBoss());
                check = false;
            }
        }
    }
    IEnumerator AttackBoss()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.8f);
            GameObject obj = IGameController.Instance.Bulet_BossSt5.Spawn();
            // Even shots (0, 2, 4) go left and then sweep right, and odd shots (1, 3) mirror that,
            // so the volley alternates sides.
            if(i%2 ==0)
            {
                // For a boss at (10, 0) the path is (10, 0), (6, 0), (6, -3.5), (21, -3.5): 4
                // left, 3.5 down, then 15 right, covered linearly over 10 seconds in total.
                Vector3[] B1 = new Vector3[4];
                B1[0] = transform.position;
                B1[1] = new Vector3(B1[0].x - 4, B1[0].y, B1[0].z);
                B1[2] = new Vector3(B1[1].x, B1[1].y - 3.5f, B1[1].z);
                B1[3] = new Vector3(B1[2].x + 15, B1[2].y, B1[2].z);
                obj.transform.position = B1[0];
                obj.transform.DOPath(B1, 10, PathType.Linear);
            }
            else
            {
                Vector3[] B2 = new Vector3[4];
                B2[0] = transform.position;
                B2[1] = new Vector3(B2[0].x + 4, B2[0].y, B2[0].z);
                B2[2] = new Vector3(B2[1].x, B2[1].y - 3.5f, B2[1].z);
                B2[3] = new Vector3(B2[2].x - 15, B2[2].y, B2[2].z);
                obj.transform.position = B2[0];
                obj.transform.DOPath(B2, 10, PathType.Linear);
            }
        }
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
        // The base handler runs first, so the HP check sees the result of this hit.
        base.OnTriggerEnter2D(other);
        if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
        {
            if (HpEnemy <= 0)
            {
                SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.BossNo);
                IGameController.Instance.EffectNoCau.Spawn(IGameController.Instance.CuaState5.transform.position);
                IGameController.Instance.EffectNoCau.Spawn(transform.position + new Vector3(0.2f, 0.5f, 0));
                IGameController.Instance.EffectNoCau.Spawn(transform.position + new Vector3(0.2f, -0.5f, 0));
                IGameController.Instance.EffectNoCau.Spawn(transform.position + new Vector3(-0.2f, 0.5f, 0));
                IGameController.Instance.EffectNoCau.Spawn(transform.position + new Vector3(-0.2f, -0.5f, 0));
                IGameController.Instance.CuaState5.SetActive(false);
                gameObject.Recycle();
            }
        }
    }
}
