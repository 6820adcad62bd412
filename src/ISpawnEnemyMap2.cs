/*
 * Every 3 seconds starts a wave at this object's position, choosing CreateEnemy1 with a 31 in 100
 * chance and CreateEnemy2 otherwise. Each wave spawns its enemies 0.3 s apart and adds them to
 * _countEnemy; new waves stop once the count reaches 30, and enabling resets the count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ISpawnEnemyMap2 : MonoBehaviour
{
    public GameObject EnemyPrefab;
    public GameObject EnemyPrefab2;
    /// <summary>
    /// Not reset on enable, so time already counted carries into the next wave.
    /// </summary>
    private float _countTime;
    private int _countEnemy;

    public void OnEnable()
    {
        _countEnemy = 0;
    }
    // Update is called once per frame
    void Update()
    {
        // The cap is checked only before a wave starts, so a four-enemy wave started at 29 ends at
        // 33.
        if (_countEnemy >= 30) return;
        _countTime += Time.deltaTime;
        if (_countTime >= 3)
        {
            _countTime = 0;
            CreateEnemy();
        }
    }

    void CreateEnemy()
    {
        // Random.Range(0,100) gives 0 to 99, so rd <= 30 takes 31 of 100 values.
        int rd = Random.Range(0, 100);
        if (rd <= 30)
        {
            StartCoroutine(CreateEnemy1());
        }
        else
        {
            StartCoroutine(CreateEnemy2());
        }
    }
    IEnumerator CreateEnemy1()
    {
        // 51 in 100 spawn one EnemyPrefab, 5 spawn one EnemyDoMap2Nhay, 5 spawn one
        // EnemyDoMap2Run, and 39 spawn two EnemyPrefab.
        int rd = Random.Range(0, 100);
        if (rd <= 50)
        {
            yield return new WaitForSeconds(0.3f);
            EnemyPrefab.Spawn(transform.position);
            _countEnemy += 1;
        }
        else if (rd<=55)
        {
            yield return new WaitForSeconds(0.3f);

            IGameController.Instance.EnemyDoMap2Nhay.Spawn(transform.position);
            _countEnemy += 1;
        }
        else if (rd<=60)
        {
            yield return new WaitForSeconds(0.3f);

            IGameController.Instance.EnemyDoMap2Run.Spawn(transform.position);
            _countEnemy += 1;
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            EnemyPrefab.Spawn(transform.position);
            yield return new WaitForSeconds(0.3f);
            EnemyPrefab.Spawn(transform.position);
            _countEnemy += 2;
        }
        
    }

    IEnumerator CreateEnemy2()
    {
        // 31 in 100 spawn one EnemyPrefab2, 20 spawn four, and 49 spawn two.
        int rd = Random.Range(0, 100);
        if (rd <= 30)
        {
            yield return new WaitForSeconds(0.3f); 
            EnemyPrefab2.Spawn(transform.position);
            _countEnemy += 1;
        }
        else if (rd <= 50)
        {
            yield return new WaitForSeconds(0.3f);
            EnemyPrefab2.Spawn(transform.position);
            yield return new WaitForSeconds(0.3f);
            EnemyPrefab2.Spawn(transform.position);
            yield return new WaitForSeconds(0.3f);
            EnemyPrefab2.Spawn(transform.position);
            yield return new WaitForSeconds(0.3f);
            EnemyPrefab2.Spawn(transform.position);
            _countEnemy += 4;
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            EnemyPrefab2.Spawn(transform.position);
            yield return new WaitForSeconds(0.3f);
            EnemyPrefab2.Spawn(transform.position);
            _countEnemy += 2;
        }
        
    }
}
