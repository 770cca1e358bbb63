/*
 * Caches its own GameObject, Transform and Renderer in public fields during Awake.
 */
using UnityEngine;

public class IBoard : MonoBehaviour {
    public Transform m_transform;
    public Renderer m_renderer;
    public GameObject m_gameObject;

    public IBoard() { }

    void Awake()
    {
        m_gameObject = gameObject;
        m_transform = transform;
        m_renderer = renderer;
    }
	
}
