/*
 * Runs a chain of tweens on enable. It hops 1.5 units (down if isTop, up otherwise) over 0.4 s and
 * returns over 0.3 s. It then slides 12 units left over 6 s at constant speed and goes back to the
 * pool.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
public class EnemyBoss8 : IEnemyBasic
{
    public bool isTop;
    public override void OnEnable()
    {
        // Clears tweens left from an earlier use, so a reused object does not keep running an old
        // chain.
        transform.DOKill();
        if(isTop)
        {
            transform.rotation = new Quaternion(0,0,180,0);
            transform.DOMoveY(transform.position.y - 1.5f,0.4f).OnComplete(()=>{
                // Each target is read when its callback runs. A start at y = 4 goes to 2.5, then
                // back to 4.
                transform.DOMoveY(transform.position.y + 1.5f,0.3f).OnComplete(()=>{
                    transform.DOMoveX(transform.position.x - 12f ,6f).SetEase(Ease.Linear).OnComplete(()=>{
                        gameObject.Recycle();
                    });
                });
            });
        }else
        {
            transform.DOMoveY(transform.position.y + 1.5f,0.4f).OnComplete(()=>{
                transform.DOMoveY(transform.position.y - 1.5f,0.3f).OnComplete(()=>{
                    transform.DOMoveX(transform.position.x - 12f ,6f).SetEase(Ease.Linear).OnComplete(()=>{
                        gameObject.Recycle();
                    });
                });
            });
        }
    }
}
