/// <summary>
/// Road lengths in cubes. A jump lasts 2 x JumpTime; at the runner's speed it covers about eight
/// cubes of the ring, so a sunk stretch of five can be jumped with room to spare.
/// </summary>
public class GameDefine
{
    /// <summary>
    /// Length of a sunk stretch: one jump wide.
    /// </summary>
    public const int DeactiveLength = 5;

    /// <summary>
    /// Plain road cubes between two patterns, room to land and take off again.
    /// </summary>
    public const int DistanceBetweenPatterns = 4;
}
