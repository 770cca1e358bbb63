/*
 * Represents one tile on the stage-select screen. ChangeTexture binds the tile to a stage number
 * and shows fruit sprites for fruits not yet collected, and IsLock switches between the locked and
 * unlocked visuals. Clicking an unlocked tile while hearts remain sets the current stage and
 * broadcasts SELECT_STAGE with a global stage index. The click then fires first-play tips and,
 * when CHANGEC is on, places the camera at the same top-down positions that GameUI.ChangeC tweens
 * to. With no hearts left, the click shows a share tip only once.
 */
using UnityEngine;

public class StageSelectButton : MonoBehaviour {

	public int stageNumber = 1;
	public UILabel m_labelStageNumber;
	private bool m_isLock;
	public Transform lockButton;
	public Transform unlockButton;
	public UISprite[] m_spriteFruits;
	public GameUI m_gameUI;
	public UI_Pay m_payUI;
	public UI_NewDieGuide m_guideUI;
	
	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get(this.gameObject).onClick = OnClickHandle;
		m_gameUI = FindObjectOfType(typeof(GameUI)) as GameUI;
		m_payUI = FindObjectOfType(typeof(UI_Pay)) as UI_Pay;
		m_guideUI = FindObjectOfType(typeof(UI_NewDieGuide)) as UI_NewDieGuide;
	}
	
	public void ChangeTexture(int _stageNumber)
	{
		
		stageNumber = _stageNumber;
		m_labelStageNumber.text = stageNumber.ToString();
		// Global index is stage + (level - 1) * 10, which assumes ten stages per level; for
		// example, level 3 stage 4 gives 24.
		int _fruitNum = UIGlobalValue.GetCurrentFruit(stageNumber + (UIGlobalValue.m_currentLevel - 1) * 10);
		for(int i=0; i < m_spriteFruits.Length; i++)
		{
			// Sprites below the collected count are hidden; for example, with 2 collected out of 3
			// sprites, only the third shows.
			if(i < _fruitNum)
			{
				m_spriteFruits[i].gameObject.SetActive(false);
			}
			else
			{
				m_spriteFruits[i].gameObject.SetActive(true);
			}
		}
	}
	
	public bool IsLock
	{
		get{return m_isLock;}
		set 
		{
			m_isLock = value;
			if(m_isLock)
			{
				lockButton.gameObject.SetActive(true);
				unlockButton.gameObject.SetActive(false);
			}
			else
			{
				lockButton.gameObject.SetActive(false);
				unlockButton.gameObject.SetActive(true);
			}
		}
	}
	
	public void OnClickHandle(GameObject go)
	{
		Debug.Log(66999);
		// Locked tiles ignore clicks entirely: no event is sent and no camera change happens.
		if(m_isLock)
		{
			return;
		}
		if(UIGlobalValue.m_heartNum > 0)
		{
			UIGlobalValue.m_currentStage = stageNumber;
			EventManage.Instance().OnSendMessage2<EventManage.MessageType, int>(EventManage.MessageType.SELECT_STAGE, stageNumber + (UIGlobalValue.m_currentLevel-1)*10);
			FirstGameTip();
			// The first branch excludes stages 10 and 8 on every level, while the other two
			// branches handle them only on level 1.
			if(GlobalValue.CHANGEC && UIGlobalValue.m_currentStage != 10 && UIGlobalValue.m_currentStage != 8)
			{
				Camera.main.transform.position = new Vector3(0,15,GlobalValue.m_boardZ);
			}
			else if(GlobalValue.CHANGEC && UIGlobalValue.m_currentStage == 10 && UIGlobalValue.m_currentLevel == 1)
			{
				Camera.main.transform.position = new Vector3(0,20,(-0.35f));
			}
			else if(GlobalValue.CHANGEC && UIGlobalValue.m_currentStage == 8 && UIGlobalValue.m_currentLevel == 1)
			{
				Camera.main.transform.position = new Vector3(0,18, GlobalValue.m_boardZ);
			}
		}
		else{
			// A stored "true" means the share tip has not been shown yet. It is then set to
			// "false", so the tip appears once.
			if(UIGlobalValue.GetOnlyone("tip").Equals("true"))
			{
				m_guideUI.ShowTip("share",0);
				UIGlobalValue.SetOnlyone("tip","false");
			}
		}
	}
	
	private void FirstGameTip()
	{
		// The first play of level 1 stage 1 enables the guide and starts it with ReSet. Otherwise
		// the guide component is disabled so its Update does not run.
		if(UIGlobalValue.m_currentStage == 1 && UIGlobalValue.m_currentLevel == 1)
		{
			if(UIGlobalValue.GetGameFirst(1).Equals("true"))
			{
				m_guideUI.enabled = true;
				m_guideUI.ReSet();
			}
			else{
				m_guideUI.enabled = false;
			}
		}
		// The later first-play checks use the same global index formula (2, 5, 11, 21, 31, 50) and
		// clear their flag after showing, so each tip appears once. Flag 1 is cleared by the guide
		// itself when it finishes.
		if(UIGlobalValue.m_currentStage == 2 && UIGlobalValue.m_currentLevel == 1)
		{
			if(UIGlobalValue.GetGameFirst(2).Equals("true"))
			{
				m_guideUI.ShowTip("05",1);
				UIGlobalValue.SetGameFirst(2);
			}
		}
		if(UIGlobalValue.m_currentStage == 5 && UIGlobalValue.m_currentLevel == 1)
		{
			if(UIGlobalValue.GetGameFirst(5).Equals("true"))
			{
				m_guideUI.ShowTip("06",1);
				UIGlobalValue.SetGameFirst(5);
			}
		}
		if(UIGlobalValue.m_currentStage == 1 && UIGlobalValue.m_currentLevel == 2)
		{
			if(UIGlobalValue.GetGameFirst(11).Equals("true"))
			{
				m_guideUI.ShowTip("07",1);
				UIGlobalValue.SetGameFirst(11);
			}
		}
		if(UIGlobalValue.m_currentStage == 1 && UIGlobalValue.m_currentLevel == 3)
		{
			if(UIGlobalValue.GetGameFirst(21).Equals("true"))
			{
				m_guideUI.ShowTip("08",1);
				UIGlobalValue.SetGameFirst(21);
			}
		}
		if(UIGlobalValue.m_currentStage == 1 && UIGlobalValue.m_currentLevel == 4)
		{
			if(UIGlobalValue.GetGameFirst(31).Equals("true"))
			{
				m_guideUI.ShowTip("09",1);
				UIGlobalValue.SetGameFirst(31);
			}
		}
		if(UIGlobalValue.m_currentStage == 10 && UIGlobalValue.m_currentLevel == 5)
		{
			if(UIGlobalValue.GetGameFirst(50).Equals("true"))
			{
				m_guideUI.ShowTip("010",1);
				UIGlobalValue.SetGameFirst(50);
			}
		}
	} 
}
