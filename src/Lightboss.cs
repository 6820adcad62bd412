/*
 * Runs base hit handling first. If a player bullet leaves HpEnemy at zero or below, it spawns an
 * explosion half a unit lower. Then it either increments the controller's sinhboss counter or,
 * once that counter is 3 or more, spawns BossTronMap2, and finally deactivates itself.
 */
using UnityEngine;

public class Lightboss : IEnemyBasic
{
    public override void OnTriggerEnter2D(Collider2D other)                        ///xu ly khi trung dan
    {                                      
        base.OnTriggerEnter2D(other);
        if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
        {
            if(HpEnemy<=0)
            {
            IGameController.Instance.EffectNoCau.Spawn(this.transform.position+new Vector3(0,-0.5f,0));
            if(IGameController.Instance.sinhboss<3)
                IGameController.Instance.sinhboss++;
            else
            IGameController.Instance.BossTronMap2.Spawn();
            this.gameObject.SetActive(false);
            }
        }

    }
    
}
