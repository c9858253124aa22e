/*
 * Spawns pooled boxes that burst from a point and hop outward in a ring, then drop below y =
 * -0.25, sometimes calling a wave, and return to the pool. Start pre-creates numberBox boxes
 * parked at y = -100, and GetBox pops one or instantiates more when the pool is empty. Landing
 * picks the box count from how negative step is, HitGem always uses five, and both start one
 * JumpToDie coroutine per box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnLand : MonoBehaviour
{
    public GameObject boxPrefabs;

    public int numberBox;

    public float speedMin;
    public float speedMax;

    public float JumpHeightMin;
    public float jumpHeightMax;

    public float JumpTimeMin;
    public float JumpTimeMax;
	
    public List<GameObject> listBox;

    float speedY;

    void Start()
    {
        listBox = new List<GameObject>();
        for(int i=0;i<numberBox;i++)
        {
            GameObject box = Instantiate(boxPrefabs, new Vector3(0, -100, 0), Quaternion.identity);
            box.transform.SetParent(transform);
            listBox.Add(box);
        }
    }

    GameObject GetBox()
    {
        GameObject box;
        if (listBox.Count == 0)
        {
            box = Instantiate(boxPrefabs, new Vector3(0, -100, 0), Quaternion.identity);
            box.transform.SetParent(transform);
        }
        else
        {
            box = listBox[listBox.Count - 1];
            listBox.RemoveAt(listBox.Count - 1);
        }
        return box;
    }

    public void Landing(float step, Vector3 playerPos, Vector3 playerDirect)
    {
        int number=0;

        // A more negative step means more boxes: -0.75 gives 7, -0.3 gives 2, and -0.25 or above
        // gives none.
        if (step < -0.8f)
            number = 9;
        else if (step < -0.7f)
            number = 7;
        else if (step < -0.6f)
            number = 5;
        else if (step < -0.5f)
            number = 3;
        else if (step < -0.25f)
            number = 2;

        if(number!=0)
        {
            playerDirect = playerDirect.normalized;
            float degree = 360f / number;

            for (int i=0;i< number; i++)
            {
                Transform box = GetBox().transform;
                box.position = playerPos;
                StartCoroutine(JumpToDie(box, i, degree, playerDirect));
            }
        }
    }

    IEnumerator JumpToDie(Transform box, int count, float degree, Vector3 playerDirect)
    {
        float currentY = box.position.y;
        float timeJumpCounter = 0f;

        // Box i heads at a yaw within ±20% of i*degree, so the boxes fan around the circle; with 5
        // boxes, box 2 aims between 115.2° and 172.8°. The normalized playerDirect adds a shared
        // push of 8 units per second.
        Vector3 onlandDirect = Quaternion.Euler(0f, Random.Range(count * degree*0.8f, count * degree*1.2f), 0f) * Vector3.forward * Random.Range(speedMin, speedMax) +playerDirect*8;

        float JumpHeight = Random.Range(JumpHeightMin, jumpHeightMax);
        float JumpTime = Random.Range(JumpTimeMin, JumpTimeMax);

        Vector3 euler = new Vector3(Random.value, Random.value, Random.value);
        box.eulerAngles = euler * 360;
        
        // A box that starts below -0.25 skips the flight and is recycled at once.
        while (box.position.y >= -0.25f)
        {
            timeJumpCounter+= Time.deltaTime;
            box.Translate(new Vector3(onlandDirect.x * Time.deltaTime, GetSpeedY(timeJumpCounter, JumpHeight, JumpTime) * Time.deltaTime, onlandDirect.z * Time.deltaTime), Space.World);
            yield return null;
        }

        if (Random.value > 0.4f)
        {
            WaveControl.Instance.CallWave(box.position,false,false);
        }

        box.position = new Vector3(0, -100, 0);
        listBox.Add(box.gameObject);
    }

    float GetSpeedY(float timeJumpCounter, float JumpHeight, float JumpTime)
    {
        // Vertical speed falls linearly from 2H/T to zero at t = T, so the box rises H by time T
        // and returns to its start height at 2T; H 2 and T 0.5 give 8 units per second at launch.
        return (((2 * JumpHeight) / JumpTime) - ((2 * JumpHeight) / (JumpTime * JumpTime)) * timeJumpCounter);
    }

    public void HitGem(Vector3 playerPos, Vector3 playerDirect)
    {
        int number = 5;

        playerDirect = playerDirect.normalized;
        float degree = 360f / number;

        for (int i = 0; i < number; i++)
        {
            Transform box = GetBox().transform;
            box.position = playerPos;
            StartCoroutine(JumpToDie(box, i, degree, playerDirect));
        }
    }
}
