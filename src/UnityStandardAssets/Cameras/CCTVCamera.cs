/*
 * Moves a camera to fixed CameraPos children when its view of the player is blocked.
 */
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
	public class CCTVCamera : MonoBehaviour
	{
		protected Transform m_TransformPlayer;
		protected Transform m_TransformCamera;
		protected int m_CurTriggerID;

		public void SetTarget()
		{
		}

		/// <summary>
		/// Casts toward 2 units above the player. On a non-player hit, the camera moves to Pos plus
		/// triggerID, stepping back one if that is already current: triggerID 1 when current, with
		/// triggerMax 4, moves to Pos4.
		/// </summary>
		public void RayCast(int triggerID, int triggerMax)
		{
			Vector3 digTarget = m_TransformPlayer.position;
			digTarget.y += 2f;
			RaycastHit hit;

			Vector3 digDir = digTarget - m_TransformCamera.position;
			if (Physics.Raycast(m_TransformCamera.position, digDir, out hit, 100f) && hit.collider.tag != "TAG_PLAYER")
			{
				if(m_CurTriggerID == triggerID)
				{
					triggerID--;
					if(triggerID <= 0)
					{
						triggerID = triggerMax;
					}
				}

				string pos = "Pos"+triggerID;

				Transform camPositions = transform.FindChild("CameraPos");
				Vector3 newCamPos = camPositions.FindChild(pos).position;
				m_TransformCamera.position = newCamPos;

				m_CurTriggerID = triggerID;
			}
		}

	}
}
