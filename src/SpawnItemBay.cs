/*
 * When the player touches this trigger, spawns one ItemBay carrier with this Loaidan and
 * deactivates the trigger.
 */
using UnityEngine;

public class SpawnItemBay : MonoBehaviour {
    public byte Loaidan;
	void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag=="Player")
        {
            if (IGameController.Instance.level!=3)
            {
                // Outside level 3, the carrier starts half a view width to the left, since it
                // travels rightward.
                GameObject go = IGameController.Instance.ItemBay.Spawn(new Vector3(this.transform.position.x- Camera.main.orthographicSize*Camera.main.aspect, this.transform.position.y, this.transform.position.z));
                go.GetComponent<ItemBay>().loaiDan = Loaidan;
                gameObject.SetActive(false);
            }
            else
            {
                // On level 3, it starts orthographicSize (half the view height) below, matching
                // the upward drift there.
                GameObject go = IGameController.Instance.ItemBay.Spawn(new Vector3(this.transform.position.x, this.transform.position.y-Camera.main.orthographicSize, this.transform.position.z));
                go.GetComponent<ItemBay>().loaiDan = Loaidan;
                gameObject.SetActive(false);
            }
        }
      
    
    }
}
