/*
 * Static helpers that return a float, int or double unchanged, or convert between int and float or
 * double with plain C# casts.
 */
namespace CYBEVIO
{
    public static class CastHelper
    {
        public static float PassFloat(float val)
        {
            return val;
        }

        public static int PassInt(int val)
        {
            return val;
        }

        public static double PassDouble(double val)
        {
            return val;
        }

        public static int Float2Int(float val)
        {
            // The cast truncates toward zero, so 2.9f gives 2 and -2.9f gives -2.
            return (int)val;
        }

        public static int Double2Int(double val)
        {
            // Same truncation toward zero as Float2Int, so 7.99 gives 7.
            return (int)val;
        }

        public static float Int2Float(int val)
        {
            return (float)val;
        }

        public static double Int2Double(int val)
        {
            return (double)val;
        }
    }

}
