/*
 * Removes a boss projectile when it touches the ground or the player, spawning a blast effect and
 * a sound, or when it leaves the camera view to the left, right or below; there is no upper bound,
 * so a bullet above the view stays active.
 */
using DG.Tweening;
using UnityEngine;
using PathologicalGames;

public class BulletBoss1 : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "LandBottom" || other.tag == "Player")
        {
            gameObject.Recycle();
            IGameController.Instance.EffectNoCau.Spawn(transform.position, transform.rotation);
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.EnemyDie, 1f);
        }
    }

    private void Update()
    {
        // The view's horizontal half-width is orthographicSize times aspect; for example, size 5
        // and aspect 1.6 give 8 units either side of the camera's x.
        if (transform.position.x > Camera.main.transform.position.x + (Camera.main.orthographicSize * Camera.main.aspect))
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
}
