using System.Collections;

/// <summary>
/// One way of bringing a pattern's cubes into place, run as a coroutine by
/// PatternMovementController.
/// </summary>
public interface IPatternMovement
{
    /// <summary>
    /// The movement bit that a pattern's moveType must hold for this movement to be used.
    /// </summary>
    Pattern.MoveType Type { get; }

    /// <summary>
    /// Moves the columns onto roads, with gems on that many of the pattern's gem points.
    /// </summary>
    IEnumerator Move(Pattern pattern, CubeUnit[] roads, int gems);

    /// <summary>
    /// Moves the columns onto roads, one gem flag for each column that has a gem point, in order.
    /// </summary>
    IEnumerator Move(Pattern pattern, CubeUnit[] roads, bool[] gemSequence);
}
