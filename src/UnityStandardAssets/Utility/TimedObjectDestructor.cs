/*
 * Destroys its own GameObject m_TimeOut seconds after Awake, first unparenting its children when
 * m_DetachChildren is set.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class TimedObjectDestructor : MonoBehaviour
    {
        [SerializeField] private bool m_DetachChildren;
        [SerializeField] private float m_TimeOut = 1.0f;


        private void Awake()
        {
            Invoke("DestroyNow", m_TimeOut);
        }


        private void DestroyNow()
        {
            if (m_DetachChildren)
            {
                // Moves the children to the scene root so they survive the destroy.
                transform.DetachChildren();
            }
            DestroyObject(gameObject);
        }
    }
}
