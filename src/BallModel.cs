/*
 * Holds a ball position and a drop flag; setting the flag to true broadcasts ROTATION_BY_SELF
 * through EventManage.
 */
using UnityEngine;

public class BallModel {
	public Vector3 m_v3Position = new Vector3(0, 0, 0);
	private bool m_isDrop = false;

	public bool IsDrop
	{
		set 
		{
			m_isDrop = value;
			IHavedDrop(m_isDrop);
		}
		get
		{
			return m_isDrop;
		}
	}



	private void IHavedDrop(bool _bool)
	{
		// Setting false only stores the flag; every true assignment sends the event again, even if
		// the flag was already true.
		if(_bool)
		{
			EventManage.Instance().OnSendMessage2<EventManage.MessageType, bool> (EventManage.MessageType.ROTATION_BY_SELF, _bool);
		}
		
	}
}
