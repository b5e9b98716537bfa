/*
 * Moves the object out to a random offset within distance of its start position and back again,
 * once every speed seconds, shaped by curve, then picks a new offset.
 */
using UnityEngine;
//** 上下晃動
public class Wiggle : MonoBehaviour
{
    public AnimationCurve curve;
    public Vector3 distance;
    public float speed;

    private Vector3 startPos, toPos;
    private float timeStart;

    private void randomToPos()
    {
        toPos = startPos;
        toPos.x += Random.Range(-1f, 1f) * distance.x;
        toPos.y += Random.Range(-1f, 1f) * distance.y;
        toPos.z += Random.Range(-1f, 1f) * distance.z;
        timeStart = Time.time;
    }

    // Use this for initialization
    void Start()
    {
        startPos = transform.position;
        randomToPos();
    }

    // Update is called once per frame
    void Update()
    {
        // speed must be positive. The first half of each cycle moves outward using amount*2 and
        // the second half moves back using (amount-0.5)*2, so a linear 0-to-1 curve goes out and
        // home; the frame where lerp passes 1 leaves the position unchanged.
        float lerp = (Time.time - timeStart) / speed;
        float amount = curve.Evaluate(lerp);
        if (lerp > 1)
        {
            randomToPos();
        }
        else if (lerp < 0.5)
        {
            transform.position = Vector3.Lerp(startPos, toPos, amount * 2f);
        }
        else
        {
            transform.position = Vector3.Lerp(toPos, startPos, (amount - 0.5f) * 2f);
        }
    }
}
