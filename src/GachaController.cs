/*
 * Runs the paid character draw. If PlayerSetting's coinNum covers the price, it opens the gacha
 * canvas, draws one of the character prefabs loaded from Resources, then charges and saves the
 * coins. Otherwise it spawns a not-enough-coins effect. Draw results persist in PlayerPrefs under
 * per-character "isUnlock" and "rank" keys: a first draw unlocks the character, and a repeat
 * raises its rank. Back saves, then swaps the additive scene for level select behind the mask
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SceneManagement;

public class GachaController : MonoBehaviour
{
    public int price;
    public Button btnGacha;
    public Text txtPrice;
    public Image charIcon;
    public Text txtcharName;
    public GameObject canvasGacha;
    public GameObject VFXNotEnoughCoins;
    public GameObject[] charList;
    private PlayerSetting playerSetting;

    // Use this for initialization
    void Start()
    {
        // The load order of this array fixes the IDs used in the PlayerPrefs keys.
        charList = Resources.LoadAll("Character", typeof(GameObject)).Cast<GameObject>().ToArray();
        playerSetting = GameObject.Find("CanvasPlayerSetting").GetComponent<PlayerSetting>();
        txtPrice.text = price.ToString();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void BtnGachaOnPress()
    {
        // A balance equal to the price is enough, leaving 0 coins.
        if (playerSetting.coinNum >= price)
        {
            Debug.Log("Gacha Start!");
            canvasGacha.SetActive(true);
            canvasGacha.GetComponent<Animator>().Play("canvasGacha_active");
            GachaChatacter();
            playerSetting.coinNum -= price;
            playerSetting.UpdateCoins();
            playerSetting.SaveData();

        }
        else
        {
            Instantiate(VFXNotEnoughCoins, new Vector3(0, 0, 0), transform.rotation);
        }
    }

    public void BtnGachaSkipOnPress()
    {
        canvasGacha.GetComponent<Animator>().Play("canvasGacha_quit");
    }

    void GachaChatacter()
    {
        // The int Range excludes its upper bound, so with 5 prefabs the IDs are 1 to 4. Index 0 is
        // never drawn.
        int charID = Random.Range(1, charList.Length); 
        Debug.Log("random ID = " + charID);
        charIcon.sprite = charList[charID].transform.Find("char00").GetComponent<SpriteRenderer>().sprite;

        //update playerpref
        int charRank = PlayerPrefs.GetInt("char_" + charID.ToString("00") + "rank");
        // "00" pads the ID, so ID 3 reads "char_03rank". A missing key reads 0 and is shown as
        // level 1. This is the rank before the draw, refreshed later by UpdateCharacterInfo on a
        // repeat.
        txtcharName.text = charList[charID].GetComponent<PlayerController>().charName + "(等級 " + (charRank + 1) + ")";
        int charIsUnlock = PlayerPrefs.GetInt("char_" + charID.ToString("00") + "isUnlock");
        // A missing key reads 0 and counts as locked. The first draw only unlocks, leaving the
        // rank at 0. isLevelUp chooses the animator branch.
        if (charIsUnlock == 0) //unlockchar
        {
            PlayerPrefs.SetInt("char_" + charID.ToString("00") + "isUnlock", 1);
            canvasGacha.GetComponent<Animator>().SetBool("isLevelUp", false);
        }
        else
        {
            PlayerPrefs.SetInt("char_" + charID.ToString("00") + "rank", charRank + 1);
            canvasGacha.GetComponent<Animator>().SetBool("isLevelUp", true);
            //update status
            StartCoroutine(UpdateCharacterInfo(charID));
        }
    }

    IEnumerator UpdateCharacterInfo(int ID)
    {
        // Rereads the rank after 6 s, so a repeat that raised rank 1 to 2 changes the label from
        // level 2 to level 3.
        yield return new WaitForSeconds(6f);
        int charRank = PlayerPrefs.GetInt("char_" + ID.ToString("00") + "rank");
        txtcharName.text = charList[ID].GetComponent<PlayerController>().charName + "(等級 " + (charRank + 1) + ")";
        Debug.Log("char lv : " + PlayerPrefs.GetInt("char_" + ID.ToString("00") + "isUnlock"));
    }

    public void BtnBackOnPress()
    {
        // Persists coins before leaving the screen.
        playerSetting.SaveData();
        GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_active");
        StartCoroutine(loadLevelAdd("ui01_select_level", "ui03_gacha"));
    }

    IEnumerator loadLevelAdd(string levelName , string UnLevelName)
    {
        // WaitForSeconds uses scaled time, so this delay relies on a nonzero Time.timeScale.
        yield return new WaitForSeconds(0.5f);
        if (UnLevelName != null)
        {
            // The async unload is started but not awaited. A null name skips the unload and only
            // adds the new scene.
            SceneManager.UnloadSceneAsync(UnLevelName);
        }
        SceneManager.LoadScene(levelName, LoadSceneMode.Additive);
        GameObject.Find("CanvasMask").GetComponent<Animator>().Play("canvasMask_quit");
    }
}
