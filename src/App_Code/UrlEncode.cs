/*
 * Declares an empty public class, UrlEncode, in the NORROZA namespace.
 */
namespace NORROZA
{
    public class UrlEncode
    {
    }
}
