using UnityEngine;

/// <summary>
/// One block of the ring or of the BoxSetGet pool. It slides to the place a pattern gives it at a
/// set speed per second and can carry one gem, which goes along with it while it moves.
/// </summary>
public class CubeUnit : MonoBehaviour
{
    public int index;
    public bool isType1;

    private Vector3 from;
    private Vector3 to;
    private float speed;
    private float progress;
    private bool isMoving;
    private bool isSmoothing;
    private bool withGem;
    private IntPair gemLocation;
    private GemUnit gem;
    private Vector3 gemOffset;
    private bool isGemBack;

    public Vector3 Position
    {
        get { return transform.position; }
    }

    /// <summary>
    /// Points from the ring's centre out through this block, flat on the ground.
    /// </summary>
    public Vector3 Direction
    {
        get { return new Vector3(transform.position.x, 0, transform.position.z).normalized; }
    }

    /// <summary>
    /// The block's place at road level (y 0) plus offset; an offset of (0, 2, 0) is pattern row 2.
    /// </summary>
    public Vector3 UpdatePos(Vector3 offset)
    {
        return new Vector3(transform.position.x, 0, transform.position.z) + offset;
    }

    /// <summary>
    /// Sunk under the water, as deep as RoadControler.Reset sinks the blocks behind the player.
    /// </summary>
    public Vector3 DownPosition()
    {
        return new Vector3(transform.position.x, -5, transform.position.z);
    }

    public void StartMove(Vector3 to, float speed, bool isReachTop = false, bool isCall = false, bool isSmoothing = false)
    {
        StartMove(to, speed, isReachTop, isCall, null, isSmoothing);
    }

    /// <summary>
    /// With withGem the block takes a gem from GemControl when it arrives, or at once with
    /// isReachTop so the gem rides up with it. The gem sits at the row of gemLocation, or one row
    /// above the block without it. isSmoothing eases the move in and out over the same time.
    /// </summary>
    public void StartMove(Vector3 to, float speed, bool isReachTop, bool withGem, IntPair gemLocation, bool isSmoothing)
    {
        from = transform.position;
        this.to = to;
        this.speed = speed;
        this.withGem = withGem;
        this.gemLocation = gemLocation;
        this.isSmoothing = isSmoothing;
        progress = 0;
        isMoving = true;
        if (isReachTop && withGem)
        {
            TakeGem();
        }
    }

    /// <summary>
    /// A gem still sinking with the block goes back to GemControl.
    /// </summary>
    public void StopMove()
    {
        isMoving = false;
        if (isGemBack)
        {
            PreloadScene.Instance.gemCtr.SetGem(gem.gameObject, gem);
        }
    }

    /// <summary>
    /// Drops the link on both sides; GemUnit.ReSetCubeUnit calls back here and finds it gone.
    /// </summary>
    public void ResetGem()
    {
        if (gem != null)
        {
            GemUnit oldGem = gem;
            gem = null;
            isGemBack = false;
            oldGem.ReSetCubeUnit();
        }
    }

    /// <summary>
    /// Called with a move down: the gem can no longer be taken, sinks with the block and goes
    /// back to GemControl when the block stops.
    /// </summary>
    public void MoveGem()
    {
        if (gem != null)
        {
            gem.SetMoving();
            isGemBack = true;
        }
    }

    void TakeGem()
    {
        withGem = false;
        Vector3 gemPos = gemLocation != null ? new Vector3(to.x, gemLocation.i, to.z) : to + Vector3.up;
        gemOffset = gemPos - to;
        gem = PreloadScene.Instance.gemCtr.GetGem(this, transform.position + gemOffset);
    }

    void Update()
    {
        if (!isMoving)
        {
            return;
        }

        // Progress runs from 0 to 1 in distance / speed seconds, whether eased or not.
        progress = Mathf.MoveTowards(progress, 1, speed * Time.deltaTime / Mathf.Max(Vector3.Distance(from, to), 0.01f));
        transform.position = Vector3.Lerp(from, to, isSmoothing ? Mathf.SmoothStep(0, 1, progress) : progress);
        if (gem != null)
        {
            gem.transform.position = transform.position + gemOffset;
        }
        if (progress < 1)
        {
            return;
        }

        StopMove();
        if (withGem)
        {
            TakeGem();
        }
        // Ring blocks are children of the RoadControler; a pool block stands alone and, once
        // sunk, goes back to the pool.
        if (transform.parent == null && transform.position == DownPosition())
        {
            PreloadScene.Instance.boxSG.SetBox(gameObject);
        }
    }
}
