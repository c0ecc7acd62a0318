/*
 * Adapts a four-float editor to Vector4 by mapping each component to a getter and a setter.
 * Setters change a copy of the struct and return it, so callers must store the result.
 */
using UnityEngine;

namespace ElraVex
{
	public class TA_Vector4Editor : TA_FourFloatEditor<Vector4>
	{
		protected override float GetW (Vector4 v)
		{
			return v.w;
		}

		protected override float GetX (Vector4 v)
		{
			return v.x;
		}

		protected override float GetY (Vector4 v)
		{
			return v.y;
		}

		protected override float GetZ (Vector4 v)
		{
			return v.z;
		}

		protected override Vector4 SetW (Vector4 v, float w)
		{
			// Vector4 is a struct passed by value, so returning v is what carries the change back.
			v.w = w;
			return v;
		}

		protected override Vector4 SetX (Vector4 v, float x)
		{
			v.x = x;
			return v;
		}

		protected override Vector4 SetY (Vector4 v, float y)
		{
			v.y = y;
			return v;
		}

		protected override Vector4 SetZ (Vector4 v, float z)
		{
			v.z = z;
			return v;
		}
	}
}
