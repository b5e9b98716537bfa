/*
 * Spawns waves without a fixed list: each wave's enemy, level, count and spawn gap are computed
 * from the wave number. Enemies cycle through enemyList, and every tenth wave adds a boss from
 * enemyBossList. Timing works as in the fixed spawner, with the countdown frozen while a wave
 * spawns, and waves stop after 999. Each wave also writes its number to MainGame and to the floor
 * label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class WaveSpawnerEndless : MonoBehaviour
{
    private Text txtWave;
    private GameObject enemy;
    public GameObject[] enemyList;
    public GameObject[] enemyBossList;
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
		maingame = GameObject.Find ("MainGame").GetComponent<MainGame> ();
        isWaveEnd = true;
        maingame.UpdateWave(1, Waves.Count);
	}

	void Update()
	{
		if (countdown <= 0f && !maingame.isGameEnd && waveNumber <= 999) {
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
			if (waveNumber == Waves.Count && i == enemyCount - 1) {
				SpawnEnemy (true);
				Debug.Log ("last enemy spawn!");
			} else
				SpawnEnemy (false);
			yield return new WaitForSeconds(spawnTime);
		}

        // At 999 the countdown stays frozen, so no further wave starts.
        if (waveNumber < 999)
        {
			waveNumber++;
			isWaveEnd = true;
            maingame.UpdateWave(waveNumber, Waves.Count);
            GameObject.Find("CanvasGameplay").GetComponent<Animator>().Play("canvasGameplay_next_wave");
            Debug.Log("wave incomming!");
        }else{
			Debug.Log("game finish!");    
		}
	}

	void SpawnEnemy(bool isLastEnemy)
	{
        enemySpawnController.Spawn (enemy, enemyLevel, isLastEnemy);
	}

	void SpawnBoss()
	{
        // Bosses come on waves 10, 20, 30 and 40, giving indexes 2, 4, 6 and 0, so only the even
        // slots of the first eight are used.
        enemyBoss = enemyBossList[waveNumber % 8];
        enemySpawnController.Spawn (enemyBoss, enemyLevel, false);
	}

	void UpdateWaveData(int waveID){
        txtWave = GameObject.Find("txt_endless_wave").GetComponent<Text>();
        maingame.curWave = waveNumber;
        txtWave.text = "第 " + waveNumber + " 層";

        waveID = waveID - 1;
        enemy = enemyList[waveID % enemyList.Length];
        // For wave 7 (waveID 6): the level is 1 + 7/7 = 2; the gap is 2 - 0.06 = 1.94 s, since the
        // integer Random.Range(2, 3) always returns 2; and the count is 5 + 7/5 = 6.
        enemyLevel = 1 + ((waveID+1) / 7);
        spawnTime = Random.Range(2, 3) - (waveID * 0.01f);
        enemyCount = 5 + (waveNumber / 5);
        Debug.Log("wave: " + waveNumber + " , enemy ID: " + enemy.name + " , enemy count: " + enemyCount);
		
		// waveID+1 is the wave number, so the boss waves are the multiples of ten.
		if ((waveID+1) % 10 == 0)
			isSpawnBoss = true;
		else
			isSpawnBoss = false;                     
	}

    void IconNextWave()
    {
        if (isWaveEnd)
        {
            maingame.iconNextWave.GetComponent<Animator>().Play("icon_next_wave_active");
            maingame.iconNextWave.transform.Find("counter").localScale = new Vector3(1, countdown / timeBetweenWave, 1);
        }
        else
        {
            maingame.iconNextWave.GetComponent<Animator>().Play("icon_next_wave_quit");
        }        
    }
}
