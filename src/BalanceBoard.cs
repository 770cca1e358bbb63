/*
 * Turns four per-corner weight readings from the AndroidBalance component on the "AndroidAPP"
 * object into a total weight, a signed side-to-side ratio and a front-to-back ratio, which other
 * code reads through the getters. Start starts the board through that component and copies its
 * isShowBalance into BalanceBoardOpenFlag. While that flag is false, Update zeroes the outputs and
 * returns early. CloseBalanceBoard, OnApplicationQuit and OnDisable each clear the flag and call
 * BalanceClose, so the board is closed only once.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class BalanceBoard : MonoBehaviour
{
	public	bool BalanceBoardOpenFlag = false;
	public	bool BalanceBoardConfigFlag = false;
	public	int BalanceBoardAdjustStep = 0;
	public	float AdjustWeight;
	public bool keyflag = false;
	[DllImport("BalanceBoard")]
	static extern bool OpenIO();
	[DllImport("BalanceBoard")]
	static extern void CloseIO();

	[DllImport("BalanceBoard")]
	static extern void BalanceBoardWeightInfo(ref float weight, ref float test, ref float adBase, ref float factor);

	public float[] weight = new float[4] {0.0f,0.0f,0.0f,0.0f};
	private float[] test = new float[4] { 0.0f,0.0f,0.0f,0.0f};
	private float[] adBase = new float[4] { 0.0f,0.0f,0.0f,0.0f};
	private float[] factor = new float[4] { 0.0f,0.0f,0.0f,0.0f};

	public float	m_fAngle;
	public float    m_fNormalAngle;
	public int	m_frame;
	public Vector2	m_vec2Percent;
	public Vector2	m_vec2NormalPercent;
	public	float	yourWeight = 50.0f;
	
	private	float  m_fABS = 0.3f;
	public  float  m_fRecoreStartWeight = 5.0f;

	public GameObject AndroidObject;
	public AndroidBalance m_androidBalance;

	public float m_fRecoreStartAngle;

	void  Awake()
	{
	}

	// Use this for initialization
	void  Start ()
	{
		AndroidObject = GameObject.Find("AndroidAPP");
		m_androidBalance = AndroidObject.GetComponent<AndroidBalance>();

		m_androidBalance.BalanceStart();
		BalanceBoardOpenFlag = m_androidBalance.isShowBalance;
		Debug.Log("BalanceBoardOpenFlag = " + BalanceBoardOpenFlag);
	}
	
	// Update is called once per frame
	protected virtual void Update ()
	{
		if(BalanceBoardOpenFlag == false)
		{
			m_fAngle = 0.0f;
			m_vec2Percent = new Vector2(0.0f,0.0f);
			m_vec2NormalPercent = new Vector2(0.0f,0.0f);
			return;	
		}
		m_frame ++;
		// Each key press moves m_fABS by 0.02, and no bound is applied in either direction.
		if(Input.GetKeyDown(KeyCode.M))
		{
			m_fABS += 0.02f;
		}
		else if(Input.GetKeyDown(KeyCode.N))
		{
			m_fABS -= 0.02f;
		}

		// Indexes 0 to 3 are read every frame, so m_Weight must hold at least four entries.
		weight = m_androidBalance.m_Weight;
		// The total is stored before the threshold test, so GetWeight still reports small loads
		// after the angle has been zeroed.
		yourWeight = weight[0]+weight[1]+weight[2]+weight[3];
		
		// Below 7 total weight the rider counts as off the board, so the angle and both shares fall
		// back to zero.
		if(yourWeight > 7.0f)//如果重量足够大
		{
			// Corners 0+2 are weighed against 1+3. For example, 10,5,10,5 gives (20-10)/30 =
			// 0.333, which is doubled to 0.667; 20,0,20,0 gives 1, doubled to 2, then clamped to
			// 1.
			m_fAngle = (weight[0] + weight[2] - weight[1] - weight[3]) / yourWeight;
			// Keeps the undoubled, unclamped ratio, which already lies in [-1, 1] when all weights
			// are non-negative.
			m_fNormalAngle = (weight[0] + weight[2] - weight[1] - weight[3]) / yourWeight;
			m_fAngle *= 2.0f;
			if(m_fAngle > 1.0f){ m_fAngle = 1.0f;}
			if(m_fAngle < -1.0f){ m_fAngle = -1.0f;}
			// Negated here, and GetAngle negates m_fAngle too, so GetAngle and GetPercents().x
			// return the same value.
			m_vec2Percent.x = -m_fAngle;
			m_vec2Percent.y = (weight[0] + weight[1] - weight[2] - weight[3]) / yourWeight;
			yourWeight = weight[0] + weight[2] + weight[1] + weight[3];

			m_vec2NormalPercent.x = -m_fNormalAngle;
			m_vec2NormalPercent.y = (weight[0] + weight[1] - weight[2] - weight[3]) / yourWeight;

			// Doubled and clamped like the angle, while the normal y keeps the raw ratio of
			// corners 0+1 against 2+3.
			m_vec2Percent.y *= 2.0f;
			if(m_vec2Percent.y > 1.0f){ m_vec2Percent.y = 1.0f;}
			if(m_vec2Percent.y < -1.0f){ m_vec2Percent.y = -1.0f;}
		}
		else//否则
		{
			m_fAngle = 0.0f;
			m_fNormalAngle = 0.0f;
			m_vec2Percent = new Vector2(0.0f,0.0f);
			m_vec2NormalPercent = new Vector2(0.0f,0.0f);
		}
	}
	
	protected void BalanceBoardWeightInfo()
	{
		weight = m_androidBalance.m_Weight;
	}
	
	public void SetStartAngle(float _currentBalanceAngle)
	{
		m_fRecoreStartAngle = _currentBalanceAngle;
	}

	public void SetStartWeight()
	{
		// Reads the weights stored by the last Update, so it reflects the previous frame rather
		// than a fresh read.
		m_fRecoreStartWeight = weight[0] + weight[1] + weight[2] + weight[3];
	}

	void OnApplicationQuit()
	{
		if(BalanceBoardOpenFlag == true)
		{
			BalanceBoardOpenFlag = false;
			m_androidBalance.BalanceClose();
		}
	}
	
	void OnGUI()
	{
	}
	
	public float GetAngle()
	{
		return -m_fAngle;
	}
	public Vector2 GetPercents()
	{
		return m_vec2Percent;
	}

	public Vector2 GetNormalPercents()
	{
		return m_vec2NormalPercent;
	}

	public float GetWeight()
	{
		return yourWeight;
	}
	
	public void CloseBalanceBoard()
	{
		if(BalanceBoardOpenFlag == true)
		{
			BalanceBoardOpenFlag = false;
			m_androidBalance.BalanceClose();
		}
	}

	void OnDestroy()
	{
	}

	void OnDisable()
	{
		// After CloseBalanceBoard has released the board, CloseIO is also called in the native
		// library.
		if(BalanceBoardOpenFlag)
		{
			this.CloseBalanceBoard();
			BalanceBoardOpenFlag = false;
			CloseIO();
		}
	}
}
