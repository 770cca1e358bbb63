/*
 * Moves or animates a scene item each frame in the way chosen by actType, which Update dispatches
 * to one routine. Start records the starting local position and finds the BallView and BoardView.
 * For the STAGE44 and STAGE50 modes, Start also finds the child named "qie". TRANSLATE, MOVE2 and
 * DROP share two steps: IsGround, which turns gravity on when nothing lies along groundDirection,
 * and RemoveThis, which destroys the object once it falls 2 units below its start. STAGE44 pauses
 * while iTween turns rotateObject, and resumes when iTween calls SetSpeed back on this object.
 */
using UnityEngine;

public class BaseItems : MonoBehaviour {
    /// <summary>
    /// Each value selects one routine in Update. NULL, and any value with no case, leaves the
    /// object untouched.
    /// </summary>
    public enum ActionType
    {
        NULL = 0,
        ROTATE = 1,
        WARKUPDOWN = 2,
        TRANSLATE = 3,
        MOVE = 4,
        MOVE2 = 5,
        DROP =6,
        STAGE44=7,
        STAGE50=8
    }

    /// <summary>
    /// FindPlayer reads this every frame in TRANSLATE mode. Start fills it with the first BallView
    /// found in the scene.
    /// </summary>
    private BallView player;
    /// <summary>
    /// Stage44 reparents the object to this board when it reaches a "stop2" marker.
    /// </summary>
    private BoardView board;
    /// <summary>
    /// Amplitude of the sine offset in WarkUpAndDown and MoveUpAndDown. In Stage44 and Stage50 it
    /// is the travel speed in units per second. Stops set it to 0, and SetSpeed and Reset set it to
    /// 0.5.
    /// </summary>
    public float warkSpeed = 0.05f;
    public float rotateSpeed = 5f;
    /// <summary>
    /// Angular frequency of the sine in the oscillating modes. In Translate and Move it scales the
    /// travel speed instead.
    /// </summary>
    public float speedTime = 1f;
    public Vector3 m_moveDirection = Vector3.forward;
    public Vector3 m_rotateDirection = Vector3.right;
    /// <summary>
    /// Centre of the oscillations, and the height that RemoveThis measures the fall from.
    /// </summary>
    private Vector3 m_OriginationPosition = Vector3.zero;

    public ActionType actType = ActionType.ROTATE;

    /// <summary>
    /// In TRANSLATE mode it stays false until FindPlayer sees the ball, and from then on it is
    /// never cleared. In DROP mode it is a one-shot flag: if it is set, the first frame points
    /// groundDirection down and clears it.
    /// </summary>
    public bool isTranslate = false;
    public float findPlayerDistance = 0.85f;

    /// <summary>
    /// Spinning visual child, found only in the two stage modes.
    /// </summary>
    private Transform child_qie;

    /// <summary>
    /// Travel axis for Stage44, kept in the range 0 to 3 by the wrap-around that follows each step.
    /// </summary>
    private int m_axisIndex;
    public GameObject rotateObject;

    private int m_stage50AxisIndex;
    private float m_time = 0;

    private RaycastHit m_rayHit;
    private Rigidbody m_rigidbody;

    /// <summary>
    /// Direction used for this frame's ray and movement in Stage44 and Stage50.
    /// </summary>
    private Vector3 dir=Vector3.left;
    /// <summary>
    /// Step added to m_axisIndex on a "dontfollow" hit. It starts at 1.
    /// </summary>
    private int add = 1;
    /// <summary>
    /// Stays zero until FindPlayer, Move or Drop's flagged first frame sets it.
    /// </summary>
    private Vector3 groundDirection = Vector3.zero;


    void Start()
    {
        // Taken before any movement, so that the oscillations are centred on the placed position.
        m_OriginationPosition = transform.localPosition;
        player = FindObjectOfType<BallView>();
        board = FindObjectOfType<BoardView>();

        // Only the stage modes rotate child_qie, so only they look it up.
        if (actType == ActionType.STAGE44 || actType == ActionType.STAGE50)
        {
            child_qie = transform.FindChild("qie");
        }
    }
	void Update () 
    {
        switch (actType)
        {
            case ActionType.NULL:
                break;
            case ActionType.ROTATE:
                SelfRotate();
                break;
            case ActionType.WARKUPDOWN:
                WarkUpAndDown();
                break;
            case ActionType.TRANSLATE:
                Translate();
                break;
            case ActionType.MOVE:
                MoveUpAndDown();
                break;
            case ActionType.MOVE2:
                Move();
                break;
            case ActionType.DROP:
                Drop();
                break;
            case ActionType.STAGE44:
                Stage44();
                break;
            case ActionType.STAGE50:
                Stage50();
                break;
            default:
                break;
        }
	}

    /// <summary>
    /// 简单的旋转动画
    /// </summary>
    protected void SelfRotate()
    {
        // Turns 1 degree per frame, so the spin rate follows the frame rate.
        transform.Rotate(Vector3.up, 1f);
    }
    /// <summary>
    /// 简单的上下左右
    /// </summary>
    protected void WarkUpAndDown()
    {
        // Position is set absolutely from the start point, so it never drifts. With speedTime 1
        // and warkSpeed 0.05, the offset swings between -0.05 and +0.05 every 2π ≈ 6.28 s.
        transform.localPosition = m_OriginationPosition + m_moveDirection * Mathf.Sin(Time.time * speedTime) * warkSpeed;
        // Rotate is incremental, so each frame adds -cos × rotateSpeed degrees. With the defaults,
        // the turn rate swings between -5 and +5 degrees per frame, in step with the position
        // sine.
        transform.Rotate(m_rotateDirection, -Mathf.Cos(Time.time * speedTime) * rotateSpeed);
    }
    /// <summary>
    /// 简单的上下左右
    /// </summary>
    protected void MoveUpAndDown()
    {
        transform.localPosition = m_OriginationPosition + m_moveDirection * Mathf.Sin(Time.time * speedTime) * warkSpeed;
    }
    /// <summary>
    /// 寻找 检测
    /// </summary>
    protected void Translate()
    {
        // Translate moves nothing until FindPlayer has set isTranslate.
        FindPlayer();

        if (isTranslate)
        {
            // Moves speedTime world units per second along m_moveDirection, and rolls rotateSpeed
            // degrees per frame.
            transform.Translate(m_moveDirection * Time.deltaTime * speedTime, Space.World);
            transform.Rotate(m_rotateDirection, rotateSpeed);

            // Order matters: move first, then check the ground at the new spot, then destroy if
            // the object has fallen far enough.
            IsGround();

            RemoveThis();
        }
    }

    protected void Move()
    {
        // In Move the ground ray always points straight down in world space.
        groundDirection = Vector3.down;
        // With no Space argument, Translate works in the object's local space, so m_moveDirection
        // turns with the object.
        transform.Translate(m_moveDirection * Time.deltaTime * speedTime);

        IsGround();

        RemoveThis();
    }

    protected void Drop()
    {
        // The speed scales with sin(Time.time × speedTime), so travel reverses every half period.
        // With speedTime 1, the object goes forward for about 3.14 s and then back.
        transform.Translate(m_moveDirection * Time.deltaTime * Mathf.Sin(Time.time * speedTime), Space.World);
        transform.Rotate(m_rotateDirection, rotateSpeed);

        if (isTranslate)
        {
            groundDirection = Vector3.down;
            isTranslate = false;
        }

        IsGround();

        RemoveThis();
    }

    /// <summary>
    /// m_axisIndex picks the travel axis: 0 forward, 1 right, 2 back, anything else left.
    /// </summary>
    protected void Stage44()
    {

        if (m_axisIndex == 0)
        {
            dir = transform.forward;
        }
        else if (m_axisIndex == 1)
        {
            dir = transform.right;
        }
        else if (m_axisIndex == 2)
        {
            dir = -transform.forward;
        }
        else
        {
            dir = -transform.right;
        }

        // The ray starts 0.1 below the pivot and reaches 5 units, but only hits closer than 0.2
        // count.
        if (Physics.Raycast((transform.position - new Vector3(0, 0.1f, 0)), dir, out m_rayHit, 5f))
        {
            if (m_rayHit.distance < 0.2f && m_rayHit.transform.CompareTag("dontfollow"))
            {
                if (m_rayHit.transform.name.Equals("stop"))
                {
                    // Parented to rotateObject so it turns with it. Speeds are zeroed so the
                    // object holds still during the 1 s turn to local y -90. On completion,
                    // SetSpeed(-1) resumes travel with a step of -1.
                    transform.parent = rotateObject.transform;
                    warkSpeed = 0;
                    rotateSpeed = 0;

                    // The step is chosen so that adding it reverses the axis: 0 goes to 2, 1 to 3,
                    // 2 to 0 and 3 to 1.
                    if (m_axisIndex >= 2)
                    {
                        add = -2;
                    }
                    else
                    {
                        add = 2;
                    }

                    iTween.RotateTo(rotateObject, iTween.Hash("y", -90, "isLocal", true, "time", 1,
                           "oncomplete", "SetSpeed", "oncompleteparams", -1, "oncompletetarget", gameObject));
                }

                else if (m_rayHit.transform.name.Equals("stop2"))
                {
                    // Like "stop", but the object goes back under the board, rotateObject turns
                    // back to local y 0, and SetSpeed(1) makes the later step +1.
                    transform.parent = board.transform;
                    warkSpeed = 0;
                    rotateSpeed = 0;

                    if (m_axisIndex >= 2)
                    {
                        add = -2;
                    }
                    else
                    {
                        add = 2;
                    }

                    iTween.RotateTo(rotateObject, iTween.Hash("y", 0, "isLocal", true, "time", 1,
                          "oncomplete", "SetSpeed", "oncompleteparams", 1, "oncompletetarget", gameObject));
                }

                // At a stop with m_axisIndex 0, add 2 makes it 2, reversing forward to back. From 2, add
                // -2 returns it to 0. Other "dontfollow" hits step by add: 1 at first, later
                // whatever SetSpeed passed.
                m_axisIndex += add;

                // 4 wraps back to 0, and -1 to 3.
                if (m_axisIndex == 4)
                {
                    m_axisIndex = 0;
                }
                else if (m_axisIndex == -1)
                {
                    m_axisIndex = 3;
                }
            }
        }

        // With warkSpeed 0.5, the object covers 0.5 world units per second along dir. At a stop,
        // warkSpeed 0 holds it in place.
        transform.Translate(dir * Time.deltaTime * warkSpeed, Space.World);
        // Rotate defaults to the child's local space, so dir is read as a local axis of child_qie,
        // turned rotateSpeed degrees per frame.
        child_qie.Rotate(dir, rotateSpeed);
    }

    protected void Stage50()
    {
        // Total time in this mode. Movement starts only after 2 s.
        m_time += Time.deltaTime;

        // m_stage50AxisIndex only ever goes from 0 to 1, so the piece turns from forward to right once and never
        // back.
        if (m_stage50AxisIndex == 0)
        {
            dir = transform.forward;
        }
        else
        {
            dir = transform.right;
        }

        // Unlike Stage44, this ray starts at the pivot itself.
        if (Physics.Raycast((transform.position), dir, out m_rayHit, 5f))
        {
            if (m_rayHit.distance < 0.2f)
            {
                if (m_rayHit.transform.CompareTag("dontfollow"))
                {
                    m_stage50AxisIndex = 1;
                }

                // A "Drop" marker within 0.2 turns gravity on. The null check keeps this to a
                // single time, and the same check is shared with IsGround.
                if (m_rayHit.transform.name.Equals("Drop") && m_rigidbody == null)
                {
                    m_rigidbody = GetComponent<Rigidbody>();
                    m_rigidbody.useGravity = true;
                }
            }
        }

        // For the first 2 s the ray checks run, but the object does not move.
        if (m_time > 2)
        {
            transform.Translate(dir * Time.deltaTime * warkSpeed, Space.World);
            child_qie.Rotate(dir, rotateSpeed);
        }
    }

    /// <summary>
    /// Target of the iTween oncomplete callbacks in Stage44. It resumes speed and sets the step for
    /// later "dontfollow" hits: -1 after "stop" and 1 after "stop2".
    /// </summary>
    public void SetSpeed(int _add)
    {
        warkSpeed = 0.5f;
        rotateSpeed = 5f;
        add = _add;
    }

    /// <summary>
    /// Restores speed and a step of 1 and leaves m_axisIndex as it is. Unity also calls a method with this
    /// name in the editor when the component is added or reset.
    /// </summary>
    public void Reset()
    {
        add = 1;
        warkSpeed = 0.5f;
        rotateSpeed = 5f;
    }

    /// <summary>
    /// 如果小球到达检测范围，跟随小球运动
    /// </summary>
    protected void FindPlayer()
    {
        // Position of the ball relative to this item.
        float distance = Vector3.Distance(player.transform.position, transform.position);
        Vector3 dirFacePlayer = player.transform.position - transform.position;

        // Fires a single time, when the ball is within findPlayerDistance (0.85 by default) and
        // lies in front of the item, which is a positive dot product with its forward.
        if (distance < findPlayerDistance && !isTranslate)
        {
            if (Vector3.Dot(transform.TransformDirection(Vector3.forward), dirFacePlayer) > 0)
            {
                isTranslate = true;
                // Fixes the ground ray to the item's local down at the moment of triggering.
                groundDirection = transform.TransformDirection(-Vector3.up); 
            }
        }
    }

    /// <summary>
    /// 在半空则下落
    /// </summary>
    protected void IsGround()
    {
        // If there is no ground within 5 units along groundDirection, gravity turns on, once. The object
        // needs a Rigidbody.
        if (!Physics.Raycast(transform.position, groundDirection, out m_rayHit, 5f))
        {
            if (m_rigidbody == null)
            {
                m_rigidbody = GetComponent<Rigidbody>();
                m_rigidbody.useGravity = true;
            }
        }
    }

    /// <summary>
    /// 下落过远则销毁
    /// </summary>
    protected void RemoveThis()
    {
        // For example, a start y of 1 means the object is destroyed once its local y drops below
        // -1.
        if (transform.localPosition.y < m_OriginationPosition.y - 2)
        {
            Destroy(gameObject);
        }
    }
}
