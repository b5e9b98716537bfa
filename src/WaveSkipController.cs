/*
 * Lets the player click this object's 2D collider to cut short the next-wave countdown on the
 * spawner found on the object tagged EnemySpawn, checking for the endless spawner first and the
 * fixed one otherwise.
 */
using UnityEngine;

public class WaveSkipController : MonoBehaviour
{
    private MainGame maingame;

    void Start()
    {
        maingame = GameObject.Find("MainGame").GetComponent<MainGame>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !maingame.isPause)
        {
            Vector2 clickPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (GetComponent<Collider2D>().OverlapPoint(clickPoint))
                EndlessWaveSkip();
        }
    }

    public void EndlessWaveSkip()
    {
        if (GameObject.FindGameObjectWithTag("EnemySpawn").GetComponent<WaveSpawnerEndless>() != null)
        {
            WaveSpawnerEndless script = GameObject.FindGameObjectWithTag("EnemySpawn").GetComponent<WaveSpawnerEndless>();
            // At 0.01 the countdown runs out within about a frame once the spawner is counting
            // down; if a wave is still spawning, it waits until that wave ends.
            script.countdown = 0.01f;
        }
        else
        {
            WaveSpawner script = GameObject.FindGameObjectWithTag("EnemySpawn").GetComponent<WaveSpawner>();
            script.countdown = 0.01f;
        }
    }
}
