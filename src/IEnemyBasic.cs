/*
 * Base for enemies. OnEnable refills HP and caches the Animator and SpriteRenderer that subclasses
 * use. Each bullet with one of five tags plays a hit sound, spawns an effect, is recycled and
 * costs one HP. The empty Start and Update exist to be overridden.
 */
using UnityEngine;

public class IEnemyBasic : MonoBehaviour
{
    public int HpEnemy;
    public int MaxHpEnemy;
    public Animator EnemyAni;
    public SpriteRenderer sprite;
    public virtual void OnEnable()
    {
        // HP is refilled on every enable, so a pooled enemy starts at full health each time.
        HpEnemy = MaxHpEnemy;
        EnemyAni = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
    }

    public virtual void Start()
    {
       
    }

    public virtual void Update()
    {
       
    }

    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL"
            || other.tag == "danF")
        {
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.EnemyTrungDan);
            IGameController.Instance.EffectDanban.Spawn(other.transform.position, Quaternion.identity);
            other.Recycle();
            XulyMauEnemy();
        }
    }

    private void XulyMauEnemy()
    {
        // Death comes on the hit that arrives at 0 HP, so MaxHpEnemy of 2 takes 3 hits.
        if (HpEnemy > 0)
        {
            HpEnemy -= 1;
        }
        else
        {
            
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.EnemyDie);
            IGameController.Instance.EffectNoCau.Spawn(transform.position);
            IGameController.Instance.Score += 100;
            if (PlayerPrefs.GetInt("MaxScore", 0) < IGameController.Instance.Score)
            {
                PlayerPrefs.SetInt("MaxScore", IGameController.Instance.Score);
            }

            // TangMang is kept in PlayerPrefs and gains 100 per kill. After 30 kills it reaches
            // 3000 and grants a life while Mang is at most 5, then resets. If Mang is above 5 it
            // keeps growing, and the grant waits for a later kill.
            int tangmang = PlayerPrefs.GetInt("TangMang", 0);
            tangmang = tangmang + 100;
            PlayerPrefs.SetInt("TangMang", tangmang);
            if (PlayerPrefs.GetInt("TangMang", 0) >= 3000 && IGameController.Instance.Mang <= 5)
            {
                IGameController.Instance.Mang = IGameController.Instance.Mang + 1;
                IPlayerController.Instance.ShowMang();
                PlayerPrefs.SetInt("TangMang", 0);
                SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.ThemMang);
            }
            gameObject.SetActive(false);
        }
    }
}
