using UnityEngine;

public class ColiderTest : MonoBehaviour
{
    public enum m_TrDirection
    {
        m_Up,
        m_Forward,
        m_Right
    }
    public m_TrDirection m_Direction = m_TrDirection.m_Up;

    private Vector3 m_dir;
    private Vector3 dir = Vector3.left;
    bool m_backward = true;
    RaycastHit m_rayHit;
    public float speed;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // The axis is read from the transform every frame, so it follows any rotation of the
        // object.
        switch (m_Direction)
        {
            case m_TrDirection.m_Forward:
                m_dir = transform.forward;
                break;

            case m_TrDirection.m_Right:
                m_dir = transform.right;
                break;

            case m_TrDirection.m_Up:
                m_dir = transform.up;
                break;
        }
        //双向运动
        if (m_backward)
        {
            dir = -m_dir;
        }
        else
        {
            dir = m_dir;
        }


       


        // Any hit closer than 0.2 flips the direction, whatever its tag. m_backward starts true, so
        // motion begins along the negative axis.
        if (Physics.Raycast((transform.position), dir, out m_rayHit, 5f))
        {
            if (m_rayHit.distance < 0.2f)
            {
                m_backward = !m_backward;
            }
        }
       

        transform.Translate(dir * Time.deltaTime*speed, Space.World);
	}
    
}
