using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawnController : MonoBehaviour
{
    public bool isAutoSpawn;
    public GameObject enemy;
    public int enemySpawnCount;
    public float EnemyStrength = 1;
    // Use this for initialization
    void Start()
    {
        if (isAutoSpawn)
        {
            StartCoroutine(EnemySpawn(enemy));
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Spawn(GameObject enemy, int level, bool isLastEnemy)
    {
        Vector3 dectOffset = new Vector3(0, Random.Range(-0.05f, 0.05f), 0);
        GameObject enemyCone = Instantiate(enemy, transform.position + dectOffset, transform.rotation);
        enemyCone.GetComponent<EnemyStatus>().isLastEnemy = isLastEnemy;
        enemyCone.GetComponent<EnemyController>().enemyLevel = level;
        enemyCone.GetComponent<EnemyController>().strength = EnemyStrength;
        enemyCone.transform.parent = GameObject.Find("Enemys_dummy").transform;
    }

    IEnumerator EnemySpawn(GameObject enemy)
    {
        GameObject enemyCone = Instantiate(enemy, transform.position, transform.rotation);
        enemyCone.GetComponent<EnemyController>().enemyLevel = 1;
        enemyCone.transform.parent = GameObject.Find("Enemys_dummy").transform;
        if (enemySpawnCount > 10)
        {
            enemyCone.GetComponent<EnemyController>().enemyLevel = 2;
        }
        if (enemySpawnCount > 20)
        {
            enemyCone.GetComponent<EnemyController>().enemyLevel = 3;
        }
        if (enemySpawnCount > 30)
        {
            enemyCone.GetComponent<EnemyController>().enemyLevel = 4;
        }
        if (enemySpawnCount > 50)
        {
            enemyCone.GetComponent<EnemyController>().enemyLevel = 5;
        }
        if (enemySpawnCount > 70)
        {
            enemyCone.GetComponent<EnemyController>().enemyLevel = 6;
        }
        if (enemySpawnCount > 90)
        {
            enemyCone.GetComponent<EnemyController>().enemyLevel = 7;
        }
        if (enemySpawnCount > 120)
        {
            enemyCone.GetComponent<EnemyController>().enemyLevel = 8;
        }
        if (enemySpawnCount > 140)
        {
            enemyCone.GetComponent<EnemyController>().enemyLevel = 9;
        }
        if (enemySpawnCount > 160)
        {
            enemyCone.GetComponent<EnemyController>().enemyLevel = 10;
        }
        if (enemySpawnCount > 180)
        {
            enemyCone.GetComponent<EnemyController>().enemyLevel = 11;
        }
        if (enemySpawnCount > 200)
        {
            enemyCone.GetComponent<EnemyController>().enemyLevel = 12;
        }
        if (enemySpawnCount > 220)
        {
            enemyCone.GetComponent<EnemyController>().enemyLevel = 13;
        }
        yield return new WaitForSeconds(3);
        enemySpawnCount++;
        StartCoroutine(EnemySpawn(enemy));
    }
}
