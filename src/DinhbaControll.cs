/*
 * Plays Attack at most once every SpeedAtk seconds while the player is within 3 units
 * horizontally. The animation returns to Idle each time the object is enabled.
 */
using UnityEngine;

public class DinhbaControll : MonoBehaviour
{
    Animator animator;
    public float SpeedAtk = 2;
    float _time;
    void Awake()
    {
        // Awake runs before OnEnable, so the animator is set before its first Play.
        animator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        animator.Play("Idle");
    }
    void Update()
    {
        // The timer keeps counting out of range, so the first attack on entering range can be
        // immediate.
        _time += Time.deltaTime;
        float Distance = Mathf.Abs(transform.position.x - IPlayerController.Instance.transform.position.x);
        if(Distance <= 3 && _time >= SpeedAtk)
        {
            _time = 0;
            animator.Play("Attack");
        }
    }
}
