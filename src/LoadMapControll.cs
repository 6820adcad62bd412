/*
 * Re-activates every direct child each time this object is enabled.
 */
using UnityEngine;

public class LoadMapControll : MonoBehaviour {
	void OnEnable ()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
	}
}
