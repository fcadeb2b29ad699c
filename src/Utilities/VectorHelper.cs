/*
 * Point tests for geometry: a forward-region test along a line, plus inclusive and exclusive
 * square checks on x and z.
 */
using UnityEngine;

namespace Assets.Utilities
{
    public static class VectorHelper
    {
        public static bool DoesPointFallBetweenVectors(Vector3 linePoint1, Vector3 linePoint2, Vector3 point)
        {
            var lineVector = linePoint2 - linePoint1;
            var pointVector = point - linePoint1;

            // True when the point lies ahead of linePoint1 toward linePoint2 and nearer to
            // linePoint1 than linePoint2 is, so it need not be on the line. For (0,0,0) to
            // (10,0,0), the point (5,0,3) passes, while linePoint1 and linePoint2 themselves fail.
            return Vector3.Dot(pointVector, lineVector) > 0f && pointVector.sqrMagnitude + 0.001f <= lineVector.sqrMagnitude;
        }

        public static bool DoesPointFallWithinSquareRadius(Vector3 startPoint, int radius, Vector3 pointToCheck)
        {
            var minX = startPoint.x - radius;
            var maxX = startPoint.x + radius;
            var minZ = startPoint.z - radius;
            var maxZ = startPoint.z + radius;

            return (((pointToCheck.x >= minX) && (pointToCheck.x <= maxX))
                    && ((pointToCheck.z >= minZ) && (pointToCheck.z <= maxZ)));
        }

        public static bool DoesPointFallOutsideSquareRadius(Vector3 startPoint, int radius, Vector3 pointToCheck)
        {
            var minX = startPoint.x - radius;
            var maxX = startPoint.x + radius;
            var minZ = startPoint.z - radius;
            var maxZ = startPoint.z + radius;

            // This is the exact complement of the test above; both ignore y.
            return (((pointToCheck.x < minX) || (pointToCheck.x > maxX))
                    || ((pointToCheck.z < minZ) || (pointToCheck.z > maxZ)));
        }
    }
}
