/*
 * Caches its own GameObject, Transform, Renderer and Rigidbody in public fields during Awake for
 * other code to read.
 */
using UnityEngine;

public class IBall :MonoBehaviour
{
    public Transform m_transform;
    public Renderer m_renderer;
    public GameObject m_gameObject;
    public Rigidbody m_rigidbody;

    public IBall() { }

    void Awake()
    {
        m_gameObject = gameObject;
        m_transform = transform;
        m_renderer = renderer;
        m_rigidbody = rigidbody;
    }

}
