/*
 * Controls the level select screen. Start resets the time scale and copies PlayerSetting's level,
 * exp and coins into PlayerPrefs. It also turns on the shared "CanvasPlayerSetting" canvas and its
 * music, and restores the sound toggle from the saved "sound" pref. Update redraws the background
 * from the scroll snap's index, plus the exp bar and labels, every frame. Navigation buttons play
 * the mask animation and swap this additive scene for another. The sound button uses its own name
 * as the on/off state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectController : MonoBehaviour {
    public Image levelBG;
    public Sprite[] bgSprite;
    private PlayerSetting playerSetting;
    // Use this for initialization
    void Start () {
        // Time.timeScale is global and outlives scene changes. Setting 1 here lets the
        // WaitForSeconds in loadLevelAdd run on this screen.
        Time.timeScale = 1;
        playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
        PlayerPrefs.SetInt("playerLevel", playerSetting.playerLevel);
        PlayerPrefs.SetInt("playerCurExp", playerSetting.playerCurExp);
        PlayerPrefs.SetInt("coins", playerSetting.coinNum);
        GameObject.Find("CanvasPlayerSetting").GetComponent<AudioSource>().Play();
        GameObject.Find("CanvasPlayerSetting").GetComponent<AudioSource>().volume = 1f;
        GameObject.Find("CanvasPlayerSetting").GetComponent<Canvas>().enabled = true;
        GameObject.Find("CanvasPlayerSetting").GetComponent<Animator>().Play("canvasPlayerSetting_mode1");
        // A missing "sound" key reads 0, so sound starts muted until the pref is set.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            GameObject btn_sound_on = GameObject.Find("btn_sound_on");
            AudioListener.volume = 0f;
            // The rename is the stored state that BtnSoundOnPress reads back.
            btn_sound_on.name = "btn_sound_off";
            btn_sound_on.transform.Find("light").GetComponent<Image>().enabled = false;
        }
        else
        {
            GameObject btn_sound_on = GameObject.Find("btn_sound_on");
            AudioListener.volume = 1f;
            btn_sound_on.name = "btn_sound_on";
            btn_sound_on.transform.Find("light").GetComponent<Image>().enabled = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // miniButtonNum must stay within bgSprite's length.
        levelBG.sprite = bgSprite[GetComponent<ScrollRectSnapLevel>().miniButtonNum];
        // The 1f forces float division: 30 of 120 exp gives a bar scale of 0.25.
        GameObject.Find("player_exp_bar").transform.localScale = new Vector3(playerSetting.playerCurExp * 1f / playerSetting.playerMaxExp, 1, 1);
        GameObject.Find("txt_player_level").GetComponent<Text>().text = playerSetting.playerLevel.ToString();
        GameObject.Find("txt_player_exp").GetComponent<Text>().text = playerSetting.playerCurExp + "/" + playerSetting.playerMaxExp;
    }

    public void BtnLevelOnPress(string levelName)
    {
        // Only the level button hides the shared canvas; the other destinations keep it visible.
        GameObject.Find("CanvasPlayerSetting").GetComponent<Canvas>().enabled = false;
        GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_active");
        StartCoroutine(loadLevelAdd(levelName, "ui01_select_level"));
    }

    public void BtnTeamOnPress()
    {
        GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_active");
        StartCoroutine(loadLevelAdd("ui02_character_select", "ui01_select_level"));
    }

    public void BtnEndless()
    {
        GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_active");
        StartCoroutine(loadLevelAdd("ui03_endless", "ui01_select_level"));
    }
    public void BtnGachaOnPress()
    {
        GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_active");
        StartCoroutine(loadLevelAdd("ui03_gacha", "ui01_select_level"));
    }

    /// <summary>
    /// Waits 0.5 s in scaled time after the mask starts. It then starts the old scene's async
    /// unload without awaiting it, adds the new scene and plays the mask's exit.
    /// </summary>
    IEnumerator loadLevelAdd(string levelName, string UnLevelName)
    {
        yield return new WaitForSeconds(0.5f);
        if (UnLevelName != null)
        {
            SceneManager.UnloadSceneAsync(UnLevelName);
        }
        SceneManager.LoadScene(levelName, LoadSceneMode.Additive);
        GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_quit");
    }

    public void BtnSoundOnPress(GameObject btn)
    {
        // State comes only from the name, so it must match exactly what Start set.
        if (btn.name == "btn_sound_on")
        {
            AudioListener.volume = 0f;
            PlayerPrefs.SetInt("sound", 0);
            btn.name = "btn_sound_off";
            btn.transform.Find("light").GetComponent<Image>().enabled = false;
        }
        else
        {
            AudioListener.volume = 1f;  
            PlayerPrefs.SetInt("sound", 1);
            btn.name = "btn_sound_on";
            btn.transform.Find("light").GetComponent<Image>().enabled = true;
        }
    }

    //for test , add player schedule by 1
    public void BtnTempAddSchedule()
    {
        // Changes only the in-memory value and writes no PlayerPrefs key.
        GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>().playerSchedule += 1;
    }

    public void BtnScheduleReset()
    {
        // Writes both the saved pref and the live value, so the reset holds now and after a
        // reload.
        PlayerPrefs.SetInt("playerSchedule", 1);
        GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>().playerSchedule = 1;
    }
}
