/*
 * Moves a pickup carrier in a zigzag whose direction flips every 0.6 seconds, and recycles it once
 * it passes just beyond the right edge of the camera view. A player bullet hit spawns a hit effect
 * and one of six item prefabs picked by loaiDan, launched with velocity v2. It then recycles the
 * bullet, unless tagged danL, and the carrier. The repeating InvokeMove call, started in OnEnable
 * and cancelled in OnDisable, keeps changing post.
 */
using UnityEngine;
public class ItemBay : IEnemyBasic
{
    public float speed;
    bool check;
    /// <summary>
    /// Direction used by Translate. Both components are ±1, so the real speed is about 1.41 times
    /// speed.
    /// </summary>
    Vector3 post;
    Vector2 v2 = new Vector2(2,6);
    public byte loaiDan=1;
    public override void OnEnable()
    {
        // Clearing first keeps a re-enabled object from running two repeating InvokeMove calls at
        // once.
        CancelInvoke();
        InvokeRepeating("InvokeMove",0,0.6f);
    }
    public override void Update()
    {
        transform.Translate(post * Time.deltaTime * speed);
        base.Update();
        // Right edge is camera x plus half the view width (orthographicSize × aspect), plus one
        // unit. With camera x 0, size 5 and aspect 1.6, the carrier goes once x > 9.
        if(transform.position.x> Camera.main.transform.position.x+Camera.main.orthographicSize*Camera.main.aspect+1)
        {
            gameObject.Recycle();
        }
    }
    void InvokeMove()
    {
        // Outside level 3 it alternates (1,-1) and (1,1), drifting right while bobbing. On level 3
        // it alternates (1,1) and (-1,1), rising while swaying sideways.
        if (check)
        {
            if(IGameController.Instance.level!=3)
            {
                post= new Vector3(1, -1,0);
            }
            else
            {
                post = new Vector3(1, 1,0);
            }
            
            check = false;
        }
        else
        {   
            if (IGameController.Instance.level != 3)
            {
                post = new Vector3(1, 1,0);
            }
            else
            {
                post = new Vector3(-1, 1,0);
            }
            check = true;
            
        }
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
        if ( other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
        {
            IGameController.Instance.EffectDanban.Spawn(other.transform.position, Quaternion.identity);
            // A loaiDan outside 1 to 6 spawns no item, but the bullet and carrier are still
            // recycled.
            if (loaiDan == 1)
                    IGameController.Instance.ItemDanM.Spawn(this.transform.position).GetComponent<Rigidbody2D>().velocity = v2;
                else if (loaiDan == 2)
                    IGameController.Instance.ItemDanF.Spawn(this.transform.position).GetComponent<Rigidbody2D>().velocity = v2;
                else if (loaiDan == 3)
                    IGameController.Instance.ItemDanS.Spawn(this.transform.position).GetComponent<Rigidbody2D>().velocity = v2;
                else if (loaiDan == 4)
                    IGameController.Instance.ItemDanR.Spawn(this.transform.position).GetComponent<Rigidbody2D>().velocity = v2;
                else if (loaiDan == 5)
                    IGameController.Instance.ItemDanL.Spawn(this.transform.position).GetComponent<Rigidbody2D>().velocity = v2;
                else if (loaiDan == 6)
                    IGameController.Instance.ItemDanB.Spawn(this.transform.position).GetComponent<Rigidbody2D>().velocity = v2;
            if (other.tag != "danL")
            {
                other.Recycle();
            }
            gameObject.Recycle();

        }
    }
    void OnDisable()
    {
        CancelInvoke();
    }
}
