/*
 * Hides an enemy's hp bar a set time after it was last shown. ShowHpBar turns both sprites on and
 * restarts the countdown. Update counts down only while the bar is shown, then turns both sprites
 * off.
 */
using UnityEngine;

public class EnemyHpBarHide : MonoBehaviour {
    public bool isShow;
    public float showTime;
    public float counter;
	// Use this for initialization
	void Start () {
        counter = showTime;
	}
	
	// Update is called once per frame
	void Update () {
		if (isShow)
        {
            // The check comes before the decrement, so the bar hides on the frame after the
            // counter reaches zero. The counter is refilled at that point, ready for the next
            // show.
            if (counter <= 0)
            {
                counter = showTime;
                transform.Find("hp_bg").GetComponent<SpriteRenderer>().enabled = false;
                transform.Find("hp_bg/hp").GetComponent<SpriteRenderer>().enabled = false;
                isShow = false;
            }
            counter -= Time.deltaTime;
        }
	}

    public void ShowHpBar()
    {
        isShow = true;
        counter = showTime;
        transform.Find("hp_bg").GetComponent<SpriteRenderer>().enabled = true;
        transform.Find("hp_bg/hp").GetComponent<SpriteRenderer>().enabled = true;
    }
}
