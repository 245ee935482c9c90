/*
 * Wraps a stepped zero-based index; e.g. 0, delta -1, count 5 gives 4.
 */
namespace WelroRix.Maths
{
    public static class MathHelper
    {
        public static void ModifyZeroBasedIndex(ref int _iIndex, int _iDelta, int _iCount)
        {
            _iIndex = ((_iIndex + _iDelta) % _iCount + _iCount) % _iCount;
        }
    }
}
