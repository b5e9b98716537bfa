/*
 * Creates enemies at this object's position under the "Enemys_dummy" object. Spawn takes an
 * explicit prefab, level and last-enemy flag, and copies EnemyStrength onto the clone. With
 * isAutoSpawn set, Start instead begins a self-restarting chain. It spawns the enemy field every 3
 * seconds, at a level picked from how many have spawned so far.
 */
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
        // Spreads clones up to 0.05 units above or below the spawn point.
        Vector3 spawnOffset = new Vector3(0, Random.Range(-0.05f, 0.05f), 0);
        GameObject enemyClone = Instantiate(enemy, transform.position + spawnOffset, transform.rotation);
        // Set before the clone's Start runs. EnemyController reads level and strength there to
        // scale its stats, and Die reads isLastEnemy.
        enemyClone.GetComponent<EnemyStatus>().isLastEnemy = isLastEnemy;
        enemyClone.GetComponent<EnemyController>().enemyLevel = level;
        enemyClone.GetComponent<EnemyController>().strength = EnemyStrength;
        enemyClone.transform.parent = GameObject.Find("Enemys_dummy").transform;
    }

    /// <summary>
    /// Each run spawns one enemy, waits 3 s, counts it and starts a fresh copy of itself. This
    /// method has no exit condition. Clones made here get no strength or isLastEnemy value, so they
    /// keep the prefab's values.
    /// </summary>
    IEnumerator EnemySpawn(GameObject enemy)
    {
        GameObject enemyClone = Instantiate(enemy, transform.position, transform.rotation);
        enemyClone.GetComponent<EnemyController>().enemyLevel = 1;
        enemyClone.transform.parent = GameObject.Find("Enemys_dummy").transform;
        // The thresholds are strict and checked in order, so the last one passed wins. A count of
        // 10 stays at level 1, 55 passes the >50 check for level 5, and anything above 220 is
        // level 13.
        if (enemySpawnCount > 10)
        {
            enemyClone.GetComponent<EnemyController>().enemyLevel = 2;
        }
        if (enemySpawnCount > 20)
        {
            enemyClone.GetComponent<EnemyController>().enemyLevel = 3;
        }
        if (enemySpawnCount > 30)
        {
            enemyClone.GetComponent<EnemyController>().enemyLevel = 4;
        }
        if (enemySpawnCount > 50)
        {
            enemyClone.GetComponent<EnemyController>().enemyLevel = 5;
        }
        if (enemySpawnCount > 70)
        {
            enemyClone.GetComponent<EnemyController>().enemyLevel = 6;
        }
        if (enemySpawnCount > 90)
        {
            enemyClone.GetComponent<EnemyController>().enemyLevel = 7;
        }
        if (enemySpawnCount > 120)
        {
            enemyClone.GetComponent<EnemyController>().enemyLevel = 8;
        }
        if (enemySpawnCount > 140)
        {
            enemyClone.GetComponent<EnemyController>().enemyLevel = 9;
        }
        if (enemySpawnCount > 160)
        {
            enemyClone.GetComponent<EnemyController>().enemyLevel = 10;
        }
        if (enemySpawnCount > 180)
        {
            enemyClone.GetComponent<EnemyController>().enemyLevel = 11;
        }
        if (enemySpawnCount > 200)
        {
            enemyClone.GetComponent<EnemyController>().enemyLevel = 12;
        }
        if (enemySpawnCount > 220)
        {
            enemyClone.GetComponent<EnemyController>().enemyLevel = 13;
        }
        yield return new WaitForSeconds(3);
        enemySpawnCount++;
        StartCoroutine(EnemySpawn(enemy));
    }
}
