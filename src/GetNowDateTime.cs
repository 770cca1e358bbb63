/*
 * Supplies time stamps as text in milliseconds since a local-time epoch, from the device clock or
 * from the response of a web request. The coroutines store the result through
 * UIGlobalValue.SetDateTime, falling back to the device clock when the response is empty.
 * GetDateTime turns such text back into a DateTime for Game1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GetNowDateTime : MonoBehaviour {
	
	//获取时间
	public string timeURL = "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1";
	public string str1;
	public string str2;
	public TimeSpan ts;
	public DateTime dt1;
	public DateTime dt2;
	
	public int m_lastPlayTime;
	
	void Start () {
	}
	void Update () {
	}
	//获取客户端系统时间
	public string GetSystemDateTime()
	{
		// Whole seconds with "000" appended, so 1234 seconds becomes "1234000".
		return ConvertDateTimeInt(System.DateTime.Now) + "000"; 
	}
	//获取科学服务器时间 网络可用
	public void GetCurrentTime()
	{
		StartCoroutine("GetNetTime");
	}
	public void GetCurrentTime2()
	{
		StartCoroutine("GetNetTime2");
	}
	IEnumerator GetNetTime()
	{
		WWW www = new WWW(timeURL);
		while (!www.isDone)
		{
			yield return www;
		}
		if (www.text == string.Empty)
		{
			UIGlobalValue.m_dateTime = GetSystemDateTime();
			UIGlobalValue.SetDateTime();
		}else{
			//截取时间戳毫秒级
			str1 = www.text.Substring(2);
			//得到当前关闭游戏时间
			UIGlobalValue.m_dateTime = str1;
			UIGlobalValue.SetDateTime();
		}
	}
	/// <summary>
	/// Same as GetNetTime, but quits the application once the time is stored.
	/// </summary>
	IEnumerator GetNetTime2()
	{
		WWW www = new WWW(timeURL);
		while (!www.isDone)
		{
			yield return www;
		}
		if (www.text == string.Empty)
		{
			UIGlobalValue.m_dateTime = GetSystemDateTime();
			UIGlobalValue.SetDateTime();
		}else{
			//截取时间戳毫秒级
			str2 = www.text.Substring(2);
			//得到当前关闭游戏时间
			UIGlobalValue.m_dateTime = str2;
			UIGlobalValue.SetDateTime();
		}
		Application.Quit();
		
	}
	//时间戳转化time
	public DateTime GetDateTime(string timeStamp)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Appending "0000" turns milliseconds into 100 ns ticks: "1234000" becomes 12340000000
        // ticks, which is 1234 seconds after the epoch.
        long lTime = long.Parse(timeStamp + "0000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dtStart.Add(toNow);
    }
	//时间转化为时间戳
	private int ConvertDateTimeInt(System.DateTime time)  
	{  
	    System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));  
	    // The cast to int drops fractional seconds.
	    return   (int)(time - startTime).TotalSeconds;
	}
}
