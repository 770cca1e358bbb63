/*
 * Runs the title screen and the level and stage selection screens. Clicks reach ButtonHandle, and
 * level or stage choices arrive as EventManage SendMessage2 events that SelectButton handles.
 * view_state records the screen shown, so Back can step one screen back. Unlocking comes from
 * UIGlobalValue counts: levels through IsUnlockNextLevel and m_clearNumber, stages through
 * ClearNumber in groups of ten. Quit stores the date through UIGlobalValue and sends an analytics
 * event, and UpdateFielPanel shows the death count and gives one-time rewards.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class UI_System : MonoBehaviour {
	/// <summary>
	/// Back moves LEVEL_SELECT to LOGO_START and STAGE_SELECT to LEVEL_SELECT, and does nothing on
	/// LOGO_START.
	/// </summary>
	public enum UI_VIEW
	{
		LOGO_START,
		STAGE_SELECT,
		LEVEL_SELECT,
	}
	public UI_VIEW view_state = UI_VIEW.LOGO_START;

	public GameObject panel_logo;
	public GameObject panel_StageSelect;
	public GameObject widget_introduce;
	public GameObject widget_start;
	public GameObject go_StageSelect;
	public GameObject go_LevelSelect;	
	public GameObject buttom_start;
	public GameObject buttom_back;
	public GameObject button_set;
	public GameObject button_info;
	public GameObject button_quit;
	public GameObject button_sound;
	public GameObject button_back;
	public GameObject Sprite_set;
	public UISprite close_sound;
	public UILabel label_dieTime;
	public UISprite sprite_comment;
	public GameObject infinite;

	public int totalLevel = 1;
	public int stage_number = 1;
	public Transform m_prafebStageButton;
	public int m_nCol = 5;
	public int m_nRow = 2;
	public int m_xSpace = 100;
	public int m_ySpace = 100;
	public List<StageSelectButton> m_listStageSelectButtom = new List<StageSelectButton>();
	public LevelSelectButton[] m_listLevelButton;
	public Camera camera;
	public UI_NewDieGuide m_guideUI;
	public UI_Pay m_payUI;
	public UI_TypeText m_typeTextUI;
	public DateTime dt1;
	public DateTime dt2;
	
	public GameObject BGmusic;
	/// <summary>
	/// True while the settings sprite is open; SetMove flips it after starting each animation.
	/// </summary>
	private bool on = false;
	public GameObject buttonsContainer ;
	public GetNowDateTime GetTime;
	void Start () {
		// A value of -1 keeps the screen from dimming while this scene runs.
		Screen.sleepTimeout = -1;
		UIEventListener.Get(buttom_start).onClick = ButtonHandle;
		UIEventListener.Get(buttom_back).onClick = ButtonHandle;
		UIEventListener.Get(button_set).onClick = ButtonHandle;
		UIEventListener.Get(button_info).onClick = ButtonHandle;
		UIEventListener.Get(button_sound).onClick = ButtonHandle;
		UIEventListener.Get(button_back).onClick = ButtonHandle;
		UIEventListener.Get(button_quit).onClick = ButtonHandle;
		
		EventManage.Instance().SendMessage2 += SelectButton;

		// ClearNumber sets stage unlocking in CurrentLevelStage; int.Parse throws if the stored
		// value is not an integer.
		UIGlobalValue.ClearNumber = int.Parse(UIGlobalValue.GetValueFromNodeByKey(UIGlobalValue.LoadXml("GameData.xml"),"root/gamedata/string","clearStageNumber"));

		// The music loops with playOnAwake off, and BGmusic becomes the shared source until the
		// next PlayAudio call.
		GameAudioSourceManage.PlayAudio(BGmusic, "BG", true, false);
		camera.aspect = 1.778f;
	}

	private void SelectButton(object _messageType, object _obj)
	{
		switch ((EventManage.MessageType)_messageType) {
		case EventManage.MessageType.SELECT_LEVEL:
			LevelSelect((int)_obj);
			
			GameAudioSourceManage.PlayAudio(gameObject, "ButtonEffect", false, false);
			break;
		case EventManage.MessageType.SELECT_STAGE:
			// -1 means return to the stage list, which is shown again with the music restarted;
			// any other value hides the panel and is kept as stage_number.
			if((int)_obj == -1)
			{
				ShowSelectStage(true,0);
				Debug.Log("ShowSelectStage");
				GameAudioSourceManage.PlayAudio(BGmusic, "BG", true, false);
			}
			else
			{
				ShowSelectStage(false,(int)_obj);
			}	
			
			GameAudioSourceManage.PlayAudio(gameObject, "ButtonEffect", false, false);

			break;
		}
	}

	#region Buttons Event
	public void ButtonHandle(GameObject go)
	{
		// Playing the click first makes this object the shared audio source. Buttons are matched
		// by GameObject name, so their names must differ.
		GameAudioSourceManage.PlayAudio(gameObject, "ButtonEffect", false, false);
		if (buttom_start.name.Equals(go.name)) {
			StartGame();
		}else if(buttom_back.name.Equals(go.name))
		{
			Back();		
		
		}else if(button_set.name.Equals(go.name))
		{
			SetMove();
			dt2 = DateTime.Now;
			print(DateTime.Now);
			// TimeSpan.Seconds is only the seconds part (0 to 59), not the total time since
			// StartGame set dt1.
			print((dt2 - dt1).Seconds);
			
		}else if(button_info.name.Equals(go.name))
		{
			widget_introduce.SetActive(true);
			widget_start.SetActive(false);
			widget_introduce.transform.localPosition = new Vector3(0,1000,0);
			iTween.MoveTo(widget_introduce,iTween.Hash("y",0,"islocal",true,"easetype",iTween.EaseType.easeOutBounce,"time",1f));
			
		}else if(button_back.name.Equals(go.name))
		{
			widget_introduce.SetActive(false);
			widget_start.SetActive(true);
			widget_start.transform.localPosition = new Vector3(0,1000,0);
			iTween.MoveTo(widget_start,iTween.Hash("y",0,"islocal",true,"easetype",iTween.EaseType.easeOutBounce,"time",1f));
		}
		else if(button_sound.name.Equals(go.name))
		{
			// A visible close_sound means muted: volume 0 goes to the shared source, which the
			// click above made this object's, and the music is paused on its own.
			close_sound.enabled = !close_sound.enabled;
			if(close_sound.enabled == true)
				{
				GameAudioSourceManage.SetAudioVolume(0);
				BGmusic.audio.Pause();
				}
			else
				{
				GameAudioSourceManage.SetAudioVolume(1);
				BGmusic.audio.Play();
				}
				
			
		}else if(button_quit.name.Equals(go.name))
		{
			Quit();	
		}
	}

	public void SetMove()
	{
		// When open, the sprite scales x to 0 and moves to y 222; when closed, it scales back to 1
		// and moves to y 135.
		if(on){
			iTween.ScaleTo(Sprite_set,iTween.Hash("x",0,"time",0.5f));			
			iTween.MoveTo(Sprite_set,iTween.Hash("x",342,"y",222,"islocal",true,"time",1));					
		}
		else {
			iTween.ScaleTo(Sprite_set,iTween.Hash("x",1,"time",0.5f));	
			iTween.MoveTo(Sprite_set,iTween.Hash("x",342,"y",135,"islocal",true,"time",1));					
		}
		on = !on;
	}


	public void StartGame()
	{
		SetLevelLock();
		panel_logo.SetActive(false);
		panel_StageSelect.SetActive(true);
		view_state = UI_VIEW.LEVEL_SELECT;
		dt1 = DateTime.Now;
		print(DateTime.Now);
		m_typeTextUI.TypeStory(1);
	}

	public void BackLevelSelect()
	{
		panel_logo.SetActive(true);
		panel_StageSelect.SetActive(false);
		view_state = UI_VIEW.LOGO_START;
	}

	public void BackStageSelect()
	{
		go_LevelSelect.SetActive(true);
		go_StageSelect.SetActive(false);
		view_state = UI_VIEW.LEVEL_SELECT;
		SetLevelLock();
	}

	private void SetLevelLock()
	{
		
		// The first level is always open; level i also needs m_clearNumber above 10·i, so level 2
		// needs at least 21 besides IsUnlockNextLevel(2).
		m_listLevelButton[0].IsLock = false;
		for(int i=1; i<m_listLevelButton.Length; i++)
		{
			if(UIGlobalValue.IsUnlockNextLevel(i) && UIGlobalValue.m_clearNumber > 10 * i)
			{
				m_listLevelButton[i].IsLock = false;
			}
			else
			{
				m_listLevelButton[i].IsLock = true;
			}
		}
	}

	public void LevelSelect(int _level)
	{
		UIGlobalValue.m_currentLevel = _level;
		go_LevelSelect.SetActive(false);
		go_StageSelect.SetActive(true);
		view_state = UI_VIEW.STAGE_SELECT;
		CurrentLevelStage(UIGlobalValue.m_currentLevel);
	}

	public void ShowSelectStage(bool isShow,int _stage)
	{
		stage_number = _stage;
		if(isShow == false)
			panel_StageSelect.SetActive(false);
		else
		{
			panel_StageSelect.SetActive(true);
			CurrentLevelStage(UIGlobalValue.m_currentLevel);
		}
	}

	public void CurrentLevelStage(int _level)
	{
		// ClearNumber 23 gives totalLevel 3, so levels 1 and 2 unlock all 10 stages and level 3
		// unlocks the first 3 (23 % 10).
		totalLevel = UIGlobalValue.ClearNumber / 10 + 1;
		// Buttons are built on the first call; later calls only relabel and re-lock the ones
		// already built.
		if(m_listStageSelectButtom.Count > 0)
		{	
			if(totalLevel > _level)
				stage_number = 10;
			else
				stage_number = UIGlobalValue.ClearNumber%10;

			for(int i=0; i<m_listStageSelectButtom.Count; i++)
			{				
				m_listStageSelectButtom[i].ChangeTexture(i+1);
				if(i < stage_number)
				{					
					m_listStageSelectButtom[i].IsLock = false;
				}
				else
				{
					
					m_listStageSelectButtom[i].IsLock = true;					
				}
			}
			return;
		}

		// Lays out ten buttons, m_nCol by m_nRow per page from (-172, 64), with pages running
		// along x. With 5 by 2 and spacing 100, button 7 is page 0, row 1, column 2, at (28, -36).
		int m_nPageIndex = 0;
		int m_nButtonIndex = 0;		
		Vector3 m_vStartPos = new Vector3(-172f, 64f, 0f);
		for(int i=0; i<10;i++)
		{
			m_nPageIndex = i/(m_nCol * m_nRow);
			m_nButtonIndex = i%(m_nCol * m_nRow);
			int m_nRowIndex = m_nButtonIndex/m_nCol;
			Vector3 _pos = new Vector3(m_vStartPos.x + m_xSpace * (m_nPageIndex * m_nCol + m_nButtonIndex - m_nRowIndex * m_nCol), m_vStartPos.y - m_ySpace * m_nRowIndex, m_vStartPos.z);		
			GameObject _obj	= NGUITools.AddChild(buttonsContainer, m_prafebStageButton.gameObject);
			_obj.transform.localPosition = _pos;
			m_listStageSelectButtom.Add(_obj.GetComponent<StageSelectButton>());
			m_listStageSelectButtom[i].ChangeTexture(i+1);
			if(totalLevel > _level)
				stage_number = 10;
			else
				stage_number = UIGlobalValue.ClearNumber%10;
			if(i < stage_number)
			{					
				m_listStageSelectButtom[i].IsLock = false;
			}
			else
			{
				
				m_listStageSelectButtom[i].IsLock = true;					
			}		
		}
	}

	public void Back()
	{
		if(view_state == UI_VIEW.LEVEL_SELECT)
		{
			BackLevelSelect();
		}
		else if(view_state == UI_VIEW.STAGE_SELECT)
		{
			BackStageSelect();
		}

	}

	public void Quit()
	{
		// Only Android and iPhone are handled. With no network on Android, and always on iPhone,
		// the system date is stored before Application.Quit. With a network on Android,
		// GetCurrentTime2 is called instead, and on other platforms no date is stored.
		if (Application.platform == RuntimePlatform.Android) {
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				UIGlobalValue.m_dateTime = GetTime.GetSystemDateTime() ;
				UIGlobalValue.SetDateTime();
				Application.Quit();
			}
			else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
				GetTime.GetCurrentTime2();
		}else if (Application.platform == RuntimePlatform.IPhonePlayer){
				UIGlobalValue.m_dateTime = GetTime.GetSystemDateTime();
				UIGlobalValue.SetDateTime();
				Application.Quit();
		}

		// Sends the death count, the heart count, the level and stage as "level,stage" and
		// ClearNumber as one event, then ends the analytics session.
		Dictionary<string, object> dict_heartNum = new Dictionary<string, object>();
		dict_heartNum.Add("dead",UIGlobalValue.GetDieTime());
		dict_heartNum.Add("heart",UIGlobalValue.GetHeartNum());
		dict_heartNum.Add("stage",UIGlobalValue.m_currentLevel.ToString()+","+UIGlobalValue.m_currentStage.ToString());
		dict_heartNum.Add("stageNumber",UIGlobalValue.ClearNumber.ToString());
		TalkingDataPlugin.TrackEventWithParameters("gamedata", string.Empty, dict_heartNum);
		TalkingDataPlugin.SessionStoped();
	}

	#endregion
	public void UpdateFielPanel()
	{

		// The count is saved with SetDieTime, then read back as a string and parsed.
		UIGlobalValue.SetDieTime();
		label_dieTime.text = UIGlobalValue.GetDieTime();
		int _dieTime = int.Parse(UIGlobalValue.GetDieTime());
		// The comment sprite is the count divided by 20, so 65 deaths shows "3". From 180 to 999
		// it stays "8", and 1000 or more shows the infinite marker in place of the number.
		if(_dieTime > 19  && _dieTime < 1000)
		{
			sprite_comment.enabled = true;
			sprite_comment.spriteName = (_dieTime/20).ToString();
			if(_dieTime > 179)
			{
				sprite_comment.spriteName = "8";
			}
			else
			{
			// Each step from 20 to 179 gives a tip and 10 hearts once, guarded by a "true"/"false"
			// flag per title key; 45 deaths checks "title2".
			string _title = "title"+(_dieTime/20).ToString();
			if(UIGlobalValue.GetOnlyone(_title).Equals("true"))
			{
				m_guideUI.ShowTip(_title, 1);
				m_payUI.AddHeartNum(10);
				UIGlobalValue.SetOnlyone(_title,"false");
			}
			}

		}else if(_dieTime > 999)
		{
			infinite.SetActive(true);
			sprite_comment.enabled = true;
			sprite_comment.spriteName = "8";
			label_dieTime.enabled = false;
		}else if(_dieTime < 20)
		{
			sprite_comment.enabled = false;
		}
	}

}
