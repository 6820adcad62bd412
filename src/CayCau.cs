/*
 * Runs a collapsing bridge. The first player contact starts a coroutine that hides each child
 * section in list order, 0.6 s apart, with a sound and three blast effects under each section, and
 * then deactivates the whole bridge. Enabling the bridge again shows every section and rearms the
 * trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CayCau : MonoBehaviour
{
    /// <summary>
    /// Setting this on first contact stops further player triggers from starting overlapping
    /// collapse coroutines.
    /// </summary>
    private bool isActive = false;
    public List<GameObject> Listchild;

    private void OnEnable()
    {
        isActive = false;
        for (int i = 0; i < Listchild.Count; i++)
        {
            Listchild[i].SetActive(true);
        }
    }
    IEnumerator XuLyCau()
    {
        for (int i = 0; i < Listchild.Count; i++)
        {
            yield return new WaitForSeconds(0.5f);
            Listchild[i].SetActive(false);
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.EnemyDie, 1f);
            IGameController.Instance.EffectNoCau.Spawn(Listchild[i].transform.position + new Vector3(-0.5f, -0.5f, 0), Quaternion.identity);
            yield return new WaitForSeconds(0.05f);
            IGameController.Instance.EffectNoCau.Spawn(Listchild[i].transform.position + new Vector3(0f, -1, 0), Quaternion.identity);
            yield return new WaitForSeconds(0.05f);
            IGameController.Instance.EffectNoCau.Spawn(Listchild[i].transform.position + new Vector3(0.5f, -0.5f, 0), Quaternion.identity);
        }
        gameObject.SetActive(false);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player"&&!isActive)
        {
            isActive = true;
            StartCoroutine(XuLyCau());
        }
    }
}
