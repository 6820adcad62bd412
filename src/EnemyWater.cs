/*
 * Runs an enemy that surfaces and lobs a shell. The player counts as near when within 7 units,
 * measured vertically on level 3 and horizontally elsewhere. For every 5 seconds spent near, it
 * shows its attack sprite, turns its collider on and launches a shell that tweens up 3 units over
 * 1 s before bursting into three boss bullets. Two seconds after the launch it returns to the idle
 * sprite with its collider off, so its collider is on only during the attack window.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyWater : IEnemyBasic
{
    /// <summary>
    /// Sprites needs at least two entries: index 0 is idle and index 1 is attacking.
    /// </summary>
    public Sprite[] Sprites;
    private SpriteRenderer _spriteRenderer;
    public CircleCollider2D Collider2D;

    public float CountTimeAttack;
    public override void OnEnable()
    {
        base.OnEnable();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _spriteRenderer.sprite = Sprites[0];
        Collider2D = GetComponent<CircleCollider2D>();
        Collider2D.enabled = false;
    }
 
    public override void Update()
    {
        float distance;
        if (IGameController.Instance.level != 3)
        {
            distance = Mathf.Abs(transform.position.x - IPlayerController.Instance.transform.position.x);
        }
        else
        {
            distance = Mathf.Abs(transform.position.y - IPlayerController.Instance.transform.position.y);
        }
        if (distance <= 7)
        {
            CountTimeAttack += Time.deltaTime;
            if (CountTimeAttack >= 5)
            {
                CountTimeAttack = 0;
                StartCoroutine(Attack());
            }
        }
    }
    IEnumerator Attack()
    {
        _spriteRenderer.sprite = Sprites[1];
        Collider2D.enabled = true;
        yield return new WaitForSeconds(0.5f);
        GameObject shell = IGameController.Instance.BuletEnemyWater.Spawn(transform.position + Vector3.up);
        shell.transform.DOMoveY((shell.transform.position.y + 3), 1).OnComplete(() =>
        {
            shell.Recycle();
            IGameController.Instance.EffectNoCau.Spawn(shell.transform.position);
            GameObject bullet1 = IGameController.Instance.Boss1Bullet.Spawn(shell.transform.position);
            // The three bullets leave the shell's final position moving left (-3.2, 1), straight
            // up (0, 1) and right (3.2, 1).
            bullet1.GetComponent<Rigidbody2D>().velocity = new Vector2(-3.2f, 1);
            GameObject bullet2 = IGameController.Instance.Boss1Bullet.Spawn(shell.transform.position);
            bullet2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 1);
            GameObject bullet3 = IGameController.Instance.Boss1Bullet.Spawn(shell.transform.position);
            bullet3.GetComponent<Rigidbody2D>().velocity = new Vector2(3.2f, 1);
        });
        // These 2 s span the 1 s shell tween plus a margin before the enemy hides again.
        yield return new WaitForSeconds(2);
        _spriteRenderer.sprite = Sprites[0];
        Collider2D.enabled = false;
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
        base.OnTriggerEnter2D(other);
        if (HpEnemy <= 0)
        {
            IGameController.Instance.EnemyDieEffect.Spawn(transform.position).GetComponent<Rigidbody2D>().velocity = new Vector2(1, 4);
            gameObject.SetActive(false);
        }
    }
}
