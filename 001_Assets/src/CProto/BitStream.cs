/*
 * Declares an empty BitStream class in the CProto namespace.
 */
namespace CProto
{
    public class BitStream
    {
    }
}
