/*
 * Counts player bullet hits against HpEnemy itself and moves MatTron's Animator to Vo1, Vo2, then
 * MatTron as losses reach 5, 10 and 15. Base hit handling runs only while checkAn is set.
 */
using UnityEngine;

public class MatTronState4 : IEnemyBasic {
    public bool checkAn;
    public GameObject MatTron;
    public override void OnEnable()
    {
        base.OnEnable();
    }
    public override void Update()
    {
        base.Update();
    }
    public override void OnTriggerEnter2D(Collider2D other) 
    {
        if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
        {
            HpEnemy--;
            // The largest loss is tested first. With MaxHpEnemy 30 and HpEnemy 14, the loss is 16,
            // so MatTron plays rather than Vo2.
            if (HpEnemy <= MaxHpEnemy - 15)
                MatTron.GetComponent<Animator>().Play("MatTron");
            else if (HpEnemy <= MaxHpEnemy - 10)
                MatTron.GetComponent<Animator>().Play("Vo2");
            else if (HpEnemy <= MaxHpEnemy - 5)
                MatTron.GetComponent<Animator>().Play("Vo1");
        }
        if (checkAn)
            base.OnTriggerEnter2D(other);

    }
}
