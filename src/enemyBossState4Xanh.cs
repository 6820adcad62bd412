/*
 * On enable it shrinks to scale zero, and after Time seconds appears at full scale playing Run. It
 * slides 2.5 units toward x = 0 over 2.5 s, then plays Attack and drops 6 units over 3 s before
 * deactivating. The world x sign picks the side; at exactly 0 neither branch runs. OnDisable puts
 * it back at the position recorded in Start and kills its tweens.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class enemyBossState4Xanh : IEnemyBasic {
    Vector3 post;
    public string Run;
    public string Attack;
    /// <summary>
    /// Delay in seconds; inside this class the name Time hides UnityEngine.Time.
    /// </summary>
    public float Time;
    public override void OnEnable()
    {
        this.transform.localScale = Vector3.zero;
        base.OnEnable();
        StartCoroutine(Xuly());
    }
    public override void Start()
    {
        // Start runs once per object, so post is its first position, and every disable returns it
        // there for reuse.
        post = transform.position;
    }
	  IEnumerator  Xuly() 
    {
        yield return new WaitForSeconds(Time);
        EnemyAni.Play(Run);
        this.transform.localScale = Vector3.one;
        if (this.transform.position.x > 0)
        {

            this.transform.DOLocalMoveX(this.transform.position.x +(-2.5f),2.5f).SetEase(Ease.Linear).OnComplete(() =>
               {
                   EnemyAni.Play(Attack);
                   // InBack dips slightly upward before accelerating into the drop.
                   this.transform.DOLocalMoveY(this.transform.position.y + (-6f), 3f).SetEase(Ease.InBack).OnComplete(() => 
                   {
                       this.gameObject.SetActive(false);
                   });
             
                  
               }
            );
            // Not flipped while moving left from the right side; the other branch flips it while
            // moving right.
            this.GetComponent<SpriteRenderer>().flipX = false;
        }
        else if(this.transform.position.x < 0)
        {

           
          this.transform.DOLocalMoveX(this.transform.position.x +(2.5f), 2.5f).SetEase(Ease.Linear).OnComplete(() =>
            {   EnemyAni.Play(Attack);
                this.transform.DOLocalMoveY(this.transform.position.y + (-6f), 3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    this.gameObject.SetActive(false);
                });
            }
            );
             this.GetComponent<SpriteRenderer>().flipX = true;
        }
    }
    void OnDisable()
    {
        transform.position = post;
        // false kills without completing, so the pending OnComplete callbacks do not run.
        transform.DOKill(false);
    }
}
