/*
 * Steers an object toward m_target with a wandering offset, moving in the XY plane and rolling
 * about z to face its heading. Two endless coroutines started in Start keep retuning it. One picks
 * a new speed every few seconds. The other picks a new offset and switches between follow mode,
 * which aims at the target plus the offset, and drift mode, which eases toward the heading frozen
 * at the switch.
 */
using UnityEngine;
using System.Collections;

public class FishAnimation : MonoBehaviour 
{
	private Transform m_transform;							//鱼的transform组件
	
	public Transform m_target;								//鱼要跟随的目标
	private Vector3 m_position = Vector3.zero;				//鱼要去的位置
	private Vector3 m_direction = Vector3.zero;				//鱼要去的方向
	private Vector3 m_angle = Vector3.zero;
	private float m_fishSpeed = 0.5f;							//鱼的速度
	private bool m_ifFollow = true;

	private Vector3 m_myDirection = Vector3.zero;			//延迟斜角度基准
	private Vector3 m_randVec3 = Vector3.zero;
	
	void Start () 
	{
		m_transform = transform;


		StartCoroutine("TimeToChangeSpeed");
		StartCoroutine("TimeToChangeDirection");
	}
	
	IEnumerator TimeToChangeSpeed()
	{
		while(true)
		{
			// The int overload excludes the upper bound, so the wait is 3, 4 or 5 seconds.
			float _time = Random.Range(3, 6);
			yield return new WaitForSeconds(_time);
			m_fishSpeed = Random.Range(0.4f, 0.7f);
		}
	}
	
	IEnumerator TimeToChangeDirection()
	{
		while(true)
		{
			float _time = Random.Range(0.8f, 1.5f);
			yield return new WaitForSeconds(_time);
			m_randVec3 = Random.insideUnitSphere * 0.6f;
			m_randVec3.z = 0;
			if(m_ifFollow == true)
			{
				m_ifFollow = false;
			}
			else if(m_ifFollow == false)
			{
				m_ifFollow = true;
			}
			
			m_myDirection = m_direction;
		}
	}

	void Update () 
	{
		//分为跟随或者NPC方向模式
		if(m_ifFollow==true)
		{
			m_direction = (m_target.position + m_randVec3 - m_transform.position);
			m_direction.Normalize();
		}
		else
		{
			m_direction = Vector3.Lerp(m_direction, m_myDirection, Time.deltaTime * 1);
			
		}

		// When the target is at or to the right of the fish, it steps along the heading, e.g.
		// (1,0,0) gives z 0; otherwise it steps along the reversed heading, e.g. (-1,0,0) gives z
		// 180. Translate steps in local space.
		if(!(m_target.position.x < m_transform.position.x))//改变面向性
		{
			m_transform.Translate(m_direction * m_fishSpeed * Time.deltaTime);
			m_angle.z = 90 - Vector3.Angle(Vector3.up, m_direction);
			m_transform.eulerAngles = m_angle;
		}
		else
		{
			m_transform.Translate(-m_direction * m_fishSpeed * Time.deltaTime);
			m_angle.z = Vector3.Angle(Vector3.up, m_direction) + 90f;
			m_transform.eulerAngles = m_angle;
		}
	}
	
	public void SetTarget(Transform _target)
	{
		m_target = _target;
	}
	
	public void MoveTo()
	{	
	}
	
	public void RotateTo()
	{
		//让鱼的方向始终垂直于移动方向
		if(!(m_direction.y/m_direction.x < 0))
		{
			m_angle.z = 90 - Vector3.Angle(Vector3.up, m_direction);
			m_transform.eulerAngles = m_angle;
		}
		else
		{
			m_angle.z = 180f - Vector3.Angle(Vector3.up, m_direction);
			m_transform.eulerAngles = m_angle;
		}
	}
}
