/*
 * Fires a burst of bullets. Fire stores the attack value, resets the count and starts a coroutine.
 * Every 0.1 s it spawns one bullet with a random vertical offset of up to 0.2 plus a muzzle flash,
 * restarting itself until bulletCount have been fired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GodSkill2GunController : MonoBehaviour
{
    public int damage;
    public int curBullet;
    public int bulletCount;
    public GameObject bullet;
    public GameObject VFXFireLight;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Fire(int atk)
    {
        damage = atk;
        curBullet = 0;
        StartCoroutine(CreateBullet());
    }

    IEnumerator CreateBullet()
    {
        yield return new WaitForSeconds(0.1f);
        Vector3 tempOffset = new Vector3(0, Random.Range(0.2f, -0.2f), 0);
        GameObject tempBullet = Instantiate(bullet, transform.position + tempOffset, transform.rotation);
        Instantiate(VFXFireLight, transform.position + tempOffset, transform.rotation);
        // Integer division makes damage step up every 7 attack points: GodController passes
        // curWave, and wave 14 gives 2^(2+2) = 16, while waves 0 to 6 give 4.
        tempBullet.GetComponent<GodSkill2BulletController>().damage = (int)Mathf.Pow(2, (damage / 7) + 2);
        curBullet++;
        // The count is checked after firing, so the first shot comes after 0.1 s, and a
        // bulletCount of 0 or 1 still fires one bullet.
        if (curBullet < bulletCount)
        {
            StartCoroutine(CreateBullet());
        }
    }
}
