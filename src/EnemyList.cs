using UnityEngine;

public class EnemyList : MonoBehaviour
{
    public GameObject[] Enemys;
    public GameObject[] EnemyBoss;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
