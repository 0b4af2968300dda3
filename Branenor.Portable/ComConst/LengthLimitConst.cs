/*
 * Named integer length limits, each equal to the number in its name.
 */
namespace Branenor.Portable.ComConst
{
    public class LengthLimitConst
    {
        public const int Length32 = 32;
        public const int Length64 = 64;
        public const int Length128 = 128;
        public const int Length244 = 244;
        public const int Length256 = 256;
    }
}
