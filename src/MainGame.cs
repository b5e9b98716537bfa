/*
 * Runs one level of the gameplay scene. On wake it caches the gameplay canvas, reads the hero HP
 * from the player-setting canvas and indexes the slot objects by their numeric names. On start it
 * loads the six character prefabs, fills the team icons, sets HP and spawns the stage's enemy
 * spawner. Each frame it advances the clock, handles the number keys and the drag mask, detects a
 * win once isCheckGameWin is set and no Enemy-tagged object remains, and applies one-shot healing.
 * Win and loss both set isGameEnd, and the next scene is loaded through loadLevelAdd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainGame : MonoBehaviour {

    public int ChapterID;
    public int levelID;
    public int levelExp;
    public GameObject canvasWarning;
    public GameObject canvasGameover;
    public GameObject canvasResult;
    public GameObject canvasSpeedUp;
    private GameObject canvasGameplay;
    public int totalWave;
    public int curWave;
    /// <summary>
    /// Enemy spawner prefabs, one per stage; CreateEnemySpawner picks index curStage - 1.
    /// </summary>
    public GameObject[] spawners;
    /// <summary>
    /// Slot markers indexed by the integer name of each child of the "slogs" object.
    /// </summary>
    public GameObject[] slogs;

    public int coin;
    public int plasticCoinDropRate;
    public GameObject VFXPlasticCoin;
    public int rewardCoins;
    public int GetPlasticCoins;
    public bool isCheckGameWin;
    public bool isGameEnd;
    public bool isPause;
    

    /// <summary>
    /// When set, one point of HP is restored after healSpd seconds and the flag clears itself, so
    /// each arming heals once.
    /// </summary>
    public bool isAutoHeal;
    public float healSpd = .5f;
    public float curHealTime;
    public int score;
    public int playerMaxHP;
    public int playerCurHp;
    private bool isSpeedUp;
    public float gameTime;

    public GameObject player;
    public GameObject teamList;
    public GameObject blackMask;
    public GameObject iconNextWave;
    /// <summary>
    /// Six level-two character prefabs indexed by player type 0 to 5, filled by UpdateCharID.
    /// </summary>
    public GameObject[] charLV2;

    void Awake()
    {
        canvasGameplay = GameObject.Find("CanvasGameplay");
        playerMaxHP = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>().godHp;
        iconNextWave = GameObject.Find("icon_next_wave");

        GameObject slogPos = GameObject.Find("slogs");
        foreach (Transform trans in slogPos.transform)
        {
            // Each child must be named by an integer, which becomes its index; a child named "3"
            // lands in slogs[3], so the array must already hold the largest name.
            slogs[int.Parse(trans.name)] = trans.gameObject;
        }
    }

	// Use this for initialization
	void Start () {
        UpdateCharID();
        UpdateTeamList();
        // A godHp of zero falls back to 50, so HP starts above zero and the HP-bar ratio in
        // UpdateHp has a nonzero denominator.
        if (playerMaxHP == 0)
        {
            playerMaxHP = 50;
        }
        playerCurHp = playerMaxHP;      
        CreateEnemySpawner();
        // Coins start at the serialized value plus 50, and the coin label and its animation are
        // refreshed.
        UpdateCoin(50);
	}
	
	// Update is called once per frame
	void Update () {
        gameTime += Time.deltaTime;

        // Key 0 adds 500 coins, holding 9 runs unpaused play at 30x time, and 8 raises every
        // hero's level by one; PlayerController recomputes stats from the level each physics step.
        if (Input.GetKeyDown("0"))
        {
            UpdateCoin(500);
        }
        if (Input.GetKeyDown("9") && !isPause)
        {
            Time.timeScale = 30;
        }
        if (Input.GetKeyUp("9") && !isPause)
        {
            Time.timeScale = 1;
        }
        if (Input.GetKeyDown("8"))
        {
            Transform changeCharacter = GameObject.Find("Characters_dummy").transform;
            foreach (Transform trans in changeCharacter)
            {
                trans.GetComponent<PlayerController>().playerLevel += 1;
            }
        }


        // Every child of Characters_dummy must have a char00 child with PlayerDrag. If any of them
        // reports a drag, the mask is shown; releasing the button always hides it.
        if (Input.GetMouseButton(0) && !isGameEnd)
        {
            bool getDragger = false;
            Transform Characters = GameObject.Find("Characters_dummy").transform;
            foreach(Transform trans in Characters)
            {
                if (trans.transform.Find("char00").GetComponent<PlayerDrag>().isDrag)
                {
                    getDragger = true;
                }
            }
            if (getDragger)
            {
                BlackMaskShow();
            }          
        }

        if (Input.GetMouseButtonUp(0))
        {
            BlackMaskHide();
        }

        // A win needs both the armed flag and an empty Enemy tag search. Clearing the flag
        // afterwards keeps GameWin from running again.
        if (isCheckGameWin && !isGameEnd)
        {
            GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
            if (enemys.Length == 0)
            {
                GetComponent<AudioSource>().volume = 0;
                Time.timeScale = 1f;
                GameWin();
                isCheckGameWin = false;
                Debug.Log("diu test");
            }
        }
        // Pause forces time scale 0 every frame, overriding the mask and speed-up settings, which
        // only set it once.
        if (isPause)
        {
            Time.timeScale = 0;
        }

        if (isAutoHeal && !isGameEnd)
        {
            curHealTime += Time.deltaTime;
            if (curHealTime >= healSpd)
            {
                UpdateHp(1);
                curHealTime = 0;
                isAutoHeal = false;
            }
        }

        // This runs after the pause check. Once the game ends, time scale is held at 1, so the
        // WaitForSeconds delays in loadLevelAdd still elapse.
        if (isGameEnd)
        {
            Time.timeScale = 1;
        }
        
    }

    void UpdateCharID()
    {
        PlayerSetting playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
        // Assumes charID has at least six entries. The type is written onto the loaded prefab
        // itself, so every hero instantiated from it carries that type.
        for (int i = 0; i < 6; i++)
        {
            charLV2[i] = Resources.Load<GameObject>("Character/" + playerSetting.charID[i]);
            charLV2[i].GetComponent<PlayerController>().playerType = i;
        }
    }

    public void UpdateCoin(int change)
    {
        coin += change;
        // The coin label path coin_bg/txt_coin must exist under CanvasGameplay.
        canvasGameplay.transform.Find("coin_bg/txt_coin").GetComponent<Text>().text = coin.ToString();
        canvasGameplay.GetComponent<Animator>().Play("canvasGameplay_coin_update");
    }

    /// <summary>
    /// Positive values heal and negative values damage. HP is clamped to playerMaxHP, and the bar
    /// is scaled by the current-to-max ratio; for example 25 of 50 gives x scale 0.5.
    /// </summary>
    public void UpdateHp(int hp)
    {
        playerCurHp += hp;
        if (playerCurHp > playerMaxHP)
        {
            playerCurHp = playerMaxHP;
        }
        // The isGameEnd guard makes the death path run only once. It clears every enemy and
        // deactivates only the first object tagged EnemySpawn.
        if (playerCurHp <= 0 && !isGameEnd)
        {
            playerCurHp = 0;
            isGameEnd = true;
            Time.timeScale = 1f;
            GetComponent<AudioSource>().volume = 0;
            GameOver("ui01_select_level");
            GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
            foreach(GameObject go in enemys)
            {
                Destroy(go);
            }
            GameObject.FindGameObjectWithTag("EnemySpawn").SetActive(false);
        }
        canvasGameplay.transform.Find("hp_bg/hp_bar").transform.localScale = new Vector3(playerCurHp/(playerMaxHP*1f),1,1);

        if (hp < 0)
        {
            canvasGameplay.GetComponent<Animator>().Play("canvasGameplay_being_atk");
        }
    }

    public void UpdateScore(int newScore)
    {
        score += newScore;
    }

    public void BtnSkipOnpress(Image btn)
    {
        canvasSpeedUp.SetActive(true);

        // Toggles between 1x and 3x time. The button turns opaque white when fast and
        // half-transparent black when normal; while paused, time scale stays 0.
        if (!isPause)
        {
            if (!isSpeedUp)
            {
                isSpeedUp = true;
                Time.timeScale = 3;
                btn.color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                isSpeedUp = false;
                Time.timeScale = 1;
                btn.color = new Color(0f, 0f, 0f, 0.5f);
            }
        }
        else
        {
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// While dragging, time runs at 1.5x, or 3x if sped up. The hero container moves to z -5.5, and
    /// BlackMaskHide puts it back at z 0.
    /// </summary>
    public void BlackMaskShow()
    {
        if (isSpeedUp)
        {
            Time.timeScale = 3f;
        }
        else
        {
            Time.timeScale = 1.5f;
        }
        blackMask.SetActive(true);
        GameObject.Find("Characters_dummy").transform.position = new Vector3(0, 0, -5.5f);
    }
    public void BlackMaskHide()
    {
        if (isSpeedUp)
        {
            Time.timeScale = 3;
        }
        else
        {
            Time.timeScale = 1;
        }
        blackMask.SetActive(false);
        GameObject.Find("Characters_dummy").transform.position = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// The curWave parameter only feeds the label. With "00" formatting, chapter 1 level 3 shows
    /// "01 - 03" and wave 2 of 10 shows "02/10".
    /// </summary>
    public void UpdateWave(int curWave, int maxWave)
    {
        canvasGameplay.transform.Find("txt_level_name").GetComponent<Text>().text = ChapterID.ToString("00") + " - " + levelID.ToString("00");
        canvasGameplay.transform.Find("txt_wave").GetComponent<Text>().text = curWave.ToString("00") + "/" + maxWave.ToString("00");
    }

    public void CanvasWarningActive()
    {
        canvasWarning.SetActive(true);
        canvasWarning.GetComponent<Animator>().Play("New Animation_active");
        canvasWarning.GetComponent<AudioSource>().Play();

    }

    public void UpdateTeamList()
    {
        PlayerSetting playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
        // Slot icons 01 to 06 map to charID[0] to charID[5], each loaded as a sprite from
        // Character/Textures/T_ plus the id.
        teamList.transform.Find("icon_team_char01").GetComponent<Image>().sprite = Resources.Load<Sprite>("Character/Textures/T_" + playerSetting.charID[0]);
        teamList.transform.Find("icon_team_char02").GetComponent<Image>().sprite = Resources.Load<Sprite>("Character/Textures/T_" + playerSetting.charID[1]);
        teamList.transform.Find("icon_team_char03").GetComponent<Image>().sprite = Resources.Load<Sprite>("Character/Textures/T_" + playerSetting.charID[2]);
        teamList.transform.Find("icon_team_char04").GetComponent<Image>().sprite = Resources.Load<Sprite>("Character/Textures/T_" + playerSetting.charID[3]);
        teamList.transform.Find("icon_team_char05").GetComponent<Image>().sprite = Resources.Load<Sprite>("Character/Textures/T_" + playerSetting.charID[4]);
        teamList.transform.Find("icon_team_char06").GetComponent<Image>().sprite = Resources.Load<Sprite>("Character/Textures/T_" + playerSetting.charID[5]);
    }

    public void GameOver(string SceneName)
    {
        canvasGameover.SetActive(true);
        // The plastic coins collected this run are shown and added to the persistent coin total.
        // The next scene loads after a five-second delay.
        GameObject.Find("txt_fail_reward").GetComponent<Text>().text = "x "+GetPlasticCoins;
        PlayerSetting playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
        playerSetting.AddCoins(GetPlasticCoins);
        StartCoroutine(loadLevelAdd(SceneName, "ui04_gameplay", 5.0f));
        canvasGameplay.transform.Find("hp_bg/hp_bar").transform.localScale = new Vector3(0, 1, 1);
    }

    public void GameWin()
    {
        // Five levels per chapter give a running index; chapter 2 level 3 gives 8. If that is at
        // least the stored schedule, the schedule becomes 9, so replaying an earlier level never
        // lowers it.
        int tempID = (ChapterID - 1) * 5 + levelID;
        if (tempID >= PlayerPrefs.GetInt("playerSchedule"))
        {
            PlayerPrefs.SetInt("playerSchedule", tempID + 1);
            PlayerSetting playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
            playerSetting.CheckPlayerSchedule();
        }

        isGameEnd = true;
        Time.timeScale = 1;
        canvasResult.SetActive(true);
        Debug.Log("result_active");
        Debug.Log("tempID: " + tempID + ", Schedule: " + PlayerPrefs.GetInt("playerSchedule"));
    }

    public void BtnResultOk(string SceneName)
    {
        StartCoroutine(loadLevelAdd(SceneName, "ui04_gameplay", 0.5f));
        // Disabling the button stops a second press from starting another load.
        GameObject.Find("btn_ok").GetComponent<Button>().interactable = false;
    }

    IEnumerator loadLevelAdd(string levelName, string UnLevelName, float DelayTime)
    {
        // WaitForSeconds uses scaled time, so this delay depends on the time scale in force.
        yield return new WaitForSeconds(DelayTime);
        GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_active");
        GameObject.Find("CanvasPlayerSetting").GetComponent<Canvas>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        if (UnLevelName != null)
        {
            // The scene at index 1 of the loaded scenes is unloaded; UnLevelName only decides
            // whether any unloading happens. The next scene is then added on top of the remaining
            // ones.
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(1));
        }
        SceneManager.LoadScene(levelName, LoadSceneMode.Additive);
        GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_quit");
        GameObject.Find("CanvasPlayerSetting").GetComponent<AudioSource>().volume = 0.5f;
    }

    void CreateEnemySpawner()
    {
        // Overwrites levelID with the current stage, which GameWin and UpdateWave then use. Stage
        // 1 selects spawners[0].
        levelID = GameObject.Find("CanvasPlayerSetting").GetComponent<SceneController>().curStage;
        GameObject spawner = Instantiate(spawners[levelID-1], new Vector3(7f, -0.55f, -.5f), transform.rotation);
        spawner.transform.parent = GameObject.Find("Enemys_dummy").transform;
    }
}
