/*
 * Recycles this object when EndEffect is called.
 */
using UnityEngine;

public class RemoveEffect : MonoBehaviour {
    public void EndEffect()
    {
        gameObject.Recycle();
    }
}
