using UnityEngine;
using System;

/// <summary>
/// One pool of PoolObj: firstCount copies of prefObject are made up front, inactive when
/// isDeActive.
/// </summary>
[Serializable]
public class InputObj
{
    public TypeObj type;
    public GameObject prefObject;
    public int firstCount;
    public bool isDeActive;
}
