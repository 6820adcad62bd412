/*
 * Drives an enemy that fires three-shot bursts at the player. Update adds frame time while the
 * player is within 7 units and starts Attack each time 3 seconds build up. Attack starts three
 * CreateBullet coroutines 0.3 seconds apart. Each one turns the enemy toward the player, picks an
 * animation from the angle, waits 0.25 seconds, then fires a pooled bullet from one of three
 * attack points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IEnemy1Attack : IEnemyBasic
{
    
    public List<Transform> AttackPositions;
    public float Angle;
    public Vector2 Direct;
    public float CountTimeAttack;
    public bool IsFacingRight=true;

    public override void Update()
    {
        float distance;
        // On level 3 the range test uses vertical distance instead of horizontal.
        if (IGameController.Instance.level != 3)
        {
            distance = Mathf.Abs(transform.position.x - IPlayerController.Instance.transform.position.x);
        }
        else
        {
            distance = Mathf.Abs(transform.position.y - IPlayerController.Instance.transform.position.y);
        }
        if (distance <= 7)
        {
            // The timer is not cleared when the player leaves range, so 2 seconds in range
            // followed by a return fires after 1 more second.
            CountTimeAttack += Time.deltaTime;
            if (CountTimeAttack >= 3)
            {
                CountTimeAttack = 0;
                StartCoroutine(Attack());
            }
        }
        base.Update();
    }

   IEnumerator Attack()
   {
       
       StartCoroutine(CreateBullet());
       // A burst lasts about 0.85 seconds, well under the 3-second refill, so bursts do not
       // overlap. Each bullet has already fired before the next CallAngle rewrites the shared
       // Angle.
       yield return new WaitForSeconds(.3f);
       StartCoroutine(CreateBullet());
       yield return new WaitForSeconds(.3f);
       StartCoroutine(CreateBullet());

    }

   void CallAngle()
   {
        // IsFacingRight records the current facing, so flipX is written only when the player
        // crosses to the other side.
        if (transform.position.x > IPlayerController.Instance.transform.position.x)
        {
            if (IsFacingRight == true)
            {
                IsFacingRight = false;
                sprite.flipX = false;
            }
        }
        else
        {
            if (IsFacingRight == false)
            {
                IsFacingRight = true;
                sprite.flipX = true;
            }
        }
        // Update direction
        Direct = (IPlayerController.Instance.transform.position - transform.position);
        
        // Degrees from -180 to 180 with 0 pointing right; for example, the player straight above
        // gives 90.
        Angle = Mathf.Atan2(Direct.y, Direct.x) * Mathf.Rad2Deg;
        // Bands: 30 to 150 degrees plays "2", -150 to -30 plays "3", and everything else,
        // including near-horizontal, plays "1".
        if (Angle < 150 && Angle > 30)
        {
            EnemyAni.Play("2", -1, 0);
        }
        else if (Angle > -150 && Angle < -30)
        {
            EnemyAni.Play("3", -1, 0);
        }
        else
            EnemyAni.Play("1", -1, 0);
   }

   IEnumerator CreateBullet()
   {
       CallAngle();
       yield return new WaitForSeconds(.25f);
       var bullet = IGameController.Instance.Bullet.Spawn().GetComponent<BulletMove>();
       Vector3 position;
       // Index 0 serves upward shots, 2 downward and 1 sideways, so AttackPositions needs at least
       // three entries. For right-side angles the x offset is forced positive, so a local point of
       // (-0.5, 1) at 45 degrees becomes (0.5, 1); left-side angles keep the authored x.
       if (Angle>30&&Angle<=90)
       {
           position = AttackPositions[0].localPosition;
           position.x = Mathf.Abs(position.x);
           bullet.InitBullet(position + transform.position, Angle);
       }else if (Angle > 90 && Angle <= 150)
       {
           position = AttackPositions[0].localPosition;
           
           bullet.InitBullet(position + transform.position, Angle);
       }else if (Angle > -150 && Angle <= -90)
       {
           position = AttackPositions[2].localPosition;
            
           bullet.InitBullet(position + transform.position, Angle);
       }else if (Angle > -90 && Angle <= -30)
       {
           position = AttackPositions[2].localPosition;
           position.x = Mathf.Abs(position.x);
           bullet.InitBullet(position + transform.position, Angle);
       }else if (Angle > -30 && Angle <= 30)
       {
           position = AttackPositions[1].localPosition;
           position.x = Mathf.Abs(position.x);
           bullet.InitBullet(position + transform.position, Angle);
       }
       else
       {
           position = AttackPositions[1].localPosition;
           bullet.InitBullet(position + transform.position, Angle);
       }
   }
   public override void OnTriggerEnter2D(Collider2D other)
   {
       // This runs before the base handler. When HP is already 0, the effect spawns here, and the
       // base call still plays the hit sound, recycles the bullet and scores the kill.
       if (HpEnemy <= 0 && (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF"))
       {
           var ef = IGameController.Instance.EffectEnemy2Die.Spawn(transform.position);
           ef.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 4);
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.EnemyDie);
            gameObject.SetActive(false);
       }
       base.OnTriggerEnter2D(other);
   }
}
