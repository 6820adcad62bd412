/*
 * Moves a straight-line projectile by a fixed velocity each frame and recycles it once it leaves
 * the camera view. On levels 2 and 4, outside the boss phase, it is also recycled above a height
 * ceiling chosen by whether the player was crouching or jumping when the bullet was enabled. One
 * of the Init methods must run after spawning to set position, rotation and velocity, because
 * Update only adds Direct and never computes it.
 */
using PathologicalGames;
using UnityEngine;

public class BulletMove : MonoBehaviour
{
    [HideInInspector]
    public Vector3 Direct;
    public float Speed;
    /// <summary>
    /// These are captured in OnEnable, so a bullet keeps the ceiling it was spawned with even if
    /// the player changes pose while it flies.
    /// </summary>
    private bool isDown, isJumping;
    public float tocdodan;
    public virtual void OnEnable()
    { 
        isDown = IPlayerController.Instance._isDown;
        isJumping = IPlayerController.Instance._isJumping;
    }

    public virtual void Start()
    {

    }

    public virtual void Update()
    {
        // Direct already includes the speed, so this advances the bullet by that many units per
        // second.
        transform.position += Direct * Time.deltaTime;
        if (IGameController.Instance.level == 2 || IGameController.Instance.level == 4)
        {
            if (!IGameController.Instance._manboss_bool)
            {
                // isDown is checked before isJumping, so if both were set the 0.1 ceiling applies;
                // the three ceilings are 0.1, 1.1 and 0.6 in world y.
                if (isDown)
                {
                    if (transform.position.y > 0.1f)
                    {
                        gameObject.Recycle();
                    }
                }
                else if (isJumping)
                {
                    if (transform.position.y > 1.1f)
                    {
                        gameObject.Recycle();
                    }
                }
                else
                {
                    if (transform.position.y > 0.6f)
                    {
                        gameObject.Recycle();
                    }
                }
            }
        }


        if (transform.position.y > Camera.main.transform.position.y + (Camera.main.orthographicSize))
        {
            gameObject.Recycle();
        }

        else if (transform.position.x > Camera.main.transform.position.x + (Camera.main.orthographicSize * Camera.main.aspect))
        {
            gameObject.Recycle();
        }

        else if (transform.position.x < Camera.main.transform.position.x - (Camera.main.orthographicSize * Camera.main.aspect))
        {
            gameObject.Recycle();
        }

        else if (transform.position.y < Camera.main.transform.position.y - (Camera.main.orthographicSize))
        {
            gameObject.Recycle();
        }
    }

    public virtual void InitBullet(Vector2 position, float angle)
    {
        tocdodan = Speed;
        transform.eulerAngles = new Vector3(0, 0, angle);
        // The rotation above keeps the angle in degrees, and only the direction needs radians; for
        // example, angle 180 gives direction (-1, 0), so with Speed 5 Direct becomes (-5, 0).
        angle = angle * Mathf.PI / 180;
        transform.position = position;
        Direct = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * tocdodan;
    }

    public void InitBulletMap2(Vector2 position, float angle)
    {
        // This uses a fixed speed of 2.5 and ignores the Speed field, unlike InitBullet and
        // InitBullet2.
        tocdodan = 2.5f;
        transform.eulerAngles = new Vector3(0, 0, angle);
        angle = angle * Mathf.PI / 180;
        transform.position = position;
        Direct = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * tocdodan;
    }

    public void InitBullet2(Vector2 position, float angle)
    {
        tocdodan = Speed;
        transform.eulerAngles = new Vector3(0, 0, angle);
        angle = angle * Mathf.PI / 180;
        transform.position = position;
        Direct = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * tocdodan;
    }

    public virtual void InitMap2(Vector2 position, float angle)
    {
        tocdodan = 2.5f;
        transform.eulerAngles = new Vector3(0, 0, angle);
        angle = angle * Mathf.PI / 180;
        transform.position = position;
        Direct = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * tocdodan;
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
