/*
 * Once the player comes within 4 units, spawns a DaLan object here every 3 seconds. The spawning
 * is cancelled at 8 or more units away.
 */
using UnityEngine;

public class SpawnDa : MonoBehaviour {
    bool chek;
    void OnEnable()
    {
        chek = false;
    }
    void Update()
    {
        float distance = Vector2.Distance(IPlayerController.Instance.transform.position, this.transform.position);
        // chek is only reset in OnEnable, so after a cancel, spawning stays off until the object
        // is re-enabled.
        if (distance <= 4 && chek == false)
        {
            chek = true;
            InvokeRepeating("SinhDa", 0, 3);
        }
        else if(distance >= 8)
        {
            CancelInvoke();
        }
    }
    void SinhDa()
    {
        IGameController.Instance.DaLan.Spawn(this.transform.position);
    }
    void OnDisable()
    {
        CancelInvoke();
    }
}
