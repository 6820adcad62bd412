/*
 * Periodically drops a BoomSt5 projectile with velocity (1, 4) from this spot while the player is
 * within 5 units, measured on y in level 3 and on x otherwise.
 */
using Assets.script;
using UnityEngine;

public class SpawnBoomSt5 : MonoBehaviour
{
    private float _time;
    public float TimeSpawn;
    private void Update()
    {
        float Distance;
        if (IGameController.Instance.level != 3)
        {
            Distance = Mathf.Abs(transform.position.x - IPlayerController.Instance.transform.position.x);
        }
        else
        {
            Distance = Mathf.Abs(transform.position.y - IPlayerController.Instance.transform.position.y);
        }

        if (Distance <= 5f)
        {
            // Time builds up only while the player is in range and is kept when they leave, so a
            // partly filled timer resumes later.
            _time += Time.deltaTime;
        }
        if (_time >= TimeSpawn)
        {
            _time = 0;
            SinhBoom();
        }
    }
    void SinhBoom()
    {
        GameObject boom = IGameController.Instance.BoomSt5.Spawn(transform.position);
        boom.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 4);
    }
}
