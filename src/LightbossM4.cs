/*
 * Runs base hit handling first. If a player bullet leaves HpEnemy at zero or below, it spawns an
 * explosion half a unit lower. Then it either increments the controller's sinhboss counter or,
 * once that counter is 2 or more, spawns BossStateM4, and finally deactivates itself.
 */
using UnityEngine;

public class LightbossM4 : IEnemyBasic
{
    public override void OnTriggerEnter2D(Collider2D other)                        ///xu ly khi trung dan
    {                                      
        base.OnTriggerEnter2D(other);
        if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
        {
            if(HpEnemy<=0)
            {
            IGameController.Instance.EffectNoCau.Spawn(this.transform.position+new Vector3(0,-0.5f,0));
            if(IGameController.Instance.sinhboss<2)
                IGameController.Instance.sinhboss++;
            else
            IGameController.Instance.BossStateM4.Spawn();
            this.gameObject.SetActive(false);
            }
        }

    }
    
}
