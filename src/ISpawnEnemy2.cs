/*
 * Spawns EnemyPrefab every RepeatTime seconds, 2 to 3 units past the right edge of the camera view
 * and at a random height within it. The static _spawnenemy flag, set true on enable, is shared by
 * all instances; once it is cleared, each instance deactivates itself in Update.
 */
using UnityEngine;

public class ISpawnEnemy2 : MonoBehaviour
{
    public GameObject EnemyPrefab;
    public float CountTime;
    public float RepeatTime = 1f;
    public static bool _spawnenemy;
    private void OnEnable()
    {
        _spawnenemy = true;
    }

    void Update()
    {
        if (_spawnenemy == false)
        {
            gameObject.SetActive(false);
            return;
        }

        CountTime += Time.deltaTime;
        if (CountTime >= RepeatTime)
        {
            CountTime = 0;
            CreateEnemy();
        }
    }

    void CreateEnemy()
    {
        CreateEnemyMap1();

    }

    void CreateEnemyMap1()
    {
        var camPos = Camera.main.transform.position;
        // Height is the camera y plus or minus up to the orthographic size.
        EnemyPrefab.Spawn(new Vector3(camPos.x + Camera.main.orthographicSize* Camera.main.aspect +Random.Range(2f,3f),
            camPos.y +Random.Range(-Camera.main.orthographicSize,Camera.main.orthographicSize)));
    }
}
