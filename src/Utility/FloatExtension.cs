/*
 * Remapping of a float from one range to another as an extension, built on MathTools.Remap:
 * linear and unclamped. RemapSimple maps onto 0..1.
 */
namespace Ru.Mirefen.Utility
{
    public static class FloatExtension
    {
        public static float Remap(this float value, float from1, float to1, float from2, float to2)
        {
            return MathTools.Remap(value, from1, to1, from2, to2);
        }

        public static float RemapSimple(this float value, float from, float to)
        {
            // Example: 3f.RemapSimple(0, 4) gives 0.75.
            return MathTools.Remap(value, from, to, 0f, 1f);
        }
    }
}
