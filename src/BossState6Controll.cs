/*
 * Drives a boss that waits idle until the player comes within 7 units on x, then loops forever: it
 * walks for 5 seconds, turns around and plays two attack animations 0.3 seconds apart. Update acts
 * on the Sts state, while the BossRun and NemDan coroutines change that state and start each other
 * in turn. The localScale field mirrors the sprite's facing and picks both the walking direction
 * and the side projectiles leave from. A player shot that leaves HP at or below zero explodes the
 * boss, scales the CuaMap6 door flat and deactivates the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.script;
using DG.Tweening;

public class BossState6Controll : IEnemyBasic
{
    Vector3 vitri = Vector3.zero;
    public GameObject DanBoss6;
    [SerializeField] private float speed;
    private bool check;
    private Vector3 localScale;
    enum Status
    {
        Run,
        Idle,
        Attk,
    }
    Status Sts;
    private void Awake()
    {
        // Captured once here and not restored in OnEnable, so a facing flipped by BossRun stays
        // after the boss is re-enabled.
        localScale = transform.localScale;
    }
    public override void OnEnable()
    {
        base.OnEnable();
        Sts = Status.Idle;
        EnemyAni.Play("Idle");
        transform.localPosition = new Vector3(90.97f, -1.61f);
    }
    public override void Update()
    {
        switch(Sts)
        {
            case Status.Attk:
                break;
            case Status.Idle:
                float Distance = Mathf.Abs(transform.position.x - IPlayerController.Instance.transform.position.x);
                if(Distance <= 7)
                {
                    // BossRun sets Sts to Run before its first yield, so the Idle branch is left
                    // at once and this coroutine is not started again next frame.
                    StartCoroutine(BossRun());
                }
                break;
            case Status.Run:
                EnemyAni.Play("Run");
                // Positive x scale walks left and negative walks right, matching the flip done in
                // BossRun.
                if(localScale.x > 0)
                {
                    transform.Translate(Vector3.left * Time.deltaTime * speed);
                }
                else
                {
                    transform.Translate(Vector3.right * Time.deltaTime * speed);
                }
                break;
            default: EnemyAni.Play("Idle");
                break;
        }
    }
    IEnumerator BossRun()
    {
        Sts = Status.Run;
        yield return new WaitForSeconds(5f);
        // Negating x turns the sprite and also reverses the walk direction for the next Run phase.
        localScale = new Vector3(-localScale.x, localScale.y, localScale.z);
        transform.localScale = localScale;
        Sts = Status.Attk;

        StartCoroutine(NemDan());
    }
    IEnumerator NemDan()
    {
        yield return new WaitForSeconds(0.3f);
        EnemyAni.Play("Attack", -1, 0);


        yield return new WaitForSeconds(0.3f);
        EnemyAni.Play("Attack", -1, 0);

        yield return new WaitForSeconds(0.3f);
        // Hands control back to BossRun, so each cycle lasts 5 + 0.9 seconds: run, flip, then
        // three 0.3-second waits around the two attack plays.
        StartCoroutine(BossRun());
    }

    void EventNemdan()
    {
        // Fires toward the side the boss faces. With a negative scale it faces right, so the
        // projectile spawns one unit right and two up and moves right at 5 units per second;
        // otherwise it uses the mirrored offset and speed.
        if (localScale.x < 0)
        {
            Rigidbody2D _rigid = DanBoss6.Spawn(transform.position + new Vector3(1, 2, 1)).GetComponent<Rigidbody2D>();
            _rigid.velocity = new Vector2(5, 0);
        }
        else
        {
            Rigidbody2D _rigid = DanBoss6.Spawn(transform.position + new Vector3(-1, 2, 1)).GetComponent<Rigidbody2D>();
            _rigid.velocity = new Vector2(-5, 0);
        }
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
        // The base handler runs before the HP check, so the check sees whatever that handler
        // changed on this same hit.
        base.OnTriggerEnter2D(other);
        if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
        {
            if (HpEnemy <= 0)
            {
                SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.BossNo);
                IGameController.Instance.EffectNoCau.Spawn(transform.position + Vector3.up);
                IGameController.Instance.EffectNoCau.Spawn(transform.position + Vector3.up *2);
                IGameController.Instance.CuaMap6.transform.DOScaleY(0, 0.3f);
                gameObject.SetActive(false);
            }
        }
    }
}
