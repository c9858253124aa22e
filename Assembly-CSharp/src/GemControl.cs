using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools the gems. A cube asks for one with GetGem; it comes back through SetGem once it has been
/// taken and faded out, has sunk with its cube, or the round is reset.
/// </summary>
public class GemControl : MonoBehaviour
{
    public GameObject gemPrefab;
    public int numberGem;

    private List<GemUnit> listGem;
    private List<GemUnit> listGemUsing;
    private Color fogColor;
    private Vector3 posUnUse = Vector3.down * 100;

    void Awake()
    {
        listGem = new List<GemUnit>();
        listGemUsing = new List<GemUnit>();
        for (int i = 0; i < numberGem; i++)
        {
            listGem.Add(NewGem());
        }
    }

    GemUnit NewGem()
    {
        GameObject gem = Instantiate(gemPrefab, posUnUse, Quaternion.identity);
        gem.transform.SetParent(transform);
        // The player picks gems up by this tag, through the trigger.
        gem.tag = "Gem";
        gem.GetComponent<BoxCollider>().isTrigger = true;
        GemUnit gemUnit = gem.GetComponent<GemUnit>();
        gemUnit.EnableBox(false);
        gemUnit.SetFogColor(fogColor);
        return gemUnit;
    }

    /// <summary>
    /// Lends a gem to the cube, standing at pos; it fades in and can be taken at once.
    /// </summary>
    public GemUnit GetGem(CubeUnit cube, Vector3 pos)
    {
        GemUnit gem;
        if (listGem.Count == 0)
        {
            gem = NewGem();
        }
        else
        {
            gem = listGem[listGem.Count - 1];
            listGem.RemoveAt(listGem.Count - 1);
        }
        listGemUsing.Add(gem);
        gem.transform.position = pos;
        gem.SetCubeUnit(cube);
        gem.SetOn();
        gem.EnableBox(true);
        gem.FadeIn(0.2f);
        return gem;
    }

    /// <summary>
    /// Unlinks the gem from its cube and parks it in the pool; a gem already back is left as it is.
    /// </summary>
    public void SetGem(GameObject gem, GemUnit gemUnit)
    {
        gemUnit.ReSetCubeUnit();
        if (listGemUsing.Remove(gemUnit))
        {
            gemUnit.SetOff();
            gemUnit.EnableBox(false);
            gem.transform.position = posUnUse;
            listGem.Add(gemUnit);
        }
    }

    public void Resetgem()
    {
        for (int i = listGemUsing.Count - 1; i >= 0; i--)
        {
            SetGem(listGemUsing[i].gameObject, listGemUsing[i]);
        }
    }

    public void ChangeFogColor(Color col)
    {
        fogColor = col;
        listGem.ForEach(gem => gem.SetFogColor(col));
        listGemUsing.ForEach(gem => gem.SetFogColor(col));
    }

    /// <summary>
    /// The player took the gem: it leaves its cube, fades out (GemUnit hands it back after) and
    /// bursts boxes forward along the ring.
    /// </summary>
    public void HitPlayer(GameObject gem, GemUnit gemUnit)
    {
        gemUnit.ReSetCubeUnit();
        gemUnit.EnableBox(false);
        gemUnit.FadeOut(0.2f);
        Vector3 pos = gem.transform.position;
        PreloadScene.Instance.onland.HitGem(pos, new Vector3(-pos.z, 0, pos.x));
    }
}
