/*
 * When a collider tagged "checkin" enters, spawns a TankSt5 here, pauses the camera and
 * deactivates itself so it triggers only once.
 */
using UnityEngine;
using Assets.script;

public class SpwanTank : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "checkin")
        {
            IGameController.Instance.TankSt5.Spawn(transform.position);
            IGameController.Instance.CameraPause = true;
            gameObject.SetActive(false);
        }
    }
}
