/*
 * Turns the owner toward its camera over time seconds, using spherical interpolation from the
 * rotation it had on entry.
 */
using EvraNor.VMAction;
using UnityEngine;

namespace ElraVex
{
	public class FaceCameraAction : TA_ActionBase
	{
		[Field ("", "time", "s"), NoZero]
		private float time = 1.0f;

		private float currentLerpTime;

		Quaternion targetRotation = Quaternion.identity;
		Quaternion startRotation = Quaternion.identity;

		public FaceCameraAction (string token, TA_Actor actor, string displayName) : base (token, actor, displayName)
		{
		}

		protected override void OnEnter ()
		{
			currentLerpTime = 0;

			startRotation = owner.rotation;

			Vector3 cameraPos = owner.GetCamera ().transform.position;
			Vector3 rolePos = this.owner.position;

			Vector3 toCamera = cameraPos - rolePos;

			// The target is fixed on entry, so later camera or owner movement does not change it.
			targetRotation = Quaternion.LookRotation (toCamera);
		}

		protected override bool OnUpdate ()
		{
			currentLerpTime += Time.deltaTime;
			// Clamping makes t reach exactly 1 on the last frame: time 1 with 0.6 s steps gives t
			// 0.6, then 1.
			if (currentLerpTime > time) {
				currentLerpTime = time;
			}

			float t = currentLerpTime / time;
			owner.rotation = Quaternion.Slerp (startRotation, this.targetRotation, t);

			return currentLerpTime < time;
		}
	}
}
