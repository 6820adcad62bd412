/*
 * A spawner that plays Attack every 4 s while the player is within 8 units horizontally, and Idle
 * from 1 s into each cycle. CreatQuai spawns the Enemyboss8 prefab at the spawner with no
 * rotation.
 */
using UnityEngine;
using PathologicalGames;
public class SinhQuai8 : IEnemyBasic
{
    public GameObject Enemyboss8;
    float CountTimeAttack;
    public override void Start()
    {
        base.Start();
    }
    public override void Update()
    {
        
        float Distance = Mathf.Abs(transform.position.x - IPlayerController.Instance.transform.position.x);
        if (Distance <= 8)
        {
            // Time out of range is not counted, and the timer holds its value until the player
            // returns.
            CountTimeAttack += Time.deltaTime;
            // The sequence is Attack at 4 s, a reset to 0, then Idle again from 1 s.
            if (CountTimeAttack >= 4)
            {
                CountTimeAttack = 0;
                EnemyAni.Play("Attack");

            }
            else if (CountTimeAttack >= 1)
            {
                EnemyAni.Play("Idle");
            }
        }
        base.Update();
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
        base.OnTriggerEnter2D(other);
    }
    void CreatQuai()
    {
        Enemyboss8.Spawn(transform.position,Quaternion.identity);
    }
    
}
