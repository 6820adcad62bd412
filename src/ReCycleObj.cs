/*
 * Sends its object back to the pool five seconds after each enable, so the countdown restarts on
 * every reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
public class ReCycleObj : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(RecycleObj());
    }
    IEnumerator RecycleObj()
    {
        yield return new WaitForSeconds(5f);
        this.gameObject.Recycle();
    }
}
