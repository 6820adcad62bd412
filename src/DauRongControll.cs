/*
 * A dragon head enemy plays its Attack and Idle animations on a timer while the player is within 8
 * units horizontally. It shows the linked TuongChan object on enable. When it dies it hides that
 * object with explosions and a sound.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
public class DauRongControll : IEnemyBasic
{
    private float CountTimeAtk;
    public GameObject TuongChan;
    public override void OnEnable()
    {
        base.OnEnable();
        TuongChan.SetActive(true);
        
    }
    public override void Update()
    {
        // The timer runs every frame whatever the distance, so it can be well past 3 when the
        // player comes into range.
        CountTimeAtk += Time.deltaTime;
        float Distance = Mathf.Abs(transform.position.x - IPlayerController.Instance.transform.position.x);
        // While the player stays in range, Attack plays from 2 s to 3 s. The reset at 3 s then
        // sends the next frame to Idle, because the timer is back below 2.
        if(Distance <= 8 && CountTimeAtk >= 2f)
        {
            if(CountTimeAtk >= 3f)
            {
                CountTimeAtk = 0;
                
            }
            EnemyAni.Play("Attack");

        }else
        {
            EnemyAni.Play("Idle");
        }
        
    }
    void SinhDan()
    {
        // Spawns a dragon bullet 3 units below and 2 units left of the head, then calls Init2 on
        // its BuletBoss2.
        IGameController.Instance.buletDragon.Spawn(transform.position + Vector3.down * 3 + Vector3.left * 2)
        .GetComponent<BuletBoss2>().Init2();
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
       // The HP test runs before the base handler and does not filter by tag. Three blasts mark
       // the wall's centre and the points one unit above and below it.
       if(HpEnemy <= 0)
        {
            TuongChan.SetActive(false);
            IGameController.Instance.EffectNoCau.Spawn(TuongChan.transform.position);
            IGameController.Instance.EffectNoCau.Spawn(TuongChan.transform.position + Vector3.up);
            IGameController.Instance.EffectNoCau.Spawn(TuongChan.transform.position + Vector3.down);
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.EnemyDie,1);
            this.gameObject.SetActive(false);
        }
       base.OnTriggerEnter2D(other);
    }
}
