/*
 * Holds the per-run numbers for Game1: current stage, remaining game time, bonus time, and a score
 * and star grade derived from the stage number. Game1 changes its fields directly; the model only
 * broadcasts its AddTime through EventManage and answers success and score queries.
 */
using UnityEngine;

public class Game1Model
{
	private const int GAME_TIME = 99;
	public const int ADD_TIME = 15;
	
	public int m_nStageNumber = 1;
	public int TOTAL_STAGES = 50;
	
	private int m_nGameTime = GAME_TIME;
	/// <summary>
	/// Bonus seconds waiting to be moved into GameTime; Game1's timer uses this up one unit at a
	/// time.
	/// </summary>
	private int m_nAddTime = ADD_TIME;

	//Use time for calculate easy grade
	public int m_nUseTimes = 0;
	public int m_nFallBalls = 0;

	private int m_nTotalScore = 0;
	public int m_nNumberStar = 3;//0,1,2,3
	public int StageNumber{
		get{ return m_nStageNumber; }
		set{ m_nStageNumber = value; }
	}
	public int GameTime
	{
		get{ return m_nGameTime; }
		set{ m_nGameTime = value; }
	}
	public int AddTime
	{
		get{ return m_nAddTime; }
		set{ m_nAddTime = value;}
	}
	
	public void SendAddTime()
	{
		EventManage.Instance().OnSendMessage2<EventManage.MessageType,int>
			(EventManage.MessageType.ADD_TIME,m_nAddTime);
	}

	/// <summary>
	/// Resets only the stage and game time; AddTime, counters and score keep their values.
	/// </summary>
	public void Reset()
	{
		StageNumber = 1;
		GameTime = GAME_TIME;
	}

	public int GetStarNumber()
	{
		return m_nNumberStar;
	}

	/// <summary>
	/// Success means reaching stage TOTAL_STAGES (50) or beyond.
	/// </summary>
	public bool ifSuccess()
	{
		return (m_nStageNumber >= TOTAL_STAGES) ? true : false;
	}

	/// <summary>
	/// Stage 3 gives 15 and 0 stars, stage 6 gives 20+10*2=40 and 1 star, stage 9 gives 50+15*2=80
	/// and 2 stars, and stage 12 gives 80+20*3=140 and 3 stars. The third band multiplies by
	/// ADD_TIME (15).
	/// </summary>
	public int CalculateTotalScore()
	{
		if(m_nStageNumber < 5){
			m_nTotalScore = 5 * m_nStageNumber;
			m_nNumberStar = 0;
		}else if(m_nStageNumber <8){
			m_nTotalScore = 20 + 10 * (m_nStageNumber - 4);
			m_nNumberStar = 1;
		}else if(m_nStageNumber <10){
			m_nTotalScore = 50 + ADD_TIME * (m_nStageNumber - 7);
			m_nNumberStar = 2;
		}else{
			m_nTotalScore = 80 + 20 * (m_nStageNumber - 9);
			m_nNumberStar = 3;
		}
	
		return m_nTotalScore;
	}
	public int TotalScore{
		get{ return m_nTotalScore; }
		set{ m_nTotalScore = value; }
	}
}
