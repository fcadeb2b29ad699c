/*
 * Float and Vector3 helpers that compare positions on x and z only, after rounding each coordinate
 * to two decimals; y is ignored.
 */
using System;
using UnityEngine;

namespace Assets.Utilities
{
    static class ClassExstensions
    {
        public static float Round(this float value, int percision)
        {
            return (float)Math.Round(Convert.ToDecimal(value), percision);
        }

        public static bool XAndZMatch(this Vector3 source, Vector3 destination)
        {
            // After rounding, coordinates 0.01 apart still match, while coordinates 0.03 apart do
            // not.
            return Math.Abs(source.x.Round(2) - destination.x.Round(2)) < .02f &&
                Math.Abs(source.z.Round(2) - destination.z.Round(2)) < .02f;
        }

        public static bool IsGreaterThan(this Vector3 source, Vector3 destination)
        {
            // Equal coordinates pass, so this is a component-wise at-least test.
            return (source.x.Round(2) >= destination.x.Round(2)) &&
                (source.z.Round(2) >= destination.z.Round(2));

        }       
    }
}
