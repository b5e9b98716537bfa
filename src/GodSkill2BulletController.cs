using UnityEngine;

public class GodSkill2BulletController : MonoBehaviour
{

    public float spdX;
    public int damage;
    public GameObject VFXHP;
    public GameObject VFXExplosion;
    public Color damageColor;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += new Vector3(spdX, 0, 0);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            GameObject damageHP = Instantiate(VFXHP, other.transform.position, other.transform.rotation);
            damageHP.transform.Find("hp/txt_hp").GetComponent<TextMesh>().text = damage.ToString();
            damageHP.transform.Find("hp/txt_hp_bg").GetComponent<TextMesh>().text = damage.ToString();
            damageHP.transform.Find("hp/txt_hp").GetComponent<TextMesh>().color = damageColor;
            damageHP.transform.parent = GameObject.Find("VFX_dummy").transform;
            // curHp must change before UpdateHp, which reads it to rescale the bar and may call
            // Die.
            other.GetComponent<EnemyHpBarHide>().ShowHpBar();
            other.GetComponent<EnemyController>().curHp -= damage;
            other.GetComponent<EnemyController>().UpdateHp();
            Instantiate(VFXExplosion, transform.position, transform.rotation);
            // The bullet is destroyed at its first enemy hit.
            Destroy(gameObject);
        }
    }
}
