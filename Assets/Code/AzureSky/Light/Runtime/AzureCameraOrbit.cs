/*
 * Rotates the object while the right mouse button is held, adding the accumulated drag angles to
 * the rotation captured in Start.
 */
using UnityEngine;

namespace UnityEngine.AzureSky
{
    public class AzureCameraOrbit : MonoBehaviour
    {
        private float m_mouseX;
        private float m_mouseY;

        private Vector3 m_startRotation;

        void Start()
        {
            m_startRotation = transform.eulerAngles;
        }


        void Update()
        {
            if (Input.GetMouseButton(1))
            {
                m_mouseX += Input.GetAxis("Mouse X") * 2.5f;
                // Mouse Y is subtracted, so dragging upward gives a negative pitch and tilts the
                // view up. Each axis is scaled by 2.5 degrees per unit.
                m_mouseY -= Input.GetAxis("Mouse Y") * 2.5f;

                transform.localRotation = Quaternion.Euler(new Vector3(m_mouseY, m_mouseX, transform.localRotation.z) + m_startRotation);
            }
        }
    }
}
