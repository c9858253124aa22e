/*
 * Singleton that picks a movement strategy for a pattern and runs it as a coroutine on this
 * component. The strategies are registered in Start, so Move must not be called before Start has
 * run, while the list is still null.
 */
using System.Collections.Generic;
using UnityEngine;

public class PatternMovementController : MonoBehaviour
{
    private List<IPatternMovement> patternMovements;

    public static PatternMovementController Instance;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        patternMovements = new List<IPatternMovement>();
        patternMovements.Add(new MoveUp());
        patternMovements.Add(new MoveDown());
        patternMovements.Add(new MoveIn());
        patternMovements.Add(new MoveFall());
    }

    public void Move(Pattern pattern, CubeUnit[] roads, int gems) 
    {
        List<IPatternMovement> found = FindMovements(pattern.moveType);

        if (found.Count > 0)
        {
            // When several strategies match, one is chosen uniformly, since Random.Range with ints
            // excludes the upper bound.
            int index = Random.Range(0, found.Count);

            StartCoroutine(found[index].Move(pattern, roads, gems));
        } else {
            Debug.LogWarning("No movement found for pattern " + pattern.name);
        }
    }

    public void Move(Pattern pattern, CubeUnit[] roads, bool[] gemSequence)
    {
        List<IPatternMovement> found = FindMovements(pattern.moveType);
    
        if (found.Count > 0)
        {
            int index = Random.Range(0, found.Count);
            StartCoroutine(found[index].Move(pattern, roads, gemSequence));
            Debug.Log("Movement " + found[index] + ", pattern " + pattern.name);
        }
        else
        {
            Debug.LogWarning("No movement found for pattern " + pattern.name);
        }
    }

    List<IPatternMovement> FindMovements(int type) {
        return patternMovements.FindAll((IPatternMovement x) => {
            // moveType is read as a bit mask: a strategy matches when its Type shares any bit with
            // it.
            return (type & (int)x.Type) != 0;
        });
    }
}
