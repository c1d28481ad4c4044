/*
 * Moves a CharacterController each frame from the vertical and horizontal input axes, relative to
 * the object's facing, then lets it fall under gravity.
 */
using UnityEngine;

namespace AQUAS
{
    public class AQUAS_Walk : MonoBehaviour
    {
        public float m_moveSpeed = 10f;
        public CharacterController m_controller;

        // Use this for initialization
        void Start()
        {
            if (m_controller == null) m_controller = GetComponent<CharacterController>();
        }

        // Update is called once per frame
        void Update()
        {
            if (m_controller != null && m_controller.enabled)
            {
                // The axis value in -1..1 times the speed gives units per second along the
                // object's world-space forward; Time.deltaTime below turns that into this frame's
                // step.
                Vector3 speedVector = Input.GetAxis("Vertical") * transform.TransformDirection(Vector3.forward) * m_moveSpeed;
                m_controller.Move(speedVector * Time.deltaTime);

                Vector3 sideSpeedVector = Input.GetAxis("Horizontal") * transform.TransformDirection(Vector3.right) * m_moveSpeed;
                m_controller.Move(sideSpeedVector * Time.deltaTime);

                // SimpleMove ignores the y part of its argument and applies gravity itself.
                m_controller.SimpleMove(Physics.gravity);
            }
        }
    }
}
