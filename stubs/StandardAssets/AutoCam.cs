// Stand-in for the standard assets' AutoCam: a camera rig that eases toward its target's position and rotation.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class AutoCam : MonoBehaviour
    {
        public Transform m_Target;
        public float m_MoveSpeed = 3;
        public float m_TurnSpeed = 1;

        /// <summary>
        /// Each physics step closes deltaTime × speed of the remaining gap: at 15 and 0.02 s, 30%
        /// of the distance and of the angle.
        /// </summary>
        void FixedUpdate()
        {
            if (m_Target)
            {
                transform.position = Vector3.Lerp(transform.position, m_Target.position, Time.deltaTime * m_MoveSpeed);
                transform.rotation = Quaternion.Slerp(transform.rotation, m_Target.rotation, Time.deltaTime * m_TurnSpeed);
            }
        }

        public void SetTarget(Transform newTransform)
        {
            m_Target = newTransform;
        }
    }
}
