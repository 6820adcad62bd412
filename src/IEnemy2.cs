/*
 * Drives a walking enemy that dies in one bullet hit. Each frame a small box cast checks for
 * ground under it. When grounded, it runs along Direct at 2.5 units per second and probes ahead
 * for an edge or water. At such a spot it either jumps forward or turns back, chosen by rd. Wall
 * probes reverse it, and it recycles once it leaves the camera view.
 */
using UnityEngine;

public class IEnemy2 : IEnemyBasic
{
    public Vector2 GroundCheck1;
    public Vector2 GroundCheck2;
    public Transform EnemyTransform;
    RaycastHit2D _hit;
    int rd;
    Vector3 Direct;

    public override void OnEnable()
    {
        base.OnEnable();
        // The integer Range excludes 50, so rd is 0 to 49; values up to 25 jump at the first edge,
        // the rest turn back.
        rd = Random.Range(0, 50);
        Direct = Vector3.left;
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        // With a zero direction, the 0.4 by 0.1 box, tilted 3 degrees, is tested at the current
        // position for ground only.
        _hit = Physics2D.BoxCast(EnemyTransform.position, new Vector2(.4f, .1f), 3,
            Vector2.zero, .5f,
            IPlayerController.Instance.GroundMask);
        if (_hit.collider != null)
        {
            EnemyAni.Play("Run");
            EnemyTransform.position += Direct * 2.5f * Time.deltaTime;

            // The probe starts half a unit ahead in the walking direction and looks 0.1 down; no
            // hit means the ground ends there.
            _hit = Physics2D.Raycast(EnemyTransform.position + Direct / 2, Vector2.down, .1f,IPlayerController.Instance.GroundMask);
            if (_hit.collider == null || _hit.collider.tag == "Water")
            {
                if (rd <= 25)
                {
                    if (sprite.flipX)
                    {
                        // A true flipX pairs with Direct right, so the jump's x velocity (1.5 to
                        // 2.5) is positive, with 3 to 5 upward.
                        GetComponent<Rigidbody2D>().velocity= new Vector2(Random.Range(1.5f, 2.5f), Random.Range(3f, 5f));
                    }
                    else
                    {
                        GetComponent<Rigidbody2D>().velocity= new Vector2(Random.Range(-1.5f, -2.5f), Random.Range(3f, 5f));
                    }
                    
                }
            }

            if (_hit.collider == null || _hit.collider.tag == "Water")
            {
                if (rd > 25)
                {
                    sprite.flipX = true;
                    Direct = Vector3.right;
                    // Setting rd to 24 means every later edge or water spot goes to the jump
                    // branch, so the enemy turns back at most once.
                    rd = 24;
                }
            }
        }
        else if (_hit.collider == null)
        {
            EnemyAni.Play("Jump");
        }

        // Half the view width is orthographicSize times aspect; with size 5 and aspect 16/9 that
        // is about 8.89. The enemy is recycled beyond 11.89 units left or right of the camera, or
        // more than 6 below it.
        if (transform.position.x > Camera.main.transform.position.x +
            Camera.main.orthographicSize * Camera.main.aspect+3f)
        {
            gameObject.Recycle();
        }
        else if (transform.position.x < Camera.main.transform.position.x -
            Camera.main.orthographicSize * Camera.main.aspect-3f)
        {
            gameObject.Recycle();
        }else if (transform.position.y < Camera.main.transform.position.y -
            Camera.main.orthographicSize-1f)
        {
            gameObject.Recycle();
        }
		
        // The wall probe starts half a unit up and reaches 0.1 in the facing direction; a hit
        // reverses both sprite and Direct.
        if (sprite.flipX)
        {
            var hitWall = Physics2D.Raycast(EnemyTransform.position + Vector3.up / 2, Vector2.right, .1f,IPlayerController.Instance.GroundMask);
            if (hitWall.collider != null)
            {
                sprite.flipX = false;
                Direct = Vector3.left;
            }
        }
        else
        {
            var hitWall = Physics2D.Raycast(EnemyTransform.position + Vector3.up / 2, Vector2.left, .1f,IPlayerController.Instance.GroundMask);
            if (hitWall.collider != null)
            {
                sprite.flipX = true;
                Direct = Vector3.right;
            }
        }
        
        base.Update();
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        // Water and boxdie both recycle the enemy, but only water spawns the splash effect.
        if(other.tag=="Water"||other.tag=="boxdie")
        {
            if (other.tag == "Water")
            {
                IGameController.Instance.EnemyDieWater.Spawn(transform.position, Quaternion.identity);
            }
            gameObject.Recycle();
        }
        else if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
        {
            var ef =IGameController.Instance.EffectEnemy1Die.Spawn(transform.position);
            ef.GetComponent<Rigidbody2D>().velocity= new Vector2(1, 4);
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.EnemyDie);
            IGameController.Instance.EffectDanban.Spawn(other.transform.position, Quaternion.identity);
            gameObject.Recycle();
            // danL bullets are left alive and keep going after the hit.
            if (other.tag != "danL")
            {
                other.Recycle();
            }
        }
    }
}
