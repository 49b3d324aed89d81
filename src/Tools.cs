using UnityEngine;

namespace QuickGolf
{
    public static class Tools
    {
        public static bool IsOdd(int value)
        {
            return value % 2 != 0;
        }

        /// <summary>
        /// As Random.Range for ints: min is included, max is excluded, so it can index a list of
        /// max items.
        /// </summary>
        public static int RandomInt(int min, int max)
        {
            return Random.Range(min, max);
        }

        /// <summary>
        /// The transform of the leftmost (LeftTop) or rightmost (RightTop) mesh; of meshes at the
        /// same x the highest one.
        /// </summary>
        public static Transform FindEdgeMeshs(MeshFilter[] meshFilters, Sides side)
        {
            Transform result = null;
            foreach (var meshFilter in meshFilters)
            {
                var pos = meshFilter.transform.position;
                if (result != null)
                {
                    var outward = side == Sides.LeftTop ? result.position.x - pos.x : pos.x - result.position.x;
                    if (outward < 0 || (outward == 0 && pos.y <= result.position.y))
                        continue;
                }
                result = meshFilter.transform;
            }
            return result;
        }
    }
}
