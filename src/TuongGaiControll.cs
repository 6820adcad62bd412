/*
 * A spike wall that plays Idle on enable and Attack every frame the player is within 2 units
 * horizontally. It dies only to the listed bullet tags once its HP is at or below zero.
 */
using UnityEngine;
using PathologicalGames;
public class TuongGaiControll : IEnemyBasic
{
  public override void OnEnable()
    {
        base.OnEnable();
        EnemyAni.Play("Idle");
    }
    public override void Update()
    {
        float Distance = Mathf.Abs(transform.position.x - IPlayerController.Instance.transform.position.x);
        // Nothing sets Idle here, so the animation is left as it is when the player moves away.
        if(Distance <= 2)
        {
           EnemyAni.Play("Attack"); 
        }
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
       // HP is read before the base handler runs, and only these five tags end the wall.
       if(HpEnemy <= 0 && (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF"))
       {
           // Two blasts mark the points 2 units and 1 unit above the wall, and the death sound
           // plays once for each.
           IGameController.Instance.EffectNoCau.Spawn(transform.position + Vector3.up * 2);
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.EnemyDie,1);
           IGameController.Instance.EffectNoCau.Spawn(transform.position + Vector3.up);
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.EnemyDie,1);
           this.gameObject.SetActive(false);
       }
       base.OnTriggerEnter2D(other);
    }
   
}
