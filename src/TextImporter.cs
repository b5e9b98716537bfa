/*
 * Shows one dialogue entry at a time with a typewriter effect. The text, font size, background
 * colour and talking animation all come from parallel arrays at the same index, so every array
 * must cover each ID passed to StartUpdateText. Holding the 0 key speeds everything up through the
 * global time scale.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI; //UI用途

public class TextImporter : MonoBehaviour
{
    public string[] dialogues; //戲話對話內容，儲存在 string 陣列
    public Animator[] charsTalk; //角色動畫
    public int[] fontSizes;
    public Color[] bgColors; //背景顏色
    public Text textMesh; //文字框
    public Image msgBg; //背景

    void Start()
    {
    }

    void Update()
    {
        // Triples Time.timeScale while held, so the scaled WaitForSeconds in UpdateDialogues types
        // three times faster.
        if (Input.GetKeyDown("0"))
            Time.timeScale = 3f;

        if (Input.GetKeyUp("0"))
            Time.timeScale = 1f;
    }

    public void StartUpdateText(int dialogueID)
    {
        if (bgColors[dialogueID].a == 0)
            textMesh.color = new Color(bgColors[dialogueID].r, bgColors[dialogueID].g, bgColors[dialogueID].b);
        else
            textMesh.color = new Color(0.1f, 0.1f, 0.1f);

        StopAllCoroutines(); //a line still being typed stops
        StartCoroutine(UpdateDialogues(dialogueID)); //update 下列對話
        textMesh.fontSize = fontSizes[dialogueID]; //改變字體大小
        if (charsTalk[dialogueID] != null)
            charsTalk[dialogueID].Play("story_char_talk"); //角色動畫
        msgBg.color = bgColors[dialogueID]; //改變背景
    }

    IEnumerator UpdateDialogues(int id)
    {
        // i runs up to Length inclusive so the last step shows the whole string; a 50-character
        // line takes 51 steps of 0.02 s, about one second.
        for (int i = 0; i <= dialogues[id].Length; i++)
        {
            textMesh.text = dialogues[id].Substring(0, i);
            yield return new WaitForSeconds(0.02f);
        }
    }
}
