/*
 * Declares an empty public class, GlobalDateTime, in the NORROZA namespace.
 */
namespace NORROZA
{
    public class GlobalDateTime
    {
    }
}
