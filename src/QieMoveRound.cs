/*
 * A moving obstacle that travels in world space along m_moveDirection and spins every frame, while
 * a downward ray keeps it within a height band by feeding upSpeed into the vertical part of the
 * motion. Trigger markers turn its path: round1 to round4 in ROUND mode, round5 and round6 in LINE
 * mode. Touching a BallView knocks the ball away. Both modes run the same per-frame steps and
 * differ only in which markers they follow.
 */
using UnityEngine;

public class QieMoveRound : MonoBehaviour
{
    public enum ActionType
    {
        ROUND,
        LINE
    }

    public ActionType actType;
    public float rotateSpeed = 5f;
    public float speedTime = 1f;
    /// <summary>
    /// Vertical speed set by IsGround each frame to +1, -1 or 0, and then scaled by speedTime like
    /// the rest of the motion.
    /// </summary>
    public float upSpeed;
    public Vector3 m_moveDirection = Vector3.forward;
    public Vector3 m_rotateDirection = Vector3.right;
    private Vector3 m_OriginationPosition = Vector3.zero;
    private RaycastHit m_rayHit;
    private Vector3 groundDirection = Vector3.down; 
    private Rigidbody m_rigidbody;
    private float m_time = 0;

    void Start()
    {
        m_OriginationPosition = transform.localPosition;
    }

    void Update()
    {
        switch (actType)
        {
            case ActionType.ROUND:
                Round();
                break;

            case ActionType.LINE:
                Line();
                break;
        }
    }

    void Round()
    {
        // Only y is replaced each frame. x and z keep the last direction a marker set.
        m_moveDirection = new Vector3(m_moveDirection.x, upSpeed, m_moveDirection.z);
        transform.Translate(m_moveDirection * Time.deltaTime * speedTime, Space.World);
        transform.Rotate(m_rotateDirection, rotateSpeed);
        IsGround();
        RemoveThis();

    }

    void Line()
    {
        m_moveDirection = new Vector3(m_moveDirection.x, upSpeed, m_moveDirection.z);
        transform.Translate(m_moveDirection * Time.deltaTime * speedTime, Space.World);
        transform.Rotate(m_rotateDirection, rotateSpeed);
        IsGround();
        RemoveThis();
    }

    protected void IsGround()
    {
        m_time += Time.deltaTime;
        // With nothing below within 5 units, vertical motion stops. Gravity turns on, a single
        // time, only once more than 40 s have passed in total.
        if (!Physics.Raycast(transform.position, groundDirection, out m_rayHit, 5f))
        {
            upSpeed = 0f;
            if (m_rigidbody == null && m_time > 40)
            {
                m_rigidbody = GetComponent<Rigidbody>();
                m_rigidbody.useGravity = true;
            }
        }
        else
        {
            // Keeps the gap between 0.15 and 0.3: below 0.15 it rises, unless the object below is
            // named "qie", and above 0.3 it sinks. For example, a gap of 0.4 with speedTime 1
            // sinks it 1 unit per second.
            if (m_rayHit.distance < 0.15f && m_rayHit.transform.name != "qie")
            {
                upSpeed = 1f;
            }
            else if (m_rayHit.distance > 0.3f)
            {
                upSpeed = -1;
            }
            else
            {
                upSpeed = 0f;
            }
        }
    }

    protected void RemoveThis()
    {
        // For example, a start y of 1 means the object is destroyed once its local y drops below
        // -1.
        if (transform.localPosition.y < m_OriginationPosition.y - 2)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (actType == ActionType.ROUND)
        {
            // round1 to round4 send it along -x, -z, +x and +z in turn, around a rectangle. The 0
            // in y is replaced by upSpeed on the next frame.
            if (other.transform.name.Equals("round1"))
            {
                m_moveDirection = new Vector3(-1, 0, 0);
            }
            else if (other.transform.name.Equals("round2"))
            {
                m_moveDirection = new Vector3(0, 0, -1);
            }
            else if (other.transform.name.Equals("round3"))
            {
                m_moveDirection = new Vector3(1, 0, 0);
            }
            else if (other.transform.name.Equals("round4"))
            {
                m_moveDirection = new Vector3(0, 0, 1);
            }
        }
        else
        {
            if (other.transform.name.Equals("round5"))
            {
                m_moveDirection = new Vector3(1, 0, 0);
            }
            else if (other.transform.name.Equals("round6"))
            {
                m_moveDirection = new Vector3(-1, 0, 0);
            }
        }

        if (other.gameObject.GetComponent<BallView>() != null)
        {
            // A ball whose scale is 4 gets ShotAway(2) with no sound; any other ball gets the
            // "Hit" sound and ShotAway(1).
            if (other.gameObject.GetComponent<BallView>().GetScale() == 4)
            {
                other.gameObject.GetComponent<BallView>().ShotAway(2);
            }
            else
            {
				GameAudioSourceManage.PlayAudio(gameObject, "Hit", false, false, true, 1, "Sounds/");
                other.gameObject.GetComponent<BallView>().ShotAway(1);
            }
        }   
    }
}
