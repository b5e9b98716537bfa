/*
 * Manages two god-skill buttons with cooldowns. Pressing a skill fires its effect, disables the
 * button and shows a countdown. Update ticks each disabled skill's timer down, shows it rounded,
 * and re-enables the button when the timer reaches zero. Skill 1 also heals the player through
 * MainGame on the same object. Skill 2 spawns only its effect prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GodSkillController : MonoBehaviour {
    public float skill1curCD;
    public int skill1CD;
    public float skill2curCD;
    public int skill2CD;
    public bool isSkill1Enabled;
    public bool isSkill2Enabled;
    public GameObject VFXSkill1;
    public GameObject VFXSkill2;
    Button BtnSkill1;
    Button BtnSkill2;
    Text txtSkill1CD;
    Text txtSkill2CD;
    // Use this for initialization
    void Start()
    {
        // Buttons are found by name, and each must have its countdown text child.
        BtnSkill1 = GameObject.Find("btn_godskill1").GetComponent<Button>();
        BtnSkill2 = GameObject.Find("btn_godskill2").GetComponent<Button>();
        txtSkill1CD = BtnSkill1.transform.Find("txt_godskill1_cd").GetComponent<Text>();
        txtSkill2CD = BtnSkill2.transform.Find("txt_godskill2_cd").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // While a skill is off, its timer runs in scaled time. A skill that starts disabled with a
        // timer of 0 re-enables on the first frame.
        if (!isSkill1Enabled)
        {
            skill1curCD -= Time.deltaTime;
            // "0" rounds for display, so 4.6 seconds shows as 5.
            txtSkill1CD.text = skill1curCD.ToString("0");
            if (skill1curCD <= 0)
            {
                isSkill1Enabled = true;
                BtnSkill1.interactable = true;
                txtSkill1CD.gameObject.SetActive(false);
            }
        }
        if (!isSkill2Enabled)
        {
            skill2curCD -= Time.deltaTime;
            txtSkill2CD.text = skill2curCD.ToString("0");
            if (skill2curCD <= 0)
            {
                isSkill2Enabled = true;
                BtnSkill2.interactable = true;
                txtSkill2CD.gameObject.SetActive(false);
            }
        }
    }

    public void BtnSkill1OnPress()
    {
        MainGame maingame = GetComponent<MainGame>();
        // Heals 20% of max hp, truncated: 95 gives 19. The positive value is what makes this a
        // heal, where enemy attacks pass a negative one.
        maingame.UpdateHp((int)(maingame.playerMaxHP * 0.2f));
        Instantiate(VFXSkill1, transform.position, transform.rotation);
        BtnSkill1.interactable = false;
        isSkill1Enabled = false;
        // The cooldown is in seconds, taken from the int setting.
        skill1curCD = skill1CD;
        txtSkill1CD.gameObject.SetActive(true);
    }
    public void BtnSkill2OnPress()
    {
        Instantiate(VFXSkill2, transform.position, transform.rotation);
        BtnSkill2.interactable = false;
        isSkill2Enabled = false;
        skill2curCD = skill2CD;
        txtSkill2CD.gameObject.SetActive(true);
    }
}
