/*
 * Drives one hero placed in a numbered slot. Stats are recomputed from level, rank and the
 * PlayerSetting levels on every physics step. A self-restarting coroutine attacks an Enemy-tagged
 * object every playerAtkSpd seconds, dealing damage, spawning the spark that carries area effects
 * and gaining one EXP per attack. On mouse release, a drag onto an equal-level hero, with enough
 * coins, replaces both with one higher-level hero. A drag onto a slot recreates the hero there,
 * keeping level and EXP. mergeTarget and moveTarget are read here but not assigned in this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour {

    private MainGame maingame;
    private bool isAtk;

    private bool isSuccessMerge;
    private bool isSuccessMove;

    public Color playerColor;
    public int playerID;
    /// <summary>
    /// Index into charID and charLV2; 99 marks the hero built from maingame.player, which has no
    /// rank and no level-two prefab.
    /// </summary>
    public int playerType;
    public int charJobID;
    public string charName;
    public int charRank;
    public int playerLevel;
    public int playerAtk;
    public float playerAtkSpd;
    public int playerCrit;

    public int maxExp;
    public int curEXP;

    public GameObject target;
    public GameObject mergeTarget;
    public GameObject moveTarget;
    public GameObject VFXHP;
    public GameObject VFXAtkSpark;
    public GameObject VFXCreateChar;

    public GameObject bullet;



    void Awake()
    {
        UpdatePlayerStatus();
        if (playerType != 99)
        {
            // Rank is read from a PlayerPrefs key built from the character id, for example "char_"
            // + id + "rank". The call above ran before rank was loaded, but FixedUpdate recomputes
            // the stats anyway.
            charRank = PlayerPrefs.GetInt("char_" + GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>().charID[playerType] + "rank");
        }
    }

	// Use this for initialization
	void Start () {
        maingame = GameObject.Find("MainGame").GetComponent<MainGame>();
        // Clears the drag flag on the fresh instance, which may have been created mid-drag by a
        // merge or move.
        transform.Find("char00").GetComponent<PlayerDrag>().isDrag = false;
        StartAttack();
    }
	
	void FixedUpdate () {
        UpdatePlayerStatus();
        if (Input.GetMouseButtonUp(0) && !maingame.isPause)
        {
            if (transform.Find("char00").GetComponent<PlayerDrag>().isDrag && mergeTarget != null && isSuccessMerge)
            {
                GameObject charPrefab;
                // Two heroes of the same real type merge into that type's level-two prefab.
                // Otherwise a random type is chosen from the six minus both types; types 1 and 4
                // pick from 0, 2, 3 and 5. A 99 removes nothing from the list.
                if (playerType == mergeTarget.transform.parent.GetComponent<PlayerController>().playerType && playerType != 99)
                {
                    charPrefab = maingame.charLV2[playerType];
                }
                else
                {
                    List<int> charTypeTemp = new List<int> { 0, 1, 2, 3, 4, 5 };
                    charTypeTemp.Remove(playerType);
                    charTypeTemp.Remove(mergeTarget.transform.parent.GetComponent<PlayerController>().playerType);

                    int targetInt = charTypeTemp[Random.Range(0, charTypeTemp.Count)];
                    charPrefab = maingame.charLV2[targetInt];
                }


                GameObject newChar = Instantiate(charPrefab, mergeTarget.transform.position, mergeTarget.transform.rotation);
                // The new hero takes the target's slot ID and name and this hero's level plus one,
                // so it occupies the target's slot.
                newChar.GetComponent<PlayerController>().playerID = mergeTarget.transform.parent.gameObject.GetComponent<PlayerController>().playerID;
                newChar.GetComponent<PlayerController>().playerLevel = playerLevel + 1;
                newChar.name = mergeTarget.transform.parent.gameObject.GetComponent<PlayerController>().playerID.ToString();
                newChar.transform.parent = GameObject.Find("Characters_dummy").transform;

                Instantiate(VFXCreateChar, mergeTarget.transform.position, mergeTarget.transform.rotation);

                // The merge cost matches the price label; merging two level 3 heroes costs 150.
                maingame.UpdateCoin(-50 * playerLevel);

                //合成後相關數值
                maingame.slogs[playerID].SetActive(true);

                //清除原本人物
                Destroy(mergeTarget.transform.parent.gameObject);
                // Disabling the component stops the rest of this physics step's work before the
                // object is removed.
                Destroy(gameObject, 0f);
                enabled = false;
            }

            if (moveTarget != null)
            {
                Debug.Log("move target!");
                GameObject charPrefab;
                if (playerType == 99)
                {
                    charPrefab = maingame.player;
                }
                else
                {
                    charPrefab = maingame.charLV2[playerType];
                }
                GameObject newChar = Instantiate(charPrefab, moveTarget.transform.position, moveTarget.transform.rotation);
                // The slot marker's name must parse as an integer, which becomes the new slot ID.
                newChar.GetComponent<PlayerController>().playerID = int.Parse(moveTarget.name);

                newChar.GetComponent<PlayerController>().playerLevel = playerLevel;
                // Stats are recomputed at the copied level before EXP is restored. UpdateExpBar(0)
                // only redraws the bar.
                newChar.GetComponent<PlayerController>().UpdatePlayerStatus();

                newChar.GetComponent<PlayerController>().curEXP = curEXP;
                newChar.GetComponent<PlayerController>().UpdateExpBar(0);
                newChar.name = moveTarget.name;
                newChar.transform.parent = GameObject.Find("Characters_dummy").transform;

                Instantiate(VFXCreateChar, moveTarget.transform.position, moveTarget.transform.rotation);

                // Slots 0 to 3 sit at local z 0 and higher slots at z -2.
                if (newChar.GetComponent<PlayerController>().playerID < 4)
                {
                    Vector3 pos3 = newChar.transform.localPosition;
                    pos3.z = 0;
                    newChar.transform.localPosition = pos3;
                }
                else
                {
                    Vector3 pos3 = newChar.transform.localPosition;
                    pos3.z = -2;
                    newChar.transform.localPosition = pos3;
                }

                //替換後相關數值
                maingame.slogs[playerID].SetActive(true);
                maingame.slogs[playerID].GetComponent<Animator>().Play("gameplay_slog_idle");
                maingame.slogs[int.Parse(newChar.name)].SetActive(false);

                foreach (GameObject go in maingame.slogs)
                {
                    go.GetComponent<Animator>().Play("gameplay_slog_idle");
                }


                Destroy(gameObject, 0f);
                enabled = false;
            }
        }

        // The price labels track the level every step. Merge eligibility is rechecked while
        // dragging, because coins or the target can change mid-drag.
        transform.Find("char00/icon_merge/yes/txt_price").GetComponent<TextMesh>().text = (50 * playerLevel).ToString();
        transform.Find("char00/icon_merge/no/txt_price").GetComponent<TextMesh>().text = (50 * playerLevel).ToString();
        if (mergeTarget != null && transform.Find("char00").GetComponent<PlayerDrag>().isDrag)
        {
            if (playerLevel == mergeTarget.transform.parent.GetComponent<PlayerController>().playerLevel && maingame.coin>=50*playerLevel)
            {
                isSuccessMerge = true;
            }
            else
            {
                isSuccessMerge = false;
            }
        }
        else
        {
        }
        if (moveTarget != null && transform.Find("char00").GetComponent<PlayerDrag>().isDrag)
        {
        }
    }

    public void Idle()
    {
        GetComponent<Animator>().Play("char00_idle");
    }

    public void StartAttack()
    {
        StartCoroutine(AttackCounter());
    }

    /// <summary>
    /// A target is searched for only when none is held, and the first object with the Enemy tag is
    /// taken. With no target, the loop just waits and retries.
    /// </summary>
    IEnumerator AttackCounter()
    {
        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag("Enemy");
        }
        yield return new WaitForSeconds(playerAtkSpd);
        if (target != null)
        {
            GetComponent<Animator>().Play("char00_atk");
            CreateBullet();
            
            GameObject damageHP = Instantiate(VFXHP, target.transform.position, target.transform.rotation);
            damageHP.transform.parent = GameObject.Find("VFX_dummy").transform;
            damageHP.transform.Find("hp/txt_hp").GetComponent<TextMesh>().color = playerColor;
            damageHP.transform.Find("hp/txt_hp").GetComponent<TextMesh>().text = playerAtk.ToString();
            damageHP.transform.Find("hp/txt_hp_bg").GetComponent<TextMesh>().text = playerAtk.ToString();

            GameObject atkSpark = Instantiate(VFXAtkSpark, target.transform.position, target.transform.rotation);
            atkSpark.transform.Find("AttackRange").GetComponent<PlayerAtkExplosion>().player = this;
            atkSpark.transform.parent = GameObject.Find("VFX_dummy").transform;
            // Random.Range on ints excludes 100, giving 0 to 99, so a playerCrit of 25 is a 25
            // percent chance. A crit applies one extra playerAtk to the target and flags the
            // spark.
            int critTemp = Random.Range(0, 100);
            if(critTemp < playerCrit)
            {
                damageHP.transform.Find("hp/txt_hp").GetComponent<TextMesh>().text = (playerAtk *2).ToString();
                damageHP.transform.Find("hp/txt_hp_bg").GetComponent<TextMesh>().text = (playerAtk*2).ToString();
                damageHP.transform.Find("hp").localScale = new Vector3(0.1f, 0.1f, 0.1f);
                target.GetComponent<EnemyController>().curHp -= playerAtk;
                atkSpark.transform.Find("AttackRange").GetComponent<PlayerAtkExplosion>().isCrit = true;
            }
            target.GetComponent<EnemyHpBarHide>().ShowHpBar();
            target.GetComponent<EnemyController>().curHp -= playerAtk;
            target.GetComponent<EnemyController>().UpdateHp();
            UpdateExpBar(1);
        }
        // A new coroutine is started for the next attack, so the loop continues after this one
        // finishes.
        StartCoroutine(AttackCounter());

        yield return new WaitForSeconds(0f);
    }

    public void CreateBullet()
    {
        if (bullet != null)
        {
            GameObject bul = Instantiate(bullet, transform.position, transform.rotation);
            bul.GetComponent<BulletController>().target = target;
            bul.transform.parent = GameObject.Find("VFX_dummy").transform;
        }
    }

    public void UpdatePlayerStatus()
    {
        if (playerLevel == 8)
        {
            transform.Find("level").GetComponent<TextMesh>().text = "MAX";
        }
        else
        {
            transform.Find("level").GetComponent<TextMesh>().text = "lv" + playerLevel;
        }
        
        PlayerSetting playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
        PlayerStatus charStatus = GetComponent<PlayerStatus>();
        // Each coefficient is halved before being raised to level minus one, so a coefficient of 2
        // keeps a stat flat across levels. Example: baseAtk 20, charLevel 0, atkCoefficient 4,
        // level 3 gives 20 x 1 x 2² = 80. Rank 2 then gives 80 x 1.2 = 96, truncated to an int.
        playerAtk = (int)(charStatus.baseAtk * (1 + playerSetting.charLevel[charJobID] * 0.1f) * Mathf.Pow(charStatus.atkCoefficient / 2f, playerLevel - 1));
        //人物進階調整
        playerAtk = (int)(playerAtk * (1 + charRank * 0.1f));
        maxExp = (int)(charStatus.baseExp * Mathf.Pow(charStatus.expCoefficient / 2f, playerLevel - 1));
        playerCrit = charStatus.crit;
        playerAtkSpd = charStatus.baseSpd * Mathf.Pow(charStatus.spdCoefficient / 2f, playerLevel - 1);
    }

    public void UpdateExpBar(int addExp)
    {
        // Level 8 is the cap and shows a full bar. Below it, reaching maxExp raises the level,
        // resets EXP to 0 and recomputes stats; with maxExp 5, the fifth attack levels up.
        if (playerLevel != 8)
        {
            curEXP += addExp;
            if (curEXP >= maxExp)
            {             
                curEXP = maxExp;
                playerLevel += 1;
                curEXP = 0;              
                UpdatePlayerStatus();
            }
            transform.Find("exp_bg/exp_bar").localScale = new Vector3(curEXP / (maxExp * 1f), 1, 1);
        }
        else
        {
            transform.Find("exp_bg/exp_bar").localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// Uses maingame, which Start assigns, so it must be called after Start. It compares this
    /// hero's level with the given level and coin total, and plays the active or disabled icon
    /// animation to match isSuccessMerge.
    /// </summary>
    public void IconMargeShow(int level)
    {
        transform.Find("char00/icon_merge/yes/txt_price").GetComponent<TextMesh>().text = (50 * playerLevel).ToString();
        transform.Find("char00/icon_merge/no/txt_price").GetComponent<TextMesh>().text = (50 * playerLevel).ToString();
        if (playerLevel == level && maingame.coin>=50 * playerLevel)
        {
            transform.Find("char00/icon_merge").GetComponent<Animator>().Play("icon_merge_active");
            isSuccessMerge = true;
        }
        else
        {
            transform.Find("char00/icon_merge").GetComponent<Animator>().Play("icon_merge_disable");
            isSuccessMerge = false;
        }
    }
    /// <summary>
    /// Hiding also clears isSuccessMerge, so a release after hiding performs no merge.
    /// </summary>
    public void IconMargeHide()
    {
        
        transform.Find("char00/icon_merge").GetComponent<Animator>().Play("icon_merge_hide");
        isSuccessMerge = false;
    }


}
