/*
 * Copies sourceBytes into the front of targetBytes in place and stops at the shorter length;
 * target bytes past the source length keep their values.
 */
using System.Linq;

namespace Assets.Core.Helper
{
    public class Parse
    {
        public static void Bytes(byte[] sourceBytes, ref byte[] targetBytes)
        {
            var sourceNum = sourceBytes.Count();
            var targetNum = targetBytes.Count();
            if (sourceNum > targetNum) sourceNum = targetNum;
            for (int i = 0; i < sourceNum; ++i)
            {
                targetBytes[i] = sourceBytes[i];
            }
        }
    }
}
