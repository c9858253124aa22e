/// <summary>
/// Chooses the next pattern to raise ahead of the runner.
/// </summary>
public interface IPatternStrategy
{
    Pattern GetPattern(int score);

    /// <summary>
    /// Starts the choice over, as at the start of a run.
    /// </summary>
    void Reset();
}
