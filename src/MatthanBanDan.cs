/*
 * Every 2.2 seconds it fires a Bullet from a quarter unit above itself, aimed at the player's
 * current position.
 */
using UnityEngine;

public class MatthanBanDan : IEnemyBasic
{
    float CountTimeAttack = 0;
    public override void Update()
    {
        CountTimeAttack += Time.deltaTime;
        if (CountTimeAttack >= 2.2f)
        {
            CountTimeAttack = 0;
            Attack();
        }
    }
    void Attack()
    {
        // Angle is in degrees: a player straight to the right gives 0, and one directly above
        // gives 90.
        var angle = Mathf.Atan2(IPlayerController.Instance.transform.position.y - transform.position.y, IPlayerController.Instance.transform.position.x - transform.position.x) * Mathf.Rad2Deg;
        BulletMove Bul = IGameController.Instance.Bullet.Spawn().GetComponent<BulletMove>();
        Bul.InitBulletMap2(transform.position + Vector3.up / 4, angle);
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
        base.OnTriggerEnter2D(other);
    }
}
