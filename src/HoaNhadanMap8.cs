/*
 * A flower enemy that plays Attack on a random interval of 2 to 3 s while the player is within 5
 * units. It falls back to Idle one second into each cycle. CreateBullet aims a bullet from the
 * buletHoaNhaDan pool at the player.
 */
using UnityEngine;
using PathologicalGames;
public class HoaNhadanMap8 : IEnemyBasic
{

    public float Angle;
    public Vector2 Direct;
    public float CountTimeAttack;
    float TimeAttack;
    public override void Start()
    {
        base.Start();
        // The float overload, so the interval is 2 to 3 s.
        TimeAttack = Random.Range(2f,3f);
    }
    public override void Update()
    {
        // Uses straight-line distance, so vertical distance counts here too.
        float Distance = Vector3.Distance(transform.position, IPlayerController.Instance.transform.position);
        if (Distance <= 5f)
        {
            CountTimeAttack += Time.deltaTime;
            // With TimeAttack at 2.5, Idle is replayed each frame from 1 s and Attack fires at 2.5
            // s. The value is fixed once in Start.
            if(CountTimeAttack >= TimeAttack)
            {
                CountTimeAttack = 0;
                EnemyAni.Play("Attack");
            }else if(CountTimeAttack >= 1)
            {
                EnemyAni.Play("Idle");
            }
        }
        base.Update();
    }
    void CallAngle()
    {
        Direct = (IPlayerController.Instance.transform.position - transform.position);
        Angle = Mathf.Atan2(Direct.y, Direct.x) * Mathf.Rad2Deg;

    }
    void CreateBullet()
    {
        CallAngle();
        BulletMove Bul = IGameController.Instance.buletHoaNhaDan.Spawn().GetComponent<BulletMove>();
        // The bullet starts at the flower's own position, which is the point the angle was
        // measured from.
        Bul.InitBullet(transform.position, Angle);
    }
}
