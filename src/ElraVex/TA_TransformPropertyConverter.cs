/*
 * Exposes a Transform's rotation as Euler angles in degrees. While no Transform is set, it returns
 * zero and ignores writes.
 */
using UnityEngine;

namespace ElraVex
{
	public class TA_TransformPropertyConverter
	{
		public Transform Component { get; set; }
		public Vector3 Rotation
		{
			get
			{
				if (Component == null)
					return Vector3.zero;

				return Component.rotation.eulerAngles;
			}
			set
			{
				if (Component == null)
					return;

				Component.rotation = Quaternion.Euler(value);
			}
		}
	}
}
