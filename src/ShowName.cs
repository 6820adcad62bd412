/*
 * On level 3 only, deactivates this object once it sits below the camera's bottom edge, which is
 * camera y minus orthographicSize.
 */
using UnityEngine;

public class ShowName : MonoBehaviour {
	 
	
	// Update is called once per frame
	void Update () {
	    if(IGameController.Instance.level == 3)
        {
            if(this.transform.position.y < Camera.main.transform.position.y - Camera.main.orthographicSize)
            {
                this.gameObject.SetActive(false);
            }
        }
	}
}
