/*
 * Applies the saved sound setting on load, and on the start button plays a mask animation and
 * loads the game settings scene half a second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement; //場景管理

public class TitleScreen : MonoBehaviour
{

    public GameObject maskAnim;

    void Start()
    {
        // A missing "sound" key reads as 0, so sound starts muted.
        if (PlayerPrefs.GetInt("sound")==0)
            AudioListener.volume = 0;
        else
            AudioListener.volume = 1;        
    }

    void Update()
    {

    }

    public void BtnStartGameOnPress()
    {
        maskAnim.SetActive(true);
        maskAnim.GetComponent<Animator>().Play("canvasMask_active");
        StartCoroutine(LoadLevel());
    }

    IEnumerator LoadLevel()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("ui99_gameSetting");
    }
}
