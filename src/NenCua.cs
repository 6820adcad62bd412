/*
 * An enemy whose destruction clears a map section. Player bullet hits play a sound and spend
 * HpEnemy one point at a time, and the hit that finds HpEnemy already at zero starts XuLyBoss.
 * That coroutine hides the children, sets checkwin and removes each CuaMap object with a 0.05 s
 * stagger. It also recycles enemy- and remove-tagged objects, changes the background on levels 2
 * and 4, and deactivates this object. status_map is copied to status_map2 on enable and again near
 * the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class NenCua : IEnemyBasic
{
    public bool cuathap;
    public List<GameObject> CuaMap;
    public int status_map;
    /// <summary>
    /// Set by the first lethal hit so later hits are ignored. It is cleared on enable and disable,
    /// so a reused object can die again.
    /// </summary>
    bool checkdie;
	public override void OnEnable ()
	{	
        checkdie = false;
        base.OnEnable();
        IGameController.Instance.status_map2 = status_map;
	}
    
    public override void Update()
	{
		base.Update();
	}
	public override void OnTriggerEnter2D(Collider2D other)
	{
        if (checkdie)
            return;
        if (cuathap && !IPlayerController.Instance._isDown)
            return;
        if (other.tag == "danThuong" || other.tag == "danM" || other.tag == "danS" || other.tag == "danL" || other.tag == "danF")
        {
            SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.EnemyTrungDan);
            // HP is tested before it is decremented. With HpEnemy 3, three hits bring it to 0 and
            // the fourth starts XuLyBoss.
            if (HpEnemy <= 0)
            {
                checkdie = true;
                // Stopping by name first ensures only one XuLyBoss run is active.
                StopCoroutine("XuLyBoss");
                StartCoroutine("XuLyBoss");
            }
            else
            {
                IGameController.Instance.EffectDanban.Spawn(other.transform.position, Quaternion.identity);
                HpEnemy--;
            }
        }

	}
    IEnumerator XuLyBoss()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        SoundManagerController.Instance.PlaySound(SoundManagerController.Instance.CuaNo);
        IGameController.Instance.checkwin = true;
        for (int i = 0; i < CuaMap.Count; i++)
        {
            yield return new WaitForSeconds(0.05f);
            CuaMap[i].SetActive(false);
            IGameController.Instance.EffectNoCau.Spawn(CuaMap[i].transform.position + new Vector3(0, -0.5f, 0), Quaternion.identity);
        }

        GameObject[] enemy = GameObject.FindGameObjectsWithTag("enemy");
        foreach (GameObject go in enemy)
        {
            go.Recycle();
        }
        yield return new WaitForSeconds(1.0f);
        if (IGameController.Instance.level == 2)
        {
            // State is indexed by level minus one: level 2 uses State[1], and level 4 uses
            // State[3].
            IGameController.Instance.State[1].transform.GetChild(0).GetComponent<Animator>().Play("Background2");
        }
        if (IGameController.Instance.level == 4)
        {
            IGameController.Instance.State[3].transform.GetChild(0).GetComponent<Animator>().Play("Background2");
        }
        IGameController.Instance.status_map2 = status_map;
        GameObject[] remove = GameObject.FindGameObjectsWithTag("remove");
        foreach (GameObject item in remove)
        {
            item.Recycle();
        }
        // Deactivating also stops this coroutine and triggers OnDisable, which resets checkdie.
        gameObject.SetActive(false);
    }
    void OnDisable()
    {
        checkdie = false;
    }

}
