/*
 * A boss part with its own health. On enable it plays Mo once, then after 4 seconds switches to
 * looping Luon. Every 3 seconds it spawns a BuletBossState3 bullet offset by x horizontally and a
 * random −1 to 1 vertically. Player bullet hits spawn an effect and spend hp; the hit at zero
 * explodes it and deactivates it.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity; 
public class TayQuai : MonoBehaviour {
    /// <summary>
    /// Not reset in OnEnable, so a re-enabled object keeps its partial timer.
    /// </summary>
    float CountTime;
    SkeletonAnimation skeleton;
    [SpineAnimation]
    public string Mo;
    [SpineAnimation]
    public string Luon;
    public float x;
    public GameObject BuletBoss3;
    int hp;
    void OnEnable()
    {
        // With hp 10, ten hits bring it to 0 and the eleventh destroys it.
        hp = 10;
        skeleton = GetComponent<SkeletonAnimation>();
        skeleton.loop = false;
        skeleton.AnimationName = Mo;
        StartCoroutine(Ani2());
    }
    IEnumerator Ani2()
    {
        yield return new WaitForSeconds(4f);
        skeleton.loop = true;
        skeleton.AnimationName = Luon;
    }
    void Update()
    {
        CountTime += Time.deltaTime;
        if(CountTime>=3)
        {
            CountTime = 0;
            CreateBulet();
        }
    }
    void CreateBulet()
    {
        IGameController.Instance.BuletBossState3.Spawn(transform.position + new Vector3(x, Random.Range(-1f, 1f))).GetComponent<BuletBoss2>().Init2();
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
        {
            IGameController.Instance.EffectDanban.Spawn(other.transform.position, Quaternion.identity);
            if (hp > 0)
            {
                hp--;
            }
            else if (hp <= 0)
            {
                IGameController.Instance.EffectNoCau.Spawn(this.transform.position);
                gameObject.SetActive(false);
            }

        }
    }
}
