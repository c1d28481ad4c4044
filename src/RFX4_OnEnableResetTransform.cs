/*
 * Captures the object's world position, rotation and local scale on its first enable or disable,
 * then restores them on every later enable and disable.
 */
using UnityEngine;

public class RFX4_OnEnableResetTransform : MonoBehaviour {

    Transform m_trans;
    Vector3 initPos;
    Quaternion initRot;
    Vector3 initScale;

    /// <summary>
    /// Whichever callback runs first sets this, so the pose is captured only once.
    /// </summary>
    bool once = false;

    void OnEnable()
    {
        if (!once)
        {
            once = true;

            m_trans = transform;

            initPos = m_trans.position;
            initRot = m_trans.rotation;
            initScale = m_trans.localScale;

            return;
        }

        m_trans.position = initPos;
        m_trans.rotation = initRot;
        m_trans.localScale = initScale;
    }

    void OnDisable()
    {
        if (!once)
        {
            once = true;

            m_trans = transform;

            initPos = m_trans.position;
            initRot = m_trans.rotation;
            initScale = m_trans.localScale;

            return;
        }

        // Restoring on disable as well leaves the object at its captured pose while inactive.
        m_trans.position = initPos;
        m_trans.rotation = initRot;
        m_trans.localScale = initScale;
    }
}
