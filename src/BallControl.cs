/*
 * Keeps a BallModel from the constructor or Init; OnUpdate does nothing.
 */
using UnityEngine;

public class BallControl  { 	
	private BallModel m_ballModel;

	public BallControl(BallModel _ballModel)
	{
		m_ballModel = _ballModel;
	}

	public void Init(BallModel _ballModel)
	{
		m_ballModel = _ballModel;
	}

	public void OnUpdate()
	{
	}
}
