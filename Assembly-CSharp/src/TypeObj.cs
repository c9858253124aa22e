/// <summary>
/// The kinds of object PoolObj keeps, one pool each.
/// </summary>
public enum TypeObj
{
    Cube,
    Box,
    Gem,
    Leaf
}
