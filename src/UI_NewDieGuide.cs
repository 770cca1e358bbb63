/*
 * Runs the first-play tutorial for level 1 stage 1 as a state machine stepped by Update. ReSet,
 * called from StageSelectButton, finds scene objects by name, hides the pause button, the toggle
 * buttons and the three fruits, records the fruits' x positions, enables both walls, and enters
 * GUIDE_0. The steps are: wait for the device to be held level; walk through four tilt arrows;
 * teach the joystick toggle and then the camera toggle; wait until every fruit is gone; and wait
 * for the tip to be dismissed and the stage object to disappear. The guide then marks first play
 * done and disables itself. ShowTip and HideTip open and close a popup and pause and resume the
 * game state.
 */
using UnityEngine;
using System.Collections;

public class UI_NewDieGuide : MonoBehaviour {
	
	/// <summary>
	/// NULL leaves the guide idle because Update matches no case.
	/// </summary>
	public enum GuideState{
		NULL,
		GUIDE_0,
		GUIDE_1,
		GUIDE_2,
		GUIDE_3,
		GUIDE_4,
		GUIDE_5,
		GUIDE_6
	}
	
	public UISprite sprite_tip0;
	public UISprite sprite_tip1;
	public UISprite sprite_tip1_2;
	public UISprite sprite_tip2;
	public GameObject[] Arrow;
	public GameObject Arrow1;
	public GameObject Arrow2;
	public GameObject panel_tip2;
	public GameObject guideTex;
	public UISprite sprite_changeM;
	public UISprite sprite_changeC;
	private GameObject button_changeM;
	private GameObject button_changeC;
	public GameObject wall;
	public GameObject wall2;
	public GameObject Stage1;
	public GameObject effect;
	public GameObject[] fruists;
	public float[] m_trX;
	public GameUI m_gameUI;
	public GameObject panel_stageSelect;
	private BalanceBoard m_balanceBoard;
	public GuideState m_guideState = GuideState.NULL;
	private float m_time;
	/// <summary>
	/// Number of tilt arrows completed in GUIDE_1. It also indexes the next arrow to reveal.
	/// </summary>
	private int _arrowIndex = 0;
	
	/// <summary>
	/// How long the current direction has been held. A single timer is shared by all four
	/// directions.
	/// </summary>
	private float m_keepTime;
	private bool _useJoy;
	private float m_time2;
	
	/// <summary>
	/// Set by HideTip; GUIDE_5 waits for this flag.
	/// </summary>
	private bool _hide;
	
	public void ReSet(){
		m_balanceBoard = FindObjectOfType(typeof(BalanceBoard)) as BalanceBoard;
		m_gameUI = FindObjectOfType(typeof(GameUI)) as GameUI;
		m_gameUI.HideButtonPause();
		// The toggle buttons are the parents of the two highlight sprites.
		button_changeM = sprite_changeM.transform.parent.gameObject;
		button_changeC = sprite_changeC.transform.parent.gameObject;
		button_changeM.SetActive(false);
		button_changeC.SetActive(false);
		wall = GameObject.Find("wall");
		wall2 = GameObject.Find("wall2");
		Stage1 = GameObject.Find("Stage1(Clone)");
		effect = GameObject.Find("Effect1");
		fruists[0] = GameObject.Find("chengzi(Clone)");
		fruists[1] = GameObject.Find("xigua(Clone)");
		fruists[2] = GameObject.Find("caomei(Clone)");
		// Positions are recorded before the fruits are hidden because HideArrow needs them after
		// the fruits are destroyed.
		m_trX[0] = fruists[0].transform.position.x;
		m_trX[1] = fruists[1].transform.position.x;
		m_trX[2] = fruists[2].transform.position.x;
		fruists[0].SetActive(false);
		fruists[1].SetActive(false);
		fruists[2].SetActive(false);
		effect.SetActive(false);
		wall.collider.enabled = true;
		wall2.collider.enabled = true;
		m_guideState = GuideState.GUIDE_0;
	}
	
	void Update(){
		switch(m_guideState)
		{
			case GuideState.GUIDE_0:
				guide0();
				break;
			case GuideState.GUIDE_1:
				guide1();
				break;
			case GuideState.GUIDE_2:
				guide2();
				break;
			case GuideState.GUIDE_3:
				guide3();
				break;
			case GuideState.GUIDE_4:
				guide4();
				break;
			case GuideState.GUIDE_5:
				guide5();
				break;
			case GuideState.GUIDE_6:
				guide6();
				break;
		}
	}
	
	private void guide0(){
		GlobalValue.m_gameState = GlobalValue.GameState.GAMW_GUIDE;
		sprite_tip0.enabled = true;
		if(Application.platform == RuntimePlatform.WindowsEditor){
			// Editor: the timer counts only frames with no axis input and is not reset when input
			// resumes, so the step needs more than 2 s of idle time in total.
			if(Input.GetAxis("Vertical") == 0 && Input.GetAxis("Horizontal") == 0){
				m_time += Time.deltaTime;
				if(m_time > 2){
					m_time = 0;
					m_guideState = GuideState.GUIDE_1;
				}
			}
		}
		else if(Application.platform == RuntimePlatform.Android){
			// Android: counts frames with both acceleration x and y inside (-0.2, 0.2), needing
			// more than 1.5 s in total.
			if(Input.acceleration.x < 0.2f)
			{
				if(Input.acceleration.x > -0.2f)
				{
					if(Input.acceleration.y < 0.2f)
					{
						if(Input.acceleration.y > -0.2f)
						{
							m_time += Time.deltaTime;
							if(m_time > 1.5f){
								m_time = 0;
								m_guideState = GuideState.GUIDE_1;
							}
						}
					}
				}
			}
		}
	}
	
	private void guide1(){
		if(Application.platform == RuntimePlatform.WindowsEditor){
			sprite_tip0.spriteName = "015";
			Arrow1.SetActive(true);
			// The order is up, down, left, right, each held for more than 1 s. Later arrows count
			// only while they are active, so the player cannot skip ahead before an arrow is
			// revealed.
			if(Input.GetAxis("Vertical") > 0.5f && _arrowIndex == 0){
				m_keepTime += Time.deltaTime;
				if(m_keepTime > 1){
					Arrow[0].SetActive(false);
					_arrowIndex++;
					m_keepTime = 0;
				}
			}
			if(Input.GetAxis("Vertical") < -0.5f && Arrow[1].activeSelf){
				m_keepTime += Time.deltaTime;
				if(m_keepTime > 1){
					Arrow[1].SetActive(false);
					_arrowIndex++;
					m_keepTime = 0;
				}
			}
			if(Input.GetAxis("Horizontal") < -0.5f && Arrow[2].activeSelf){
				m_keepTime += Time.deltaTime;
				if(m_keepTime > 1){
					Arrow[2].SetActive(false);
					_arrowIndex++;
					m_keepTime = 0;
				}
			}
			if(Input.GetAxis("Horizontal") > 0.5f && Arrow[3].activeSelf){
				m_keepTime += Time.deltaTime;
				if(m_keepTime > 1){
					Arrow[3].SetActive(false);
					_arrowIndex++;
					m_keepTime = 0;
					m_guideState = GuideState.GUIDE_2;
				}
			}
			// While the previous arrow is hidden, the arrow at _arrowIndex is reactivated every
			// 0.7 s.
			if(_arrowIndex!=0 && !Arrow[_arrowIndex-1].activeSelf){
				m_time += Time.deltaTime;
				if(m_time > 0.7f){
					Arrow[_arrowIndex].SetActive(true);
					m_time = 0;
				}
			}
		}
		else if(Application.platform == RuntimePlatform.Android){
			sprite_tip0.spriteName = "015";
			Arrow1.SetActive(true);
			// Android uses the same sequence, with acceleration past 0.2 in place of axis values
			// past 0.5.
			if(Input.acceleration.y > 0.2f && _arrowIndex == 0){
				m_keepTime += Time.deltaTime;
				if(m_keepTime > 1){
					Arrow[0].SetActive(false);
					_arrowIndex++;
					m_keepTime = 0;
				}
			}
			if(Input.acceleration.y < -0.2f && Arrow[1].activeSelf){
				m_keepTime += Time.deltaTime;
				if(m_keepTime > 1){
					Arrow[1].SetActive(false);
					_arrowIndex++;
					m_keepTime = 0;
				}
			}
			if(Input.acceleration.x < -0.2f && Arrow[2].activeSelf){
				m_keepTime += Time.deltaTime;
				if(m_keepTime > 1){
					Arrow[2].SetActive(false);
					_arrowIndex++;
					m_keepTime = 0;
				}
			}
			if(Input.acceleration.x > 0.2f && Arrow[3].activeSelf){
				m_keepTime += Time.deltaTime;
				if(m_keepTime > 1){
					Arrow[3].SetActive(false);
					_arrowIndex++;
					m_guideState = GuideState.GUIDE_2;
					m_keepTime = 0;
				}
			}
			if(_arrowIndex!=0 && !Arrow[_arrowIndex-1].activeSelf){
				m_time += Time.deltaTime;
				if(m_time > 0.7f){
					Arrow[_arrowIndex].SetActive(true);
					m_time = 0;
				}
			}
		}
	}
	
	private void guide2(){
		// While the joystick is off, sprite name "019" on tip0 marks that the joystick lesson is
		// done. Without that mark, the joystick button is highlighted; with it, the highlight
		// moves to the camera button, and turning the camera on moves to GUIDE_3.
		if(!GlobalValue.CHANGEM){
			if(sprite_tip0.spriteName == "019"){
				// Depth 2 draws the button being taught above the overlay, and depth 0 returns it
				// below.
				sprite_changeM.depth = 0;
				button_changeM.SetActive(false);
				button_changeC.SetActive(true);
				sprite_changeC.depth = 2;
				sprite_tip1.gameObject.SetActive(false);
				sprite_tip1_2.gameObject.SetActive(true);
				if(GlobalValue.CHANGEC){
					button_changeC.SetActive(false);
					guideTex.SetActive(false);
					sprite_tip1_2.gameObject.SetActive(false);
					m_time = 0;
					m_guideState = GuideState.GUIDE_3;
				}
			}
			else{
				sprite_tip0.enabled = false;
				guideTex.SetActive(true);
				sprite_tip1.gameObject.SetActive(true);
				button_changeM.SetActive(true);
				sprite_changeM.depth = 2;
			}
		}
		else{
			guideTex.SetActive(false);
			sprite_tip1.gameObject.SetActive(false);
			sprite_tip0.spriteName = "019";
			sprite_tip0.enabled = true;
			button_changeM.SetActive(false);
			// A stick deflection beyond 0.5 on either axis counts as using the joystick, and this
			// stays set once true.
			if(Joystick.m_joyAxisX > 0.5f || Joystick.m_joyAxisX < -0.5f || Joystick.m_joyAxisY > 0.5f || Joystick.m_joyAxisY < -0.5f){
				_useJoy = true;
			}
			if(_useJoy){
				m_time += Time.deltaTime;
				// m_time is not reset, so after 1 s this branch reapplies the "turn it off" tip
				// every frame until CHANGEM is switched off.
				if(m_time > 1){
					sprite_tip0.enabled = false;
					guideTex.SetActive(true);
					sprite_tip1.spriteName = "018";
					sprite_tip1.gameObject.SetActive(true);
					button_changeM.SetActive(true);
				}
			}
		}
	}
	
	private void guide3(){
		// One second after entering, the camera button reappears. Once the player turns the camera
		// back off, m_time2 counts a further 0.8 s before the fruits are released, tip "02" is
		// queued for 1 s later, and play resumes.
		m_time += Time.deltaTime;
		if(m_time > 1){
			button_changeC.SetActive(true);
			guideTex.SetActive(true);
			sprite_tip1_2.gameObject.SetActive(true);
			if(!GlobalValue.CHANGEC){
				sprite_changeC.depth = 0;
				guideTex.SetActive(false);
				sprite_tip1_2.gameObject.SetActive(false);
				sprite_tip0.spriteName = "021";
				sprite_tip0.enabled = true;
				m_time2 += Time.deltaTime;
				if(m_time2 > 0.8f){
					button_changeM.SetActive(true);
					fruists[0].SetActive(true);
					fruists[1].SetActive(true);
					fruists[2].SetActive(true);
					Arrow2.SetActive(true);
					ShowTip("02",1);
					m_time = 0;
					m_time2 = 0;
					GlobalValue.m_gameState = GlobalValue.GameState.GAME_START;
					m_guideState = GuideState.GUIDE_4;
				}
			}
		}
	}

	private void guide4(){
		// Destroyed fruits compare equal to null under Unity's overloaded ==. The arrow pointing
		// at each collected fruit is hidden again every frame.
		if(fruists[0] == null){
			HideArrow(0);
		}
		if(fruists[1] == null){
			HideArrow(1);
		}
		if(fruists[2] == null){
			HideArrow(2);
		}
		// After all three fruits are gone, disabling the first wall's collider opens the path, and
		// Arrow[7] and the effect show the way.
		if(fruists[0] == null && fruists[1] == null && fruists[2] == null){
			Arrow[7].SetActive(true);
			sprite_tip0.enabled = false;
			wall.collider.enabled = false;
			effect.SetActive(true);
			m_guideState = GuideState.GUIDE_5;
		}
	}
	
	private void guide5(){
		// Waits for HideTip, then shows tip "022" until Stage1 is destroyed. SetGameFirst(1)
		// records that first play is finished, and disabling the component stops Update, so
		// GUIDE_6 is never stepped.
		if(_hide){
			sprite_tip0.spriteName = "022";
			sprite_tip0.enabled = true;
			if (Stage1 == null)
			{
				Arrow2.SetActive(false);
				sprite_tip0.enabled = false;
				this.enabled = false;
				UIGlobalValue.SetGameFirst(1);
				m_guideState = GuideState.GUIDE_6;
			}
		}
	}
	
	private void guide6(){
		
	}
	
	private void HideArrow(int _num){
		// Maps the recorded x position to an arrow: below -1 gives Arrow[5], from -1 up to 0 gives
		// Arrow[6], and 0 or more gives Arrow[4]. For example, x = -0.5 hides Arrow[6].
		if(m_trX[_num] < -1){
			Arrow[5].SetActive(false);
		}
		else if(m_trX[_num] < 0){
			Arrow[6].SetActive(false);
		}
		else{
			Arrow[4].SetActive(false);
		}
	}
	
	public void HideTip(){
		GameAudioSourceManage.PlayAudio(this.gameObject, "ButtonEffect", false, false, false, 1, "Sounds/");
		_hide = true;
		panel_tip2.SetActive(false);
		// Resumes play only when the stage-select panel is not open.
		if(!panel_stageSelect.activeSelf)
		{
			GlobalValue.m_gameState = GlobalValue.GameState.GAME_START;
		}
	}
	
	public void ShowTip(string _number, float _time){
		StartCoroutine(WaitShow(_number,_time));
	}
	
	private IEnumerator WaitShow(string _number, float _time){
		// The delay comes from the caller: StageSelectButton passes 1 for first-play tips and 0
		// for the share tip.
		yield return new WaitForSeconds(_time);
		panel_tip2.SetActive(true);
		sprite_tip2.spriteName = _number;
		iTween.ScaleFrom(panel_tip2 , iTween.Hash("x", 0.1f, "y", 0.1f, "time", 0.2f, "easetype", iTween.EaseType.easeOutExpo));
		// The popup pauses the game until HideTip resumes it.
		GlobalValue.m_gameState = GlobalValue.GameState.GAME_PAUSE;
	}
}
