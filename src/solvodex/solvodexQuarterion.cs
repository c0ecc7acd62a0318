/*
 * Native s, i, j, k quaternion layout, converted to Unity's x, y, z, w with the vector part
 * negated.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace solvodex
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct solvodexQuarterion
    {
        public float s;
        public float i;
        public float j;
        public float k;

        public Quaternion ToQuaternion()
        {
            return new Quaternion(-i, -j, -k, s);
        }
    }
}
