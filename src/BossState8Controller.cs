using UnityEngine;
using Assets.script;

/// <summary>
/// Boss that also hides TimObj when it dies.
/// </summary>
public class BossState8Controller : IEnemyBasic
{
    public GameObject TimObj;
    public override void OnEnable()
    {
        base.OnEnable();
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
        // HP is checked before the base class applies this hit, so death shows on the next player
        // shot after HP reaches zero, the hit on which the base class scores the kill.
        if (HpEnemy <= 0 && (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF"))
        {
            TimObj.SetActive(false);
            IGameController.Instance.EffectNoCau.Spawn(transform.position + Vector3.right);
            IGameController.Instance.EffectNoCau.Spawn(transform.position);
            IGameController.Instance.EffectNoCau.Spawn(transform.position + Vector3.right + Vector3.down);
            IGameController.Instance.EffectNoCau.Spawn(transform.position + Vector3.down);
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.EnemyDie);
            gameObject.SetActive(false);
        }
        base.OnTriggerEnter2D(other);
    }
}
