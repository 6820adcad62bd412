/*
 * Runs a stationary boss with two guns. While the player is within 6 units on x it cycles its
 * CuaMap7 animator: Idle from 3 seconds into the cycle, then Attack at 8 seconds, when it also
 * spawns one to three EnemyPrefab copies half a second apart. A lethal player shot deactivates the
 * boss and both guns, with an explosion at each gun that is still active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.script;

public class BossState7Controll : IEnemyBasic
{
    public GameObject Gun1;
    public GameObject Gun2;
    public float CountTimeAttack;

    public GameObject EnemyPrefab;
    public Animator CuaMap7;

    public override void OnEnable()
    {
        base.OnEnable();
        this.Gun1.SetActive(true);
        this.Gun2.SetActive(true);
        CuaMap7.Play("Idle");
    }
    public override void Update()
    {
        base.Update();
        float Distance = Mathf.Abs(transform.position.x - IPlayerController.Instance.transform.position.x);
        if (Distance <= 6)
        {
            // The counter only advances while the player is in range and keeps its value when they
            // leave; its inspector value sets where the first cycle starts.
            CountTimeAttack += Time.deltaTime;
            if (CountTimeAttack >= 8)
            {
                CountTimeAttack = 0;
                CuaMap7.Play("Attack");
                StartCoroutine(CreatEnemy());
            }else if(CountTimeAttack >= 3)
            {
                CuaMap7.Play("Idle");
            }
        }
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
        // HP is tested before the base handler runs, so the kill shows on a player shot after HP
        // has already reached zero.
        if (HpEnemy <= 0 && (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF"))
        {
            IGameController.Instance.EffectNoCau.Spawn(transform.position);
            if(this.Gun1.activeInHierarchy)
            {
                IGameController.Instance.EffectNoCau.Spawn(this.Gun1.transform.position);
            }
            if (this.Gun2.activeInHierarchy)
            {
                IGameController.Instance.EffectNoCau.Spawn(this.Gun2.transform.position);
            }
            this.Gun1.SetActive(false);
            this.Gun2.SetActive(false);
            gameObject.SetActive(false);
        }
        base.OnTriggerEnter2D(other);
    }
    IEnumerator CreatEnemy()
    {
        // Integer Random.Range excludes its upper bound, so this yields 1, 2 or 3.
        int slg = Random.Range(1, 4);
        for (int i = 1; i <= slg; i++)
        {
            yield return new WaitForSeconds(0.5f);
            EnemyPrefab.Spawn(transform.position + Vector3.left / 2 + Vector3.down);
        }
    }
}
