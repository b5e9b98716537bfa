/*
 * Applies the area hit of one attack spark. PlayerController sets player after spawning the spark,
 * and sets isCrit on a critical hit. Each enemy collider that enters the trigger takes the
 * player's attack, gets a floating damage number and receives whichever of slow, kick-back and
 * stun are switched on. curAtkCount caps the enemies one spark can hit at maxAtkCount. While under
 * that cap and with isPoison set, enemies staying inside are marked poisoned with the player's
 * attack as power.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAtkExplosion : MonoBehaviour {

    public float PoisonCount;
    public PlayerController player;
    public bool isCrit;
    public int maxAtkCount;
    public int curAtkCount;
    public bool isSlow;
    public bool isKickBack;
    public bool isPoison;
    private float poisonTime;
    public bool isStun;
    GameObject[] enemys;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        PoisonCount += Time.deltaTime;
        

	}

    void OnTriggerEnter2D(Collider2D other)
    { 
        // Each accepted enemy raises curAtkCount, so once maxAtkCount enemies are hit, later
        // entries are ignored. A maxAtkCount of zero means no hits at all.
        if (other.tag == "Enemy" && curAtkCount < maxAtkCount)
        {
            GameObject damageHP = Instantiate(player.VFXHP, other.transform.position, other.transform.rotation);
            damageHP.transform.Find("hp/txt_hp").GetComponent<TextMesh>().text = player.playerAtk.ToString();
            damageHP.transform.Find("hp/txt_hp_bg").GetComponent<TextMesh>().text = player.playerAtk.ToString();
            damageHP.transform.Find("hp/txt_hp").GetComponent<TextMesh>().color = player.playerColor;
            damageHP.transform.parent = GameObject.Find("VFX_dummy").transform;
            
            // A crit subtracts one extra playerAtk before the normal hit, so an attack of 10
            // removes 20 in total, matching the doubled number shown. The number is also rescaled
            // to 0.1.
            if (isCrit)
            {
                damageHP.transform.Find("hp/txt_hp").GetComponent<TextMesh>().text = (player.playerAtk*2).ToString();
                damageHP.transform.Find("hp/txt_hp_bg").GetComponent<TextMesh>().text = (player.playerAtk*2).ToString();
                damageHP.transform.Find("hp").localScale = new Vector3(0.1f, 0.1f, 0.1f);
                other.GetComponent<EnemyController>().curHp -= player.playerAtk;
            }
            other.GetComponent<EnemyHpBarHide>().ShowHpBar();
            other.GetComponent<EnemyController>().curHp -= player.playerAtk;
            other.GetComponent<EnemyController>().UpdateHp();

            // The enemy must carry EnemyDebuff. These debuffs use fixed arguments: slow 2 and 0.5,
            // kick-back 1, and stun 0.5.
            if (isSlow)
            {
                   other.GetComponent<EnemyDebuff>().Slow(2f, 0.5f);             
            }
            if (isKickBack)
            {             
                 other.GetComponent<EnemyDebuff>().KickBack(1f);              
            }
            if (isStun)
            {
                 other.GetComponent<EnemyDebuff>().Stun(0.5f);             
            }
            curAtkCount += 1;
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {

        // This runs every physics step while the enemy overlaps the trigger. It only marks while
        // the hit cap is not yet reached, so a spark that has used all its hits poisons nothing
        // further.
        if (other.tag == "Enemy" && curAtkCount < maxAtkCount && isPoison)
        {
            
             other.GetComponent<EnemyDebuff>().isPosion = true;
             other.GetComponent<EnemyDebuff>().PosionPower = player.playerAtk;
               
           
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            
        }
    }

    IEnumerator PosionCounter(GameObject target)
    {
        yield return new WaitForSeconds(0.3f);
       
        if (isPoison)
        {


        }
        
    }
}
