/*
 * Drives one enemy. On start it sets attack and hit points from the sibling EnemyStatus, scaled by
 * level. Each physics step then walks it left until it reaches x = -3.8, where it switches to its
 * attack animation. EnemyAtk passes the attack as damage to MainGame. Damage sources lower curHp
 * and then call UpdateHp, which rescales the bar and calls Die at zero. Die rolls the plastic-coin
 * drop, flags a win check for the last enemy, pays out coins and score, and destroys the object.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public int enemyLevel;
    //--status--
    public int maxHp;
    public int curHp;
    public int atk;
    public float atkSpd;
    public float moveSpd;
    public int plasticCoins;
    public float strength = 1; // multiplies max hp
    public int coin = 10;
    private bool isAtk;
    private bool isAtking;
    private MainGame maingame;
    // Use this for initialization
    void Start()
    {
        maingame = GameObject.Find("MainGame").GetComponent<MainGame>();
        UpdateEnemyStatus();
        // Spawn writes enemyLevel and strength right after Instantiate, before Start runs, so the
        // scaling above already sees them and the enemy starts at full scaled health.
        curHp = maxHp;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (transform.position.x <= -3.8f) //ONLY one line attack
        {
            GetComponent<Animator>().Play("enemy01_atk");
        }
        else
        {
            Move();
            GetComponent<Animator>().Play("enemy01_idle");
        }
    }

    public void EnemyAtk() //animation
    {
        maingame.UpdateHp(-atk);
    }

    public void Move() //animation
    {
        // Runs once per FixedUpdate, so a moveSpd of 2 moves 0.02 units per step. A moveSpd of 0,
        // as set by a stun, holds the enemy in place.
        float dis = moveSpd * 0.01f;
        transform.position -= new Vector3(dis, 0, 0);
    }

    public void UpdateHp() //animation
    {
        // The 1f forces float division, so 30 of 120 hp gives a bar scale of 0.25.
        transform.Find("hp_bg/hp").localScale = new Vector3(curHp * 1f / maxHp, 1, 1);
        if (curHp <= 0)
        {
            Die();
        }
    }

    public void Die()
    {
        // The int Range excludes its upper bound and yields 0..99, so a rate of 25 drops on 25 of
        // the 100 values.
        if (Random.Range(0, 100) < maingame.plasticCoinDropRate)
        {
            Instantiate(maingame.VFXPlasticCoin, transform.position, transform.rotation);
            maingame.GetPlasticCoins++;
        }
        if (GetComponent<EnemyStatus>().isLastEnemy) //check game win
        {
            maingame.isCheckGameWin = true;
        }
        // Pays more for higher levels: 10 coins at level 3 gives 30.
        maingame.UpdateCoin(coin * enemyLevel);
        maingame.UpdateScore(1);
        Destroy(gameObject);
    }

    public void UpdateEnemyStatus()
    {
        transform.Find("hp_bg/txt_level").GetComponent<TextMesh>().text = "lv" + enemyLevel;
        EnemyStatus enemyStatus = GetComponent<EnemyStatus>();
        // A coefficient of 2 keeps stats flat across levels. With baseAtk 10 and atkCoefficient 3
        // at level 3: 10 * 1.5^2 = 22.5, and the cast truncates this to 22. Level 1 always gives
        // the base value.
        atk = (int)(enemyStatus.baseAtk * Mathf.Pow(enemyStatus.atkCoefficient * 0.5f, enemyLevel - 1)); //update atk by level
        maxHp = (int)(enemyStatus.baseHp * Mathf.Pow(enemyStatus.Hpcoefficient * 0.5f, enemyLevel - 1) * strength); //update hp by level , and maingame * strength
        moveSpd = enemyStatus.moveSpd;
    }
}
