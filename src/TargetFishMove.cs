/*
 * Makes an object wander sideways in hops. Each frame it eases its local position toward a
 * waypoint; once within 0.3 units, it picks the next waypoint 1 to 2 units further along x and
 * turns around past x -4 or 6.
 */
using UnityEngine;

public class TargetFishMove : MonoBehaviour
{
	private Transform	m_transform;
	private Camera		m_bgCamera;
	private Vector3		m_position = Vector3.zero;
	private int			m_direction = 1;
	
	void Start()
	{
		m_transform = transform;
		m_position = m_transform.localPosition;
		if(UnityEngine.Random.Range(0f,2f) > 1f)
		{
			m_direction = 1;
		}
		else
		{
			m_direction = -1;
		}

		m_bgCamera = GameObject.Find("BG Camera").GetComponent<Camera>();

	}
	
	void Update()
	{
		Move();
	}
	
	private void Move()
	{
		m_transform.localPosition = Vector3.Lerp(m_transform.localPosition,m_position,Time.deltaTime * 1);
		if(Vector3.Distance(m_transform.localPosition,m_position) < 0.3f)
		{
			TimeToChangePosition();
		}
	}
	
	private void TimeToChangePosition()
	{
		float _num = UnityEngine.Random.Range(1f,2f);
		m_position.x += UnityEngine.Random.Range(1f,2f) * m_direction;
		// Random.Range(0,3) yields 0, 1 or 2, so the y step goes down, stays level, or goes up.
		m_position.y += UnityEngine.Random.Range(0.3f,0.5f) * (UnityEngine.Random.Range(0,3) - 1);
		// E.g. a y of -2.3 is nudged to -1.8.
		if(m_position.y < -2f)
		{
			m_position.y += 0.5f;
		}
		else if(m_position.y > 0.5f)
		{
			m_position.y -= 0.5f;
		}
		
		if(m_position.x < -4f)
		{
			m_direction = 1;
			m_transform.eulerAngles = new Vector3(0,180,0);
		}
		else if(m_position.x > 6f)
		{
			m_direction = -1;
			m_transform.eulerAngles = new Vector3(0,0,0);
		}
	}
	
}
