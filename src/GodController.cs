using UnityEngine;
using UnityEngine.UI;

public class GodController : MonoBehaviour {
    private MainGame maingame;
    public GameObject tempGun;
    // Use this for initialization
    void Start()
    {
        tempGun = GameObject.Find("gun");
        maingame = GameObject.Find("MainGame").GetComponent<MainGame>();
    }

    // Update is called once per frame
    void Update()
    {
        // If got touch....
        if (Input.GetMouseButtonUp(0))
        {
            Vector2 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // ... and it hit us...
            if (GetComponent<Collider2D>().OverlapPoint(touchPos))
            {
                maingame.UpdateCoin(-1);
                tempGun.GetComponent<GodSkill2GunController>().Fire(maingame.curWave);
            }
        }
    }
}
