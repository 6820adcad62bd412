/*
 * Fires a bullet at the player every 4 seconds that the player spends within 5 units horizontally.
 * CreateBullet aims with CallAngle and then takes a bullet from the Boss2bullet pool.
 */
using UnityEngine;
using PathologicalGames;
public class BoxBoss7Attk : IEnemyBasic
{
    public float Angle;
    public Vector2 Direct;
    public bool IsFacingRight = true;
    public float CountTimeAttack;
    public override void OnEnable()
    {
        base.OnEnable();
    }
    public override void Update()
    {
        // Only the x gap counts, so a player high above or below still counts as in range.
        float Distance = Mathf.Abs(transform.position.x - IPlayerController.Instance.transform.position.x);
        if(Distance <= 5)
        {
            CountTimeAttack += Time.deltaTime;
            // The timer is not cleared when the player leaves range, so time already gathered
            // carries over.
            if(CountTimeAttack >= 4)
            {
                CountTimeAttack = 0;
                CreateBullet();
            }
        }
        base.Update();
    }
    void CallAngle()
    {
        Direct = (IPlayerController.Instance.transform.position - transform.position);
        // For example, a Direct of (3, 3) gives 45 degrees, and a player straight above gives 90.
        Angle = Mathf.Atan2(Direct.y, Direct.x) * Mathf.Rad2Deg;

    }
    void CreateBullet()
    {
        CallAngle();
        BulletMove Bul = IGameController.Instance.Boss2bullet.Spawn().GetComponent<BulletMove>();
        // The bullet appears half a unit above the boss, but the angle was measured from the
        // boss's own position.
        Bul.InitBullet((Vector3.up /2 + transform.position),Angle);
    }
}
