/*
 * On Awake, marks its GameObject to survive scene loads.
 */
using UnityEngine;


public class DontDestroyOnLoadCtrl : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
