/*
 * Keeps a heart count stored in UIGlobalValue, capped at 50, and refills it over time. AddHeart is
 * a coroutine that ticks once a second, adds a heart every constantTime seconds and stops at the
 * cap. The once flag means the coroutine is not running, so SubHeartNum and SetHeartNum start it
 * only once. SetHeart measures the seconds since a saved date, from the device clock or a fetched
 * time, and SetHeartNum turns them into whole hearts plus a carried remainder.
 */
using UnityEngine;
using System.Collections;
using System;

public class UI_Pay : MonoBehaviour {
	public UILabel label_heart;
	public UISprite sprite_heart;
	public GameObject sprite_addHeartAnim;

	public int addHeartTime = 0;
	public int constantTime;
	private int eachTime;
	private int tenth;
	public bool once = false;

	public GetNowDateTime GetTime;
	private string str1;
	private string str2;
	private DateTime dt1;
	private DateTime dt2;
	private TimeSpan ts;
	private int m_lastPlayTime;
	private int m_addTime;
	private string timeURL = "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1";
	void Start(){
		once = true;
		// AddHeart divides by this value, so constantTime needs to be at least 10.
		tenth = constantTime / 10;
	}

	IEnumerator AddHeart(){
		while (true) {
			yield return new WaitForSeconds(1);
			addHeartTime++;
			// Picks the refill sprite: with constantTime 600, tenth is 60, and 125 seconds gives
			// step 2 and sprite "010003".
			eachTime = addHeartTime / tenth;
			sprite_heart.spriteName = "0100" + (eachTime + 1).ToString("00");
			UIGlobalValue.m_playTime = addHeartTime;
			// The counter is reset here, so this fires once per full period.
			if (addHeartTime % constantTime == 0) {
				addHeartTime = 0;					
				UIGlobalValue.m_heartNum ++;
				StartCoroutine("AddHeartAnim");	
				UIGlobalValue.SetHeartNum();
				label_heart.text = UIGlobalValue.GetHeartNum();					
			}
			// At the cap the timer resets and once is set, so losing a heart later restarts the
			// coroutine.
			if(UIGlobalValue.m_heartNum >= 50)	{
				once = true;
				addHeartTime = 0;
				StopCoroutine("AddHeart");
			}
		}
	}

	IEnumerator AddHeartAnim()
	{
		sprite_addHeartAnim.SetActive(true);
		yield return new WaitForSeconds(0.8f);
		sprite_addHeartAnim.SetActive(false);
		sprite_addHeartAnim.GetComponent<UISpriteAnimation>().Reset();
	}

	public void SubHeartNum(){
		UIGlobalValue.m_heartNum --;
		if(UIGlobalValue.m_heartNum < 50 && once){			
			StartCoroutine("AddHeart");
			once = false;
		}
		UIGlobalValue.SetHeartNum();
		label_heart.text = UIGlobalValue.GetHeartNum();
	}

	public void AddHeartNum(int _num){
		UIGlobalValue.m_heartNum += _num;
		UIGlobalValue.m_heartNum = Mathf.Clamp(UIGlobalValue.m_heartNum,0,50);		
		UIGlobalValue.SetHeartNum();
		if(UIGlobalValue.m_heartNum >= 50)
		{
			StopCoroutine("AddHeart");
			addHeartTime = 0;
			sprite_heart.spriteName = "010011";
			once = true;
		}
		label_heart.text = UIGlobalValue.GetHeartNum();

	}

	public void SetHeartNum(int _add)
	{
		// Whole periods become hearts and the rest stays on the timer: with constantTime 600, 1500
		// seconds adds 2 hearts and leaves 300.
		UIGlobalValue.m_heartNum += _add / constantTime;
		addHeartTime = _add % constantTime;
		Debug.Log(UIGlobalValue.m_heartNum + "," + _add);
		UIGlobalValue.m_heartNum = Mathf.Clamp(UIGlobalValue.m_heartNum,0,50);		
		UIGlobalValue.SetHeartNum();
		// A negative elapsed time gives a negative remainder, which is raised to 0.
		if(addHeartTime < 0)
			addHeartTime = 0;
		if(UIGlobalValue.m_heartNum < 50 && once){			
				StartCoroutine("AddHeart");
				once = false;
		}
		if(UIGlobalValue.m_heartNum >= 50)
		{
			StopCoroutine("AddHeart");
			addHeartTime = 0;
			sprite_heart.spriteName = "010011";
			once = true;
		}
		label_heart.text = UIGlobalValue.GetHeartNum();
	}
	
	public void SetHeart()
	{
		str2 = UIGlobalValue.GetDateTime();
		dt2 = GetTime.GetDateTime( str2 );

		if (Application.platform == RuntimePlatform.Android) {
			if (Application.internetReachability == NetworkReachability.NotReachable)
				GetSysTime();
			else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
				StartCoroutine("GetNetTime");
		}else if (Application.platform == RuntimePlatform.IPhonePlayer){
			GetSysTime();
		}
	}

	private void GetSysTime()
	{
		dt1 = DateTime.Now;
		ts = dt1 - dt2;
		Debug.Log(dt1 + "," + dt2);
		m_lastPlayTime = UIGlobalValue.GetPlayTime();
		Debug.Log(m_lastPlayTime);
		// Credit is the time since the saved date plus the saved play time, so a partly finished
		// refill period carries over.
		m_addTime = (int)ts.TotalSeconds + m_lastPlayTime;
		SetHeartNum(m_addTime);
	}

	IEnumerator GetNetTime()
	{
		WWW www = new WWW(timeURL);
		while(!www.isDone)
		{
			yield return www;
		}
		if(www.text == string.Empty)
		{
			//出错了
			GetSysTime();
		}
		else
		{
			// The first two characters of the response are dropped before parsing; an empty
			// response uses the device clock instead.
			str1 = www.text.Substring(2);
			dt1 = GetTime.GetDateTime( str1 );
			ts = dt1- dt2;
			m_lastPlayTime = UIGlobalValue.GetPlayTime();
			m_addTime = (int)ts.TotalSeconds + m_lastPlayTime;
			SetHeartNum(m_addTime);
		}		
	}
}
