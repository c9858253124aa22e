/*
 * Declares an empty class with no members inside the AssemblyCSharp namespace.
 */
namespace AssemblyCSharp
{
    public class EmptyClass
    {
    }
}
