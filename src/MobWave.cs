/*
 * Serializable data describing one wave of enemies; it has no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class MobWave {

	public enum WaveType {
		Normal,
		Boss
	}

	public WaveType Type;
	public GameObject EnemyPrefab;
	public int EnemyLevel;
	public float SpawnTime;
	public int Count;
}
