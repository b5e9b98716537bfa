/*
 * Runs a fixed list of waves. A countdown ticks only between waves, and when it reaches zero a
 * coroutine spawns that wave's enemies one at a time through EnemySpawnController, with a warning
 * and a boss first on boss waves. After each wave the number advances and the countdown resumes;
 * after the last wave the countdown stays frozen and MainGame is told to check for a win. The
 * next-wave icon mirrors the countdown every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class WaveSpawner : MonoBehaviour
{
    private GameObject enemy;
    private int enemyLevel;
    public int waveNumber = 1;
    public float timeBetweenWave = 15f;
    public float countdown = 2f;
    public bool isWaveEnd;

    private float spawnTime = 3f;
    private int enemyCount = 5;
    private bool isSpawnBoss = false;
    private bool endlessWave;

	public GameObject enemyBoss;
	public List<MobWave> Waves = new List<MobWave>();
	private EnemySpawnController enemySpawnController;
    private MainGame maingame;

    void Start()
    {
        enemySpawnController = GetComponent<EnemySpawnController>();
        maingame = GameObject.Find("MainGame").GetComponent<MainGame>();
        isWaveEnd = true;
        maingame.UpdateWave(1, Waves.Count);
    }

    void Update()
    {

		// waveNumber is 1-based, so this stops once it passes Waves.Count. Setting isWaveEnd to
		// false freezes the countdown until the coroutine has spawned the whole wave.
		if (countdown <= 0f && !maingame.isGameEnd && waveNumber <= Waves.Count) {
			StartCoroutine(SpawnWave());
			countdown = timeBetweenWave;
            isWaveEnd = false;
		}

		if (isWaveEnd)
			countdown -= Time.deltaTime;

        IconNextWave();
    }

	IEnumerator SpawnWave()
	{
		UpdateWaveData (waveNumber);

		if (isSpawnBoss) {
			maingame.CanvasWarningActive();
            SpawnBoss();
		}

		for (int i = 0; i < enemyCount; i++)
		{
			// Only the final enemy of the final wave is flagged as the last one.
			if (waveNumber == Waves.Count && i == enemyCount - 1) {
				SpawnEnemy (true);
				Debug.Log ("last enemy spawn!");
			} else
				SpawnEnemy (false);
			yield return new WaitForSeconds(spawnTime);
		}

        if (waveNumber < Waves.Count)
        {
			waveNumber++;
			isWaveEnd = true;
            maingame.UpdateWave(waveNumber, Waves.Count);
            GameObject.Find("CanvasGameplay").GetComponent<Animator>().Play("canvasGameplay_next_wave");
            Debug.Log("wave incomming!");
        }else{
			maingame.isCheckGameWin = true;
			Debug.Log("game finish!");    
		}
	}

	void SpawnEnemy(bool isLastEnemy)
	{
		enemySpawnController.Spawn (enemy, enemyLevel, isLastEnemy);
	}

	void SpawnBoss()
	{
		enemySpawnController.Spawn (enemyBoss, enemyLevel, false);
	}

	void UpdateWaveData(int waveID)
	{
		// Waves is 0-based, so wave 1 reads Waves[0].
		waveID = waveID - 1;
		enemy = Waves [waveID].EnemyPrefab;
		enemyLevel = Waves [waveID].EnemyLevel;
		spawnTime = Waves [waveID].SpawnTime;
		enemyCount = Waves [waveID].Count;

		if (Waves [waveID].Type == MobWave.WaveType.Boss)
			isSpawnBoss = true;
		else
			isSpawnBoss = false;           
	}

    void IconNextWave()
    {
        if (isWaveEnd)
        {
            maingame.iconNextWave.GetComponent<Animator>().Play("icon_next_wave_active");
            // The counter bar shrinks with the countdown: 7.5 s left of 15 gives a height scale of
            // 0.5.
            maingame.iconNextWave.transform.Find("counter").localScale = new Vector3(1, countdown / timeBetweenWave, 1);
        }
        else
        {
            maingame.iconNextWave.GetComponent<Animator>().Play("icon_next_wave_quit");
        }        
    }
}
