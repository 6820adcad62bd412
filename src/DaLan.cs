/*
 * Drives a falling rock. On enable it is frozen (kinematic, animator and collider off) and shakes
 * sideways, then it is released to fall under physics with its collider on. Touching ground
 * bounces it upward and turns its collider off briefly. A player shot that leaves HpEnemy at or
 * below zero after the base handler runs spawns a blast and recycles it, and falling below the
 * camera view also recycles it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DaLan : IEnemyBasic
{
    private CircleCollider2D colider;
    private Animator _ani;
    private Rigidbody2D _rigidbody;    
    public override void OnEnable()
    {
        // The components are looked up on the first enable only and reused on later enables.
        if (colider == null)
        {
            colider = GetComponent<CircleCollider2D>();
        }
        if (_ani == null)
        {
            _ani = GetComponent<Animator>();
        }
        if (_rigidbody == null)
        {
            _rigidbody = GetComponent<Rigidbody2D>();
        }
        _ani.enabled = false;
        _rigidbody.isKinematic = true;
        // Shake turns the components back on at its end; if the object is deactivated mid-shake,
        // Unity stops the coroutine, and the next OnEnable starts a new one.
        StartCoroutine(Shake(0.02f));
        colider.enabled = false;

    }

    public override void Update()
    {
        if (transform.position.y < Camera.main.transform.position.y - (Camera.main.orthographicSize))
        {
            gameObject.Recycle();
        }
    }
    private IEnumerator Shake(float shake)
    {
        yield return new WaitForSeconds(0.2f);
        float elapsed = 0.0f;
        Vector3 originalPos = transform.position;
        while (elapsed < 1.5f)
        {
            elapsed += Time.deltaTime;
            // With the loop capped at 1.5 s, percentComplete reaches at most 0.5, so 4 * 0.5 - 3 =
            // -1 clamps to 0 and damper stays 1; every frame shifts x by up to plus or minus
            // shake.
            float percentComplete = elapsed / 3f;
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
            float x = Random.value * 2.0f - 1.0f;
            x *= shake * damper;
            transform.position = new Vector3(originalPos.x + x, originalPos.y, originalPos.z);
            yield return null;
        }
        transform.position = originalPos;
        _ani.enabled = true;
        _rigidbody.isKinematic = false;
        colider.enabled = true;

    }
 
 
    public override void OnTriggerEnter2D(Collider2D other)
    {
        base.OnTriggerEnter2D(other);
        if (other.tag == "Land")
        {
            _rigidbody.isKinematic = false;
            // This gives an upward bounce of 3 units per second, and ColiderActive keeps the
            // collider off for 0.8 s while the rock rises.
            _rigidbody.velocity = new Vector2(0, 3);
            StartCoroutine(ColiderActive());
        }
        if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
        {
            if (HpEnemy <= 0)
            {
                IGameController.Instance.EffectNoCau.Spawn(transform.position);
                gameObject.Recycle();
            }
        }
    }

    private IEnumerator ColiderActive()
    {
        colider.enabled = false;
        yield return new WaitForSeconds(0.8f);
        colider.enabled = true;

    }
}
