/*
 * Applies status effects to an enemy through its EnemyController. Slows and stuns change moveSpd
 * for the length of a timed coroutine and tint the "char00" sprite. A kickback glides the enemy
 * along x, and poison deals one delayed hit. Slow, Stun and KickBack only set things up. Update
 * carries the kickback and the poison tick forward frame by frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyDebuff : MonoBehaviour {
    private EnemyController enemy;
    public bool isSlow;
    public bool isStun;
    public bool isKickBack;
    public bool isPosion;
    public int PosionPower;
    public float posionCount;
    private float curPosX;
    private float targetDistance;
    Vector3 velocity = Vector3.zero;
	// Use this for initialization
	void Start () {
        enemy = GetComponent<EnemyController>();
	}
	
	// Update is called once per frame
	void Update () {
        if (isKickBack)
        {
            // SmoothDamp eases toward the x recorded in KickBack plus the distance, over about 0.1
            // s. It keeps its velocity across frames through the ref field, and the effect ends
            // once within 0.2 units.
            transform.position = Vector3.SmoothDamp(transform.position, new Vector3(curPosX + targetDistance, transform.position.y, transform.position.z), ref velocity , 0.1f);
            if (Vector3.Distance(transform.position, new Vector3(curPosX + targetDistance, transform.position.y, transform.position.z)) <= 0.2f)
            {
                isKickBack = false;
            }
        }
        // Each poison application is a single hit: after 0.2 s of accumulated time it subtracts
        // PosionPower once, lets UpdateHp handle death, and clears the flag.
        if (isPosion)
        {
            posionCount += Time.deltaTime;
            if (posionCount >= .2f)
            {
                GetComponent<EnemyController>().curHp -= PosionPower;
                GetComponent<EnemyController>().UpdateHp();
                posionCount = 0;
                isPosion = false;
            }
        }
	}

    public void Slow(float time, float slowSpd)
    {
        StartCoroutine(SlowCounter(time, slowSpd));
    }

    IEnumerator SlowCounter(float time, float slowSpd)
    {
        // A slow while already slowed cancels the running slow with StopAllCoroutines, gives its
        // speed back and starts over. The timer therefore restarts instead of stacking. With
        // moveSpd 2 and slowSpd 0.5 the speed stays at 1.5 rather than dropping to 1.
        if (!isSlow)
        {
            isSlow = true;
            transform.Find("char00").GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.8f, 1f);
            enemy.moveSpd -= slowSpd;
            yield return new WaitForSeconds(time);
            enemy.moveSpd += slowSpd;
            isSlow = false;
            transform.Find("char00").GetComponent<SpriteRenderer>().color = Color.white;
        } else
        {
            //reset
            StopAllCoroutines();
            enemy.moveSpd += slowSpd;
            isSlow = false;
            StartCoroutine(SlowCounter(time, slowSpd));
        }
    }

    public void Stun(float time)
    {
        enemy.StartCoroutine(StunCounter(time)); //runs on the enemy, so a slow's reset (StopAllCoroutines) leaves it running
    }

    IEnumerator StunCounter(float time)
    {
        // Example: slowed to 1.5, the stun sets 0. A 0.5 slow that ends during the stun brings the
        // speed to 0.5, and the stun's end adds 1.5, giving 2.
        float tempSpd = enemy.moveSpd;
        // A stun during a stun does nothing, so it neither extends nor stacks.
        if (!isStun)
        {
            isStun = true;
            transform.Find("char00").GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
            enemy.moveSpd = 0;
            yield return new WaitForSeconds(time);
            enemy.moveSpd += tempSpd; //keeps what slows that ended or began during the stun changed
            isStun = false;
            transform.Find("char00").GetComponent<SpriteRenderer>().color = Color.white;
        }
        //else do nothing
    }

    public void KickBack(float distance)
    {
        // The target is relative to x at the moment of the call. Enemies walk toward negative x,
        // so a positive distance pushes them back.
        targetDistance = distance;
        isKickBack = true;
        curPosX = transform.position.x;
    }
}
