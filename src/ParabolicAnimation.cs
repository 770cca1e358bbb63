/*
 * Moves the object's local position along a parabola for m_time seconds, then sends
 * m_callbackFunction to m_callbackTraget once. Start runs the setup chosen by m_typeAnimation,
 * which fills m_velocity and m_gravity per axis. Axes whose flag X, Y or Z is false get a constant
 * velocity that covers the distance in m_time; flagged axes also get a constant acceleration. The
 * parameters are read only in that setup, so they must be set before Start runs.
 */
using UnityEngine;

public class ParabolicAnimation : MonoBehaviour 
{
	public enum TypeOfAnimation
	{
		//箭头
		SetHeightStartAnimation,			//"A"通过箭头高点坐标和箭头跳起息的次数来计算X速，Y速和重力加速度
		SetTargetStartAnimation,			//"B"通过箭头目的坐标，和总时长来计算箭的X，Y速度和重力加速度
		SetTargetAndHeightStartAnimation,	//"C"通过箭头的高点坐标和目的坐标以及总时长来计算箭的X，Y速度和重力加速度
	}
	
	public object m_callbackFunctionParmas;	 //回调函数的参数              
	public GameObject m_callbackTraget = null;	//执行下一个动画
	public bool X=false;		//是否沿着X轴运动
	public bool Z=false;		//是否沿着Z轴运动
	/// <summary>
	/// The default enum value is the first member, SetHeightStartAnimation.
	/// </summary>
	public TypeOfAnimation m_typeAnimation = new TypeOfAnimation();		//动画类型
	
	private Transform m_transform;
	
	//动画参数
	public int m_jumpTime = 2;						//(箭专用)抛物线跳跃次数
	public Vector3 m_targetPosition = new Vector3(0,0,0);		//抛物线结束坐标
	public float m_time = 2f;						//总时长
	public Vector3 m_height = new Vector3(0,0,0);				//最高点	
	public string m_callbackFunction = string.Empty;		        //完成后调用的函数名
	
	 
	
	//动画计算值
	public bool Y=true;							//是否沿着Y轴运动
	private Vector3 m_gravity = new Vector3(0,0,0);			//重力向量
	/// <summary>
	/// Holds the integrated position, which is written to localPosition each frame, so moves made
	/// to the transform by other code are overwritten.
	/// </summary>
	private Vector3 m_position = new Vector3(0,0,0);			//记录上一帧位置
	private Vector3 m_distance = new Vector3(0,0,0);			//记录当次移动距离
	public Vector3 m_velocity = new Vector3(0,0,0);			//各个轴的速度
	public float percentage;					//动画完成百分比
	private float runningTime;					//运行时间
	private bool isRunning = true;						//是否运行中

	void Start () 
	{
		m_transform = transform;	//将transform组件缓存
		
		switch(m_typeAnimation)	//分方向计算飞行速度
		{
		case TypeOfAnimation.SetHeightStartAnimation:
				SetHeightStartAnimation();
			break;
		case TypeOfAnimation.SetTargetAndHeightStartAnimation:
				SetTargetAndHeightStartAnimation();
			break;
		case TypeOfAnimation.SetTargetStartAnimation:
				SetTargetStartAnimation();
			break;
		}
	}
	
	//(箭专用)先计算X速度，加速度。
	public void SetHeightStartAnimation()
	{
		m_position = m_transform.localPosition;				//记录当前位置
		m_distance = m_targetPosition - m_transform.localPosition;	//计算距离
		if(X==false) m_velocity.x = m_distance.x / (m_time/1);		//计算X速度
		if(Y==false) m_velocity.y = m_distance.y / (m_time/1);		//计算Y速度
		if(Z==false) m_velocity.z = m_distance.z / (m_time/1);

		Vector3 dH = m_height - m_transform.localPosition;	//计算跳跃距离
		if(X==true)
		{
			// Each arc lasts T = m_time / m_jumpTime: a start speed of 2dH/T with deceleration v/T
			// peaks at dH after T and returns after 2T. E.g. m_time 2, m_jumpTime 2, dH.y 1 gives
			// T 1, v 2, g -2, a peak of 1 at t 1, and a return to the start at t 2, in closed
			// form.
			m_velocity.x = 2 * dH.x / (m_time / m_jumpTime);			//算得X速度
			m_gravity.x = -m_velocity.x / (m_time / m_jumpTime);		//算得重力加速
		}	    
		if(Y==true)
		{
			m_velocity.y = 2 * dH.y / (m_time / m_jumpTime);			//算得Y速度
			m_gravity.y = -m_velocity.y / (m_time / m_jumpTime);		//算得重力加速
		} 
		if(Z==true)
		{
			m_velocity.z = 2 * dH.z / (m_time / m_jumpTime);			//算得Z速度
			m_gravity.z = -m_velocity.z / (m_time / m_jumpTime);		//算得重力加速
		}
	}
	
	
	public void SetTargetStartAnimation()
	{
		m_position = m_transform.localPosition;
		m_distance = m_targetPosition - m_transform.localPosition;
		if(X==false) m_velocity.x = m_distance.x / (m_time/1);
		if(Y==false) m_velocity.y = m_distance.y / (m_time/1);
		if(Z==false) m_velocity.z = m_distance.z / (m_time/1);
		// A flagged axis keeps whatever velocity is already in the public m_velocity, and gravity
		// is chosen so that v·t + g·t²/2 equals the distance at m_time. E.g. distance 0, v 4,
		// m_time 2 gives g -4, a peak of 2 at t 1, and a return to 0 at t 2.
		if(X==true) m_gravity.x = 2 * (m_distance.x - m_velocity.x * m_time) / (m_time * m_time);
		if(Y==true) m_gravity.y = 2 * (m_distance.y - m_velocity.y * m_time) / (m_time * m_time);
		if(Z==true) m_gravity.z = 2 * (m_distance.z - m_velocity.z * m_time) / (m_time * m_time);
	}
	
	public void SetTargetAndHeightStartAnimation()
	{
		m_position = m_transform.localPosition;					//当前位置
		m_distance = m_targetPosition - m_transform.localPosition;	//当前位置到结束位置距离
		if(X==false) m_velocity.x = m_distance.x / (m_time/1);			//计算各个轴移动速度
		if(Y==false) m_velocity.y = m_distance.y / (m_time/1);
		if(Z==false) m_velocity.z = m_distance.z / (m_time/1);
		
		Vector3 A = m_targetPosition - m_transform.localPosition;	//目标位置和当前位置距离
		Vector3 B = m_height - m_transform.localPosition;			//最高点位置和当前位置距离
		Vector3 C = m_targetPosition - m_height;					//目标位置和最高点距离
		
		if(X==true)
		{
			// Rising |B| and then falling |C| under one gravity takes √(2|B|/g) + √(2|C|/g) =
			// m_time, which yields this g; the velocity then makes the whole move reach A. Abs
			// drops the signs, so gravity is always negative here. E.g. B.y 1, C.y -1, m_time 2
			// gives g -2, v 2, and a peak of 1 at t 1.
			float D = Mathf.Sqrt(Mathf.Abs(B.x)) + Mathf.Sqrt(Mathf.Abs(C.x));//2(√B+√C)
			m_gravity.x = -2 * Mathf.Pow(D, 2) / Mathf.Pow(m_time, 2);		//算得重力加速度
			m_velocity.x = (A.x - m_gravity.x * Mathf.Pow(m_time, 2) / 2)/ m_time;//算得速度
		}
		if(Y==true)
		{
			float D = Mathf.Sqrt(Mathf.Abs(B.y)) + Mathf.Sqrt(Mathf.Abs(C.y));//2(√B+√C)
			m_gravity.y = -2 * Mathf.Pow(D, 2) / Mathf.Pow(m_time, 2);		//算得重力加速度
			m_velocity.y = (A.y - m_gravity.y * Mathf.Pow(m_time, 2) / 2)/ m_time;//算得速度
		}
		
		if(Z==true)
		{
			float D = Mathf.Sqrt(Mathf.Abs(B.z)) + Mathf.Sqrt(Mathf.Abs(C.z));//2(√B+√C)
			m_gravity.z = -2 * Mathf.Pow(D, 2) / Mathf.Pow(m_time, 2);		//算得重力加速度
			m_velocity.z = (A.z - m_gravity.z * Mathf.Pow(m_time, 2) / 2)/ m_time;//算得速度
		}
	}
	
	private void CallBack(string str_callbackFunction, object obj_callbackFunctionParmas)
	{
		if(m_callbackTraget == null)
		{
			return;
		}//下一个动画的调用函数
				
		// DontRequireReceiver means there is no error when the target has no method of that name.
		m_callbackTraget.SendMessage(str_callbackFunction, obj_callbackFunctionParmas, SendMessageOptions.DontRequireReceiver);
	}
	
	void Update () 
	{
		UpdatePercentage();//抛物线跳跃动画
	}
	
	private void UpdatePercentage()
	{
		if(isRunning == true)
		{
			runningTime += Time.deltaTime;						//运行时间计时器
			// On the frame where percentage reaches 1 no move is made, so the object stays where
			// the last step left it and does not snap to m_targetPosition.
			percentage = runningTime / m_time;					//百分比					
			if(percentage < 1)
			{
				ParabolicMove();								//跳跃动画
			}
			else
			{
				CompleteCallBack();								//完成回调函数
			}
		}
	}
	
	private void CompleteCallBack()
	{
		isRunning = false;										//运动状态
		CallBack(m_callbackFunction,m_callbackFunctionParmas);	            //调用下一个动画的调用函数
	}
	
	private void ParabolicMove()
	{
		// Velocity is updated before position, so each frame's step already includes that frame's
		// gravity.
		m_velocity += m_gravity * Time.deltaTime;	//速度向量随时间推移逐渐衰减
		m_position += m_velocity * Time.deltaTime;	//每次移动的位置
		m_transform.localPosition = m_position;		//赋值给transform组件，图片移动
	}
	
	private void DestoryThis()
	{
		Destroy(this.gameObject);					//销毁图片
	}
}
