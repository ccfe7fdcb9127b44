// Working replacement for the KBCakeMath library: Math.MultiplyVectors, the component-wise product of two vectors.
using UnityEngine;

namespace KBCakeMath
{
    public static class Math
    {
        public static Vector3 MultiplyVectors(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }
    }
}
