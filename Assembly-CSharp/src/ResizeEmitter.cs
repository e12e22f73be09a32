/*
 * At start, fits this emitter's transform to a box collider's centre and size in x and y, keeping
 * its own z. It can also give its particle system a random start delay within one duration, which
 * offsets its start from other emitters.
 */
using UnityEngine;

public class ResizeEmitter : MonoBehaviour {

    [SerializeField]
    private BoxCollider m_targetCollider;

    [SerializeField]
    private bool m_randomDelay;

    private Transform m_transThis;
    private ParticleSystem m_particleSystem;

    private void Start()
    {
        if(m_targetCollider != null)
        {
            m_transThis = transform;
            // The collider's local centre and size are copied directly into this transform's local
            // position and scale.
            m_transThis.localPosition = new Vector3(
                m_targetCollider.center.x,
                m_targetCollider.center.y,
                m_transThis.localPosition.z);
            m_transThis.localScale = new Vector3(
                m_targetCollider.size.x,
                m_targetCollider.size.y,
                m_transThis.localScale.z);
        }
        if(m_randomDelay)
        {
            m_particleSystem = particleSystem;
            if (m_particleSystem != null)
            {
                // With a duration of 5, the delay falls anywhere in 0 to 5 seconds; Play then
                // starts the system with that delay.
                m_particleSystem.startDelay = Random.Range(0f, m_particleSystem.duration);
                m_particleSystem.Play();
            }
        }
    }
}
