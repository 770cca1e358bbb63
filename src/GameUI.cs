/*
 * Runs the in-game HUD: the level and stage labels, a 60-second countdown, the pause label, and
 * two toggle buttons. ChangeC flips GlobalValue.CHANGEC and tweens the main camera between a
 * top-down view and an angled view. ChangeM flips GlobalValue.CHANGEM and shows or hides the
 * joystick to match. Every write to SecondNumber refreshes both time labels, and when the value
 * becomes zero it plays a sound and sends TIME_UP through EventManage. Update pulses the seconds
 * label in the last few seconds, scaling it from the scale that Start captured.
 */
using UnityEngine;

public class GameUI : MonoBehaviour {
	
	/// <summary>
	/// Seconds remaining. It starts at 60, and the elapsed-time label assumes a 60-second round.
	/// </summary>
	private int m_secondNumber = 60;
	public UILabel m_labelLevel;
	public UILabel m_labelStage;
	public UILabel m_labelSecondTime;
	public UILabel m_labelCalculateTime;

	/// <summary>
	/// Captured in Start. The low-time pulse is added to this scale, and the scale is restored when
	/// time reaches zero.
	/// </summary>
	private Vector3 m_OriginationScale;
	
	public GameObject button_changeC;
	public GameObject button_changeM;
	public GameObject button_pause;
	public GameObject Joystick;
	public GameObject label_pause;
	
	// Use this for initialization
	void Start () 
	{
		m_OriginationScale = m_labelSecondTime.gameObject.transform.localScale;
		UIEventListener.Get(button_changeC).onClick = ButtonHandle;
		UIEventListener.Get(button_changeM).onClick = ButtonHandle;
	}
	
	public void HideButtonPause(){
		button_pause.SetActive(false);
	}
	
	public void ShowButtonPause(){
		button_pause.SetActive(true);
	}
	
	/// <summary>
	/// Routes the click by comparing object names, so the two toggle buttons must have different
	/// names. The click sound plays before the routing.
	/// </summary>
	public void ButtonHandle(GameObject go){
		
		GameAudioSourceManage.PlayAudio(this.gameObject, "ButtonEffect", false, false, false, 1, "Sounds/");
		
		if(button_changeC.name.Equals(go.name))
		{
			ChangeC();
		}
		else if(button_changeM.name.Equals(go.name))
		{
			ChangeM();
		}
	}
	
	public void HidePause(){
		label_pause.SetActive(false);
		GlobalValue.m_gameState = GlobalValue.GameState.GAME_START;
	}
	
	public void ShowPause(){
		label_pause.SetActive(true);
		GlobalValue.m_gameState = GlobalValue.GameState.GAME_PAUSE;
	}
	
	private void ChangeC()
	{
		GlobalValue.CHANGEC = !GlobalValue.CHANGEC;
		if(GlobalValue.CHANGEC){
			button_changeC.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "5";
			// Level 1 stages 10 and 8 use a higher top-down camera; stage 10 also uses a fixed z
			// of -0.35 instead of GlobalValue.m_boardZ.
			if(UIGlobalValue.m_currentStage == 10 && UIGlobalValue.m_currentLevel == 1)
			{
				iTween.MoveTo(Camera.main.gameObject, iTween.Hash("y", 20, "z", (-0.35f), "islocal", true, "easetype", iTween.EaseType.easeInOutBack, "time", 1.0f));
			}
			else if(UIGlobalValue.m_currentStage == 8 && UIGlobalValue.m_currentLevel == 1)
			{
				iTween.MoveTo(Camera.main.gameObject, iTween.Hash("y", 18, "z", GlobalValue.m_boardZ, "islocal", true, "easetype", iTween.EaseType.easeInOutBack, "time", 1.0f));
			}
			else
			{
				iTween.MoveTo(Camera.main.gameObject, iTween.Hash("y", 15, "z", GlobalValue.m_boardZ, "islocal", true, "easetype", iTween.EaseType.easeInOutBack, "time", 1.0f));
			}
			iTween.RotateTo(Camera.main.gameObject, iTween.Hash("x", 90, "islocal", true, "easetype", iTween.EaseType.easeInOutBack, "time", 1.0f));
		}
		else{
			button_changeC.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "6";
			// Angled view: the camera moves back to z -12 and is pitched to 30 degrees. The
			// top-down view above uses 90 degrees.
			iTween.MoveTo(Camera.main.gameObject, iTween.Hash("y", 6.7f, "z", -12, "islocal", true, "easetype", iTween.EaseType.easeInOutBack, "time", 1.0f));
			iTween.RotateTo(Camera.main.gameObject, iTween.Hash("x", 30, "y", 0, "z", 0, "islocal", true, "easetype", iTween.EaseType.easeInOutBack, "time", 1.0f));
		}
	}
	
	private void ChangeM()
	{
		GlobalValue.CHANGEM = !GlobalValue.CHANGEM;
		Joystick.SetActive(GlobalValue.CHANGEM);
		if(GlobalValue.CHANGEM){
			button_changeM.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "3";
		}
		else{
			button_changeM.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "4";
		}
	}
	
	public void SetStageNumber()
	{
		m_labelLevel.text = UIGlobalValue.m_currentLevel.ToString();
		m_labelStage.text = UIGlobalValue.m_currentStage.ToString();
	}
	
	/// <summary>
	/// The delta is added, so a countdown passes negative values. Nothing changes once the time is
	/// no longer above zero. The time-up branch in the setter runs only when the value lands
	/// exactly on 0; for example, 1 plus -1 gives 0 and sends TIME_UP once.
	/// </summary>
	public void UpdateTime(int deltaTime)
	{
		if(this.SecondNumber > 0)
		{
			SecondNumber += deltaTime;
		}
	}
	
	public void ResetTime()
	{
		// Goes through the setter so both labels refresh.
		SecondNumber = 60;
	}

	public int SecondNumber
    {
        get { return m_secondNumber; }
        set 
		{ 
			m_secondNumber = value;
			m_labelSecondTime.text = m_secondNumber.ToString();
			// Elapsed seconds; for example, 45 remaining shows 15.
			m_labelCalculateTime.text = (60 - m_secondNumber).ToString();
			if(m_secondNumber == 0)
			{
				m_labelSecondTime.transform.localScale = m_OriginationScale;
				GameAudioSourceManage.PlayAudio(this.gameObject, "TimeUp", false, false, false, 1, "Sounds/");
				EventManage.Instance().OnSendMessage2<EventManage.MessageType, int>(EventManage.MessageType.TIME_UP, 1);
			}
		}
    }
	
	void Update()
	{
		// Pulses while 1 to 5 seconds remain, and also for any negative value.
		if(m_secondNumber < 6 && m_secondNumber != 0)
		{
			// Adds |sin(3t)| to x and y, which repeats about every 1.05 s. This grows the label by
			// up to one unit over its original scale.
			m_labelSecondTime.transform.localScale = m_OriginationScale + new Vector3 (Mathf.Abs(Mathf.Sin(Time.time * 3)), Mathf.Abs(Mathf.Sin(Time.time * 3)), 1);
		}
		else
		{
			// Outside the pulse window the scale is set to (1,1,1), not to the captured original
			// scale.
			m_labelSecondTime.transform.localScale = new Vector3 (1, 1, 1);
		}
	}
}
