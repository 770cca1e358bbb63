/*
 * Rotates the object each frame in the way chosen by m_Direction: a steady spin around a local
 * axis, or a behaviour for a particular stage. For several stages, Start waits until the end of
 * the first frame and then reparents fruit clones that sit on named FruitPosition markers onto
 * rotating objects, so the fruit turns with them. ReSet repeats that setup on demand. Stage 41
 * also spawns Qie copies every 2 s at ShotQie markers. Stage 45 swings the object between two
 * angles through two coroutines that start each other.
 */
using UnityEngine;
using System.Collections;

public class ObjectRotate : MonoBehaviour
{
    /// <summary>
    /// The first three values spin at speed degrees per second around local up, forward or right.
    /// The stage values select the setup in Start and ReSet and the behaviour in Update.
    /// </summary>
    public enum m_RotateDirection
    {
        m_Up,
        m_Forward,
        m_Right,
        m_stage41,
        m_stage42,
        m_stage43,
        m_stage45,
        m_stage48
    }
    public m_RotateDirection m_Direction = m_RotateDirection.m_Up;
    /// <summary>
    /// Degrees per second for the steady spins. In stage 42 it is the frequency of the sine
    /// instead.
    /// </summary>
    public float speed = 10f;
    private GameObject shotqie1;
    public GameObject Qie;
    public BoardView m_boardView;
    /// <summary>
    /// Seconds since the last Qie spawn in stage 41.
    /// </summary>
    private float m_time = 0f;
    /// <summary>
    /// Incremented before use, so the spawns use ShotQie1, ShotQie2 and ShotQie3, then start over
    /// at 1.
    /// </summary>
    private int m_shotIndex = 0;

    IEnumerator Start()
    {
        // Defers setup to the end of the first frame, so clones created during that frame are in
        // the scene when Find runs.
        yield return new WaitForEndOfFrame();
        if (m_Direction == m_RotateDirection.m_stage41)
        {
            m_boardView = FindObjectOfType<BoardView>();
            GameObject FruitPosition1=GameObject.Find("FruitPosition1");
            GameObject fruists0 = GameObject.Find("chengzi(Clone)");
            GameObject fruists1 = GameObject.Find("xigua(Clone)");

            // Unity's Vector3 == counts positions within about 1e-5 as equal, so a fruit must sit
            // exactly on the marker. chengzi is checked first, and only one fruit is reparented.
            if (fruists0.transform.position == FruitPosition1.transform.position)
            {
                fruists0.transform.parent = transform;
            }
            else if(fruists1.transform.position == FruitPosition1.transform.position)
            {
                fruists1.transform.parent = transform;
            }
        }

        if (m_Direction == m_RotateDirection.m_stage43)
        {
            GameObject[] fruists = new GameObject[3];
            GameObject[] fruistsPos=new GameObject[3];
            fruists[0] = GameObject.Find("chengzi(Clone)");
            fruists[1] = GameObject.Find("xigua(Clone)");
            fruists[2] = GameObject.Find("caomei(Clone)");
            fruistsPos[0]= GameObject.Find("FruitPosition1");
            fruistsPos[1] = GameObject.Find("FruitPosition2");
            fruistsPos[2] = GameObject.Find("FruitPosition3");
            GameObject rotate1 = GameObject.Find("rotate1");
            GameObject rotate2 = GameObject.Find("rotate2");

            // Each fruit is compared with each marker. A fruit on marker 0 goes under rotate1 and
            // one on marker 2 under rotate2; a fruit on marker 1 keeps its parent. For example,
            // xigua on FruitPosition3 ends up under rotate2.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (fruists[i].transform.position == fruistsPos[j].transform.position)
                    {
                        if (j == 0)
                        {
                            fruists[i].transform.parent = rotate1.transform;
                        }
                        else if(j==2)
                        {
                            fruists[i].transform.parent = rotate2.transform;
                        }
                    }
                }
            }
        }

        if (m_Direction == m_RotateDirection.m_stage45)
        {
            GameObject[] fruists = new GameObject[3];
            GameObject[] fruistsPos=new GameObject[3];
            fruists[0] = GameObject.Find("chengzi(Clone)");
            fruists[1] = GameObject.Find("xigua(Clone)");
            fruists[2] = GameObject.Find("caomei(Clone)");
            fruistsPos[0]= GameObject.Find("FruitPosition1");
            fruistsPos[1] = GameObject.Find("FruitPosition2");
            fruistsPos[2] = GameObject.Find("FruitPosition3");
            GameObject rotate1 = GameObject.Find("rotate");

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (fruists[i].transform.position == fruistsPos[j].transform.position)
                    {
                        // Fruits on FruitPosition2 or FruitPosition3 go under "rotate", and the
                        // one on FruitPosition1 stays where it is.
                        if (j == 1 || j == 2)
                        {
                            fruists[i].transform.parent = rotate1.transform;
                        }
                       
                    }
                }
            }

            // Started by name so that the StopCoroutine calls by name in ReSet can stop it.
            StartCoroutine("itweenboard");
        }

        if (m_Direction == m_RotateDirection.m_stage48)
        {
            // The bomb clone is parented to LoopMove1 so that it moves with it.
            GameObject dan = GameObject.Find("zhadan(Clone)");
            GameObject board = GameObject.Find("LoopMove1");
            dan.transform.parent = board.transform;
        }
    }

    /// <summary>
    /// Same setup as Start, but run at once with no end-of-frame wait; the stage-45 loop starts over.
    /// </summary>
    public void ReSet()
    {
        if (m_Direction == m_RotateDirection.m_stage41)
        {
            m_boardView = FindObjectOfType<BoardView>();
            GameObject FruitPosition1 = GameObject.Find("FruitPosition1");
            GameObject fruists0 = GameObject.Find("chengzi(Clone)");
            GameObject fruists1 = GameObject.Find("xigua(Clone)");

            if (fruists0.transform.position == FruitPosition1.transform.position)
            {
                fruists0.transform.parent = transform;
            }
            else if (fruists1.transform.position == FruitPosition1.transform.position)
            {
                fruists1.transform.parent = transform;
            }
        }

        if (m_Direction == m_RotateDirection.m_stage43)
        {
            GameObject[] fruists = new GameObject[3];
            GameObject[] fruistsPos = new GameObject[3];
            fruists[0] = GameObject.Find("chengzi(Clone)");
            fruists[1] = GameObject.Find("xigua(Clone)");
            fruists[2] = GameObject.Find("caomei(Clone)");
            fruistsPos[0] = GameObject.Find("FruitPosition1");
            fruistsPos[1] = GameObject.Find("FruitPosition2");
            fruistsPos[2] = GameObject.Find("FruitPosition3");
            GameObject rotate1 = GameObject.Find("rotate1");
            GameObject rotate2 = GameObject.Find("rotate2");

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (fruists[i].transform.position == fruistsPos[j].transform.position)
                    {
                        if (j == 0)
                        {
                            fruists[i].transform.parent = rotate1.transform;
                        }
                        else if (j == 2)
                        {
                            fruists[i].transform.parent = rotate2.transform;
                        }
                    }
                }
            }
        }

        if (m_Direction == m_RotateDirection.m_stage45)
        {
            GameObject[] fruists = new GameObject[3];
            GameObject[] fruistsPos = new GameObject[3];
            fruists[0] = GameObject.Find("chengzi(Clone)");
            fruists[1] = GameObject.Find("xigua(Clone)");
            fruists[2] = GameObject.Find("caomei(Clone)");
            fruistsPos[0] = GameObject.Find("FruitPosition1");
            fruistsPos[1] = GameObject.Find("FruitPosition2");
            fruistsPos[2] = GameObject.Find("FruitPosition3");
            GameObject rotate1 = GameObject.Find("rotate");

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (fruists[i].transform.position == fruistsPos[j].transform.position)
                    {
                        if (j == 1 || j == 2)
                        {
                            fruists[i].transform.parent = rotate1.transform;
                        }

                    }
                }
            }

            // The loop Start began stops, so only one runs.
            StopCoroutine("itweenboard");
            // Both names are stopped because at any moment the chain is waiting inside one or the
            // other.
            StopCoroutine("itweenboard2");
            StartCoroutine("itweenboard");
        }

        if (m_Direction == m_RotateDirection.m_stage48)
        {
            GameObject dan = GameObject.Find("zhadan(Clone)");
            GameObject board = GameObject.Find("LoopMove1");
            dan.transform.parent = board.transform;
        }
    }

    /// <summary>
    /// Waits 2 s, tweens to local y 90 over 2 s, then rests for the remaining 3 of the 5 s before
    /// handing over. One full cycle with itweenboard2 takes 2 + 5 + 3 = 10 s.
    /// </summary>
    IEnumerator itweenboard()
    {
        yield return new WaitForSeconds(2f);
        iTween.RotateTo(gameObject, iTween.Hash("y", 90, "islocal", true, "time", 2));
        yield return new WaitForSeconds(5f);
        StartCoroutine("itweenboard2");
    }

    /// <summary>
    /// Tweens to local y -89.9 over 2 s, rests 1 s, then restarts the cycle.
    /// </summary>
    IEnumerator itweenboard2()
    {
        iTween.RotateTo(gameObject, iTween.Hash("y", -89.9f, "islocal", true, "time", 2));
        yield return new WaitForSeconds(3f);
        StartCoroutine("itweenboard");
    }

	
	// Update is called once per frame
	void Update ()
    {
        switch (m_Direction)
        {
            case m_RotateDirection.m_Up:
                // Scaled by deltaTime, so with speed 10 the object turns 10 degrees per second
                // whatever the frame rate.
                transform.Rotate(Vector3.up * Time.deltaTime * speed);
                break;

            case m_RotateDirection.m_Forward:
                transform.Rotate(Vector3.forward * Time.deltaTime * speed);
                break;

            case m_RotateDirection.m_Right:
                transform.Rotate(Vector3.right * Time.deltaTime * speed);
                break;

            case m_RotateDirection.m_stage41:
                m_time += Time.deltaTime;
                if (m_time > 2f)
                {
                    m_shotIndex++;
                    shotqie1 = GameObject.Find("ShotQie" + m_shotIndex);
                    Quaternion _qua = Quaternion.identity;
                    // The spawn yaw is the marker's local yaw plus this object's world yaw. For
                    // example, 30 + 45 gives 75, with pitch and roll zero.
                    _qua.eulerAngles =new Vector3(0,shotqie1.transform.localEulerAngles.y + transform.eulerAngles.y,0);
                    GameObject newQie = Instantiate(Qie, shotqie1.transform.position, _qua) as GameObject;
                    // Parented to the board so the spawned Qie no longer turns with this object.
                    // The next line zeroes its local tilt so it lies flat on the board.
                    newQie.transform.parent = m_boardView.transform;
                    newQie.transform.localEulerAngles = new Vector3(0, newQie.transform.localEulerAngles.y, 0);

                    if (m_shotIndex == 3)
                    {
                        m_shotIndex = 0;
                    }
                    // Reset to zero rather than reduced by 2, so any overshoot past 2 s is
                    // dropped.
                    m_time = 0f;
                }
                transform.Rotate(Vector3.up * Time.deltaTime * speed);
                break;

            case m_RotateDirection.m_stage42:
                // Turns sin(Time.time × speed) degrees each frame, so the object rocks back and
                // forth. With speed 10 the period is about 0.63 s, and the angle covered depends
                // on the frame rate.
                transform.Rotate(Vector3.up * Mathf.Sin(Time.time* speed));
                break;

            case m_RotateDirection.m_stage43:
                transform.Rotate(Vector3.up * Time.deltaTime * speed);
                break;

            case m_RotateDirection.m_stage45:
                // Stage 45 has no per-frame turn, because the iTween coroutines drive it.
                break;

            case m_RotateDirection.m_stage48:
                transform.Rotate(Vector3.up * Time.deltaTime * speed);
                break;
        }
	}
}
