/*
 * Drops leaves from random points at height 20 at random intervals, tumbling each down to just
 * below zero, sometimes calling a wave where it lands, then parks it at y = -100 on a stack for
 * reuse. FallingLeaves loops forever calling GetLeaf, which pops a parked leaf or instantiates a
 * new child, and each leaf gets its own Fall coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NationalControl : MonoBehaviour
{
    public GameObject listPrefabs;

    public float timeWaitMin;
    public float timeWaitMax;
    public float speedMin;
    public float speedMax;
    public int speedRMin;
    public int speedRMax;

    public float rangeX;
    public float rangeZ;

    public float percentWave;

    List<GameObject> listLeafDisable;

    void Start()
    {
        listLeafDisable = new List<GameObject>();

        StartCoroutine(FallingLeaves());
    }

    IEnumerator FallingLeaves()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(timeWaitMin, timeWaitMax));
            GetLeaf();
        }
    }

    void GetLeaf()
    {
        GameObject leaf;

        if(listLeafDisable.Count == 0)
        {
            leaf = Instantiate<GameObject>(listPrefabs);
            leaf.transform.SetParent(transform);
        }
        else
        {
            leaf = listLeafDisable[listLeafDisable.Count - 1];
            listLeafDisable.RemoveAt(listLeafDisable.Count - 1);
        }

        StartCoroutine(Fall(leaf));
    }

    IEnumerator Fall(GameObject leaf)
    {
        leaf.transform.position = new Vector3(Random.Range(-rangeX, rangeX), 20, Random.Range(-rangeZ, rangeZ));
        Vector3 direct = Quaternion.Euler(Random.Range(-20f, 20f), 0, Random.Range(-45f, 45f)) * Vector3.down;
        float speed = Random.Range(speedMin, speedMax);
        direct *= speed;

        // Random.Range with int arguments excludes speedRMax, so the spin scale runs from
        // speedRMin to speedRMax - 1.
        Vector3 euler = new Vector3(Random.value, Random.value, Random.value) * Random.Range(speedRMin, speedRMax);

        // The leaf tumbles while it falls along its world direction.
        while(leaf.transform.position.y>-0.25f)
        {
            leaf.transform.Translate(direct * Time.deltaTime, Space.World);
            leaf.transform.Rotate(euler * Time.deltaTime, Space.World);

            yield return null;
        }

        // A wave follows with probability of about 1 - percentWave; a percentWave of 0.3 gives
        // roughly 70%.
        if(Random.value > percentWave)
        {
            WaveControl.Instance.CallWave(leaf.transform.position, false, false);
        }

        leaf.transform.position = new Vector3(0, -100, 0);
        listLeafDisable.Add(leaf);
    }
}
