// Stand-in for the Standard Assets AutoCam: the camera rig follows its target.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class AutoCam : MonoBehaviour
    {
        [SerializeField] protected Transform m_Target;
        public Transform Target => m_Target;

        public void SetTarget(Transform newTransform) => m_Target = newTransform;

        void LateUpdate()
        {
            if (m_Target != null) transform.position = m_Target.position;
        }
    }
}
