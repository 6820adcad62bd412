/*
 * Switches a fire animation between "luamap6" within 5 units horizontally and "luamap6stop"
 * otherwise, and sets it again every frame.
 */
using UnityEngine;

public class luaphun : MonoBehaviour
{
   Animator animator;
    void Start()
    {
        // Start runs before the first Update, so the animator is set before it is used.
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        float Distance = Mathf.Abs(transform.position.x - IPlayerController.Instance.transform.position.x);
        if(Distance <= 5)
        {
            animator.Play("luamap6");
        }else
        {
            animator.Play("luamap6stop");
        }
    }
}
