/*
 * Copies the EasyJoystick stick position into two static fields that other code reads, such as the
 * tutorial in UI_NewDieGuide. It subscribes on enable and unsubscribes on disable and destroy. The
 * move-end handler is empty, so the last axis values remain after the stick is released.
 */
using UnityEngine;

public class Joystick :MonoBehaviour {
	
	public static float m_joyAxisX;
	public static float m_joyAxisY;
	
	void OnEnable() 
	{ 
		EasyJoystick.On_JoystickMove+=On_JoystickMove; 
		EasyJoystick.On_JoystickMoveEnd+=On_JoystickMoveEnd; 
	}
	
	void OnDisable() 
	{ 
		EasyJoystick.On_JoystickMove-=On_JoystickMove; 
		EasyJoystick.On_JoystickMoveEnd-=On_JoystickMoveEnd; 
	}
	
	void OnDestroy() 
	{ 
		EasyJoystick.On_JoystickMove-=On_JoystickMove; 
		EasyJoystick.On_JoystickMoveEnd-=On_JoystickMoveEnd; 
	}
	
	/// <summary>
	///----------------------------------------------
	/// Event functions
	///----------------------------------------------
	/// </summary>
	/// <param name="move">Move.</param>
	void On_JoystickMoveEnd (MovingJoystick move)
	{
	}
	
	void On_JoystickMove (MovingJoystick move)
	{
		m_joyAxisX = move.joystickAxis.x;
		m_joyAxisY = move.joystickAxis.y;
	}
}
