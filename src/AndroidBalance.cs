/*
 * Shows four weight readings from a balance on an IMGUI overlay, both as received text and as
 * parsed floats, along with a status message. Readings arrive as strings through the
 * ReceiveMessage methods and BalanceMessage. While isShowBalance is true, Update parses them into
 * m_Weight every frame. The Start, Close, DataTrue and DataFalse buttons only set or clear that
 * flag, and Quit clears it before exiting.
 */
using System;
using UnityEngine;

public class AndroidBalance : MonoBehaviour
{

	public	bool	isShowBalance = false;//是否显示电子秤状态

	/// <summary>
	/// Starting at "1" keeps GetWeight parseable before any reading arrives; slot i is filled by
	/// ReceiveMessage i and parsed into m_Weight[i].
	/// </summary>
	string[]	weight = { "1", "1", "1" ,"1"};	//重量传感器数值
	string		Balancemsg="no message";	//电子秤是否打开成功的消息

	public float[]	m_Weight = new float[4];			//绘制重量的柱状图

	void Start () 
	{

	}

	void Update ()
	{
		if(isShowBalance)
		{
			BalanceWeight();
			GetWeight();
		}
	}

	void OnGUI()
	{
		GUI.Label(new Rect(100,	100, 40, 40), weight[0]); 
		GUI.Label(new Rect(100,	150, 40, 40), weight[1]); 
		GUI.Label(new Rect(100,	200, 40, 40), weight[2]); 
		GUI.Label(new Rect(100,	250, 40, 40), weight[3]); 

		GUI.Label(new Rect(150,	100, 40, 40), m_Weight[0].ToString()); 
		GUI.Label(new Rect(150,	150, 40, 40), m_Weight[1].ToString()); 
		GUI.Label(new Rect(150,	200, 40, 40), m_Weight[2].ToString()); 
		GUI.Label(new Rect(150,	250, 40, 40), m_Weight[3].ToString()); 
				
		GUI.Label(new Rect(10,	Screen.height - 50,400,40), Balancemsg); 		

		if(GUI.Button(new Rect(Screen.width - 110, 340, 100, 40),"DataTrue"))
		{
			isShowBalance = true;
		}

		if(GUI.Button(new Rect(Screen.width - 110, 390, 100, 40),"DataFalse"))
		{
			isShowBalance = false;
		}

		if(GUI.Button(new Rect(Screen.width - 110, 290, 100, 40),"Start"))
		{
			BalanceStart();	
		}

		if(GUI.Button(new Rect(Screen.width - 110, 240, 100, 40),"Close"))
		{
			BalanceClose();
		}
		
		if(GUI.Button(new Rect(Screen.width - 110, 440, 100, 40),"Quit"))
		{
			BalanceClose();
			Application.Quit();		
		}		
	}

	public void BalanceStart()
	{
		isShowBalance = true;
	}

	private void BalanceWeight()
	{

	}
	
	public void BalanceClose()
	{
		isShowBalance = false;
	}

	private void ReceiveMessage0(string temp)
	{
		weight[0] = temp;
	}

	private void ReceiveMessage1(string temp)
	{
		weight[1] = temp;
	}

	private void ReceiveMessage2(string temp)
	{
		weight[2] = temp;
	}	
	
	private void ReceiveMessage3(string temp)
	{
		weight[3] = temp;
	}
	
	private void BalanceMessage(string temp)
	{
		Balancemsg = temp;
	}

	/// <summary>
	/// Convert.ToSingle parses with the current culture and throws on text that is not a number, so
	/// one bad reading stops the rest of that frame's conversions.
	/// </summary>
	void GetWeight()
	{
		m_Weight[0] = Convert.ToSingle(weight[0]);
		m_Weight[1] = Convert.ToSingle(weight[1]);
		m_Weight[2] = Convert.ToSingle(weight[2]);
		m_Weight[3] = Convert.ToSingle(weight[3]);
	}
}
