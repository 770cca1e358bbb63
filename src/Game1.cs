/*
 * Runs one board-balancing game scene: it builds a stage board from a prefab, fills it with balls,
 * fruit and bombs, and ticks a countdown while the game state is GAME_START. Events from
 * EventManage drive the flow. A removed ball can lead to NextLevel, while a fallen ball or a
 * timeout leads to OverCurrentStage; both end in Calculate, which shows the result panel and saves
 * fruit and high-score data. UI buttons call Again, Next or PauseToAgain to spend a heart and
 * rebuild the board. The static GlobalValue.m_gameState is shared with every other component and
 * gates Update and the timer coroutine. Pause and destroy hooks save a time stamp and send
 * analytics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game1 : IGame
{
	/// <summary>
	/// One-based stage index. It picks the prefab in m_boardObjectArray (index m_nStageNumber-1),
	/// so that array needs at least this many entries, and it raises each board by
	/// (m_nStageNumber-1) * TWO_STAGE_DISTANCE.
	/// </summary>
	public int m_nStageNumber = 1;
	// for Game1
	private BoardModel m_boardModel;
	public  BoardView m_boardView;
	private BoardControl m_boardControl;

	private Game1Model m_game1Model;

	public GameUI m_gameUI;
	public UI_System m_sysUI;
	public UI_Pay m_payUI;

	public UI_NewDieGuide m_guideUI;
	public UI_TypeText m_typeTextUI;
	
	public string channelId;

	public Transform[] m_boardObjectArray;
	public Transform[] m_ballObjectArray;
	public Transform[] m_fruitObjectArray;
	public Transform[] m_bombObjectArray;
	
	/// <summary>
	/// Filled by AddBoardStage from the board's "BallDropPosition1", "BallDropPosition2"… children;
	/// AddBalls then spawns one ball per entry.
	/// </summary>
	private List<Transform> m_ballDropPositions = new List<Transform>();

	/// <summary>
	/// Balls still in play. It is cleared by AddBalls, shrunk by REMOVE_BALL and TIME_UP, and every
	/// entry is updated each frame in Update.
	/// </summary>
	private List<BallView> m_ballList = new List<BallView>();
	/// <summary>
	/// Used as a queue: teardown code always destroys and removes element 0, so it must hold a
	/// board before any teardown runs.
	/// </summary>
	private List<BoardView> m_boardList = new List<BoardView>();
	
	private int m_nStageBallNumber = 0;
	
	/// <summary>
	/// One flag per fruit id 1..3, set to 1 on GET_FRUIT, so the sum is the number of distinct
	/// fruits collected (0–3). Each new attempt replaces it with a fresh array.
	/// </summary>
	public int[] getFruits = new int[3];
	
	public bool PC = false;

	public UI_Calculate OverStage;

	public GameObject BGmusic;

	public GetNowDateTime GetTime;

	private string timeURL = "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1";
	private string str;
	private System.DateTime dt;

	//防中途切换游戏
	public int PauseTime = 0;
	
	/// <summary>
	/// Loads the saved heart and death counts with int.Parse, which throws if the stored text is
	/// not a number. After a 0.5 s wait it sets GAME_READY, creates the models and subscribes the
	/// two event handlers. Platforms other than the Windows editor and Android leave GlobalValue.PC
	/// unchanged.
	/// </summary>
	IEnumerator Start()
	{
		TalkingDataPlugin.SessionStarted("YOUR_TALKINGDATA_APP_ID",channelId);
		UIGlobalValue.m_heartNum = int.Parse(UIGlobalValue.GetHeartNum());
		UIGlobalValue.m_dieTime = int.Parse(UIGlobalValue.GetDieTime());
		m_payUI.SetHeart();
		yield return new WaitForSeconds( 0.5f );

		GlobalValue.m_gameState = GlobalValue.GameState.GAME_READY;
		
		m_game1Model = new Game1Model();	
		m_game1Model.Reset();
		
		m_boardModel = new BoardModel();
		m_boardControl = new BoardControl(m_boardModel);
		
		EventManage.Instance().SendMessage2 += EventHandle;
		EventManage.Instance().SendMessage1 += Message1Handle;

		if(Application.platform == RuntimePlatform.WindowsEditor){
			GlobalValue.PC = true;
		}else if(Application.platform == RuntimePlatform.Android){
			GlobalValue.PC = false;
		}

		PC = GlobalValue.PC;
	}
	
	#region public function
	public void ResetLoadGame()
	{
		// Clears the static event-manager reference, then reloads the current level
		// asynchronously.
		EventManage.m_instance = null;
		Application.LoadLevelAsync(Application.loadedLevel);
	}
	#endregion

	#region private for GameStep1
	// if timeup,destroy object
	private IEnumerator OneSecondTimeRepeat()
	{
		// Loops until the state leaves START, PAUSE and GUIDE, then stops itself by name; this
		// works only because callers start it with the string overload.
		while (true)
		{
			if(GlobalValue.m_gameState == GlobalValue.GameState.GAME_START)
			{
				yield return new WaitForSeconds (1.0f);
				if(GlobalValue.m_gameState != GlobalValue.GameState.GAMW_GUIDE){
					m_game1Model.GameTime--;
					m_game1Model.m_nUseTimes++;
					m_gameUI.UpdateTime(-1);
				}
				// Plays the countdown sound when the UI shows 1 to 5 seconds left.
				if(m_gameUI.SecondNumber<6 && m_gameUI.SecondNumber != 0){
					GameAudioSourceManage.PlayAudio(this.gameObject, "daoshu", false, false, false, 1.0f, "Sounds/");
				}
			}
			else if(GlobalValue.m_gameState== GlobalValue.GameState.GAME_PAUSE ||GlobalValue.m_gameState== GlobalValue.GameState.GAMW_GUIDE){
				// While paused or in the guide, it moves AddTime into GameTime one unit every 0.1
				// s. For example, the 15 set by NextLevel adds 15 seconds over about 1.5 s.
				yield return new WaitForSeconds (0.1f);
				if(m_game1Model.AddTime > 0){
					m_game1Model.AddTime--;
					m_game1Model.GameTime ++;
				}
			}
			else{
				StopCoroutine("OneSecondTimeRepeat");
				yield return null;
			}
		}
	}
	
	// Add board with objects(like ball positions..etc)
	private IEnumerator AddBoardStage()
	{
		// StartCoroutine runs this body up to its final yield at once, so callers can rely on
		// m_boardZ, m_boardView and m_ballDropPositions being set as soon as StartCoroutine
		// returns.
		m_ballDropPositions.Clear();
		Vector3 _v3Position = new Vector3(m_boardObjectArray[(m_nStageNumber-1)].position.x,
		                                 m_boardObjectArray[(m_nStageNumber-1)].position.y + (m_nStageNumber-1) * GlobalValue.TWO_STAGE_DISTANCE,
		                                 m_boardObjectArray[(m_nStageNumber-1)].position.z);
		
		Transform m_stage = Instantiate (m_boardObjectArray[(m_nStageNumber-1)], _v3Position, m_boardObjectArray[(m_nStageNumber-1)].rotation) as Transform;
		
		GlobalValue.m_boardZ = _v3Position.z;

		if(GlobalValue.CHANGEC){
			Camera.main.transform.position = new Vector3 (0f,Camera.main.transform.position.y,GlobalValue.m_boardZ);
		}
		
		m_boardView = m_stage.GetComponent<BoardView>();


		m_boardModel.Reset(m_nStageNumber);
		m_boardView.Init(m_boardModel);
		
		m_boardList.Add(m_boardView);
		
		// Collects numbered children until the first missing number, so a gap in the numbering
		// hides every later position.
		int i=1;
		while(true)
		{
			Transform m_transform = m_stage.FindChild("BallDropPosition" + i);
			if(m_transform == null)
				break;
			
			m_ballDropPositions.Add(m_transform);
			
			++i;
		}
		
		// FruitPosition n gets the fruit prefab at index randList[n-1].
		List<int> randList = UIGlobalValue.RandByNumber (3,3);
		
		i=1;
		while(true)
		{
			
			Transform m_FruitPosition = m_stage.FindChild("FruitPosition" + i);
			if(m_FruitPosition == null)
				break;
			Transform m_fruit = Instantiate (m_fruitObjectArray[randList[i-1]],m_FruitPosition.position, Quaternion.identity) as Transform;
			
			m_fruit.parent = m_stage;
			i++;
		}

		i=1;
		while(true)
		{
			
			Transform m_BombPosition = m_stage.FindChild("Bomb" + i);
			if(m_BombPosition == null)
				break;
			Transform m_bomb = Instantiate (m_bombObjectArray[0],m_BombPosition.position, Quaternion.identity) as Transform;
			
			m_bomb.parent = m_stage;
			i++;
		}

		// Drops the board in from one unit higher over 2 s with an elastic ease.
		iTween.MoveFrom(m_stage.gameObject, iTween.Hash("y",m_stage.position.y+1,"time",2f,"easetype",iTween.EaseType.easeOutElastic));
		
		yield return null;
	}
	
	// Add balls to board
	private IEnumerator AddBalls()
	{
		m_ballList.Clear();
		
		int i = 0;
		m_nStageBallNumber=0;
		// Drop position i gets ball prefab i-1, turned 180° about Y, so m_ballObjectArray needs at
		// least as many entries as there are positions.
		foreach(Transform _ballPosition in m_ballDropPositions)
		{
			i++;
			Quaternion ro = Quaternion.identity;
			ro.eulerAngles = new Vector3(0 , 180 , 0);
            Transform m_ball = Instantiate (m_ballObjectArray[i-1],
			                                _ballPosition.position,
			                                ro) as Transform;
			BallView m_ballView = m_ball.GetComponent<BallView>();
			BallModel m_ballModel = new BallModel();
			m_ballView.Init(m_boardControl,m_ballModel,m_nStageNumber,_ballPosition);
			m_ballView.SetBallType(1);
			m_nStageBallNumber++;
			m_ballList.Add(m_ballView);
		}
		
		yield return null;
	}
	
	// get Event message then do some change
	private void EventHandle(object _messageType, object _obj)
	{
		switch((EventManage.MessageType)_messageType)
		{
		case EventManage.MessageType.REMOVE_BALL:
			m_ballList.Remove	((BallView)_obj);
			CheckBallList();
			break;
		case EventManage.MessageType.SELECT_STAGE:
			// -1 is the "back to stage select" broadcast that this class sends itself, so here it
			// is ignored.
			if((int)_obj != -1)
				SelectStage((int)_obj);
			break;
		case EventManage.MessageType.GET_FRUIT:
			// The payload is the 1-based fruit id. Getting the same fruit twice leaves its flag at
			// 1.
			getFruits[((int)_obj)-1] =1;
			GameAudioSourceManage.PlayAudio(this.gameObject, "EatEF", false, false, true, 1.0f, "Sounds/");
			break;
		case EventManage.MessageType.TIME_UP:
			// Timeout counts as a death: it saves the count, removes the first ball and then ends
			// the stage as a failure.
			UIGlobalValue.m_dieTime ++;
			UIGlobalValue.SetDieTime();
			m_ballList[0].DestroyThis();
			m_ballList.RemoveAt(0);
			StartCoroutine(OverCurrentStage());
			break;
		}
	}
	
	// Get message for some event
	private void Message1Handle(object _messageType)
	{
		switch((EventManage.MessageType)_messageType)
		{
		case EventManage.MessageType.FALL_BALL:
			m_game1Model.m_nFallBalls ++;
			StartCoroutine(OverCurrentStage());
			break;
		}
	}
	
	// Check ball number and do next stage
	private void CheckBallList()
	{
		// After AddBalls, m_nStageBallNumber equals the drop-position count, so this fires once
		// the ball list is empty. For example, with 2 positions and 2 balls it fires after both
		// REMOVE_BALL events. States other than READY are required.
		if(m_ballList.Count == (m_ballDropPositions.Count - m_nStageBallNumber) &&
			   GlobalValue.m_gameState != GlobalValue.GameState.GAME_READY)
		{
			
			if(m_nStageBallNumber != m_ballDropPositions.Count)
			{
				m_ballList[0].DestroyThis ();
				m_ballList.RemoveAt (0);
			}
			Debug.Log("next");
				m_gameUI.HideButtonPause();
			StartCoroutine ("NextLevel");
		}
	}

	/// <summary>
	/// Returns at once if already paused, so a second FALL_BALL or TIME_UP for the same stage does
	/// not tear down twice or call Calculate again.
	/// </summary>
	private IEnumerator OverCurrentStage(){
		if(GlobalValue.m_gameState == GlobalValue.GameState.GAME_PAUSE){
			yield return null;
		}
		else{
			GlobalValue.m_gameState = GlobalValue.GameState.GAME_PAUSE;
			m_boardList[0].DestroyThis();
			m_boardList.RemoveAt(0);
			foreach(BallView ball in m_ballList)
			{
				ball.DestroyThis();
			}
			yield return new WaitForSeconds(1f);
			Calculate(false);
		}
	}

	private IEnumerator NextLevel(){

		// On the last stage it saves the fruit total and returns to the menu with story text
		// instead of showing the result panel.
		if(m_game1Model.StageNumber == m_game1Model.TOTAL_STAGES)
		{
			yield return new WaitForSeconds(2f);

			int fruitNumber = 0;
			for (int i = 0;  i < getFruits.Length;i++)
			{
				fruitNumber+=getFruits[i];
			}

			UIGlobalValue.SetStageFruit(UIGlobalValue.m_currentStage+(UIGlobalValue.m_currentLevel-1)*10,fruitNumber);
			OverStage.SetFruits(getFruits);
			ShowMenu();

			m_typeTextUI.TypeStory(2);
		}else
		{
			// Grants bonus time and pauses, so OneSecondTimeRepeat moves AddTime into GameTime
			// during the 2 s wait. Calculate then stops that coroutine.
			m_game1Model.AddTime = Game1Model.ADD_TIME;
			m_game1Model.SendAddTime();
			GlobalValue.m_gameState = GlobalValue.GameState.GAME_PAUSE;
			yield return new WaitForSeconds(2f);
			m_boardList[0].DestroyThis ();
			m_boardList.RemoveAt (0);
			Calculate(true);
		}
	}

	/// <summary>
	/// Stops the timer and shows the result panel. On success it saves fruit count and high score
	/// under the global stage id stage + (level-1)*10, so level 2 stage 3 becomes 13. The fruit
	/// flags are always passed to the panel.
	/// </summary>
	private void Calculate(bool isSuccess){
		StopCoroutine("OneSecondTimeRepeat");

		OverStage.ShowCalculate(isSuccess);
		if(isSuccess)
		{
			int fruitNumber = 0;
			for (int i = 0;  i < getFruits.Length;i++)
			{
				fruitNumber+=getFruits[i];
			}
			Debug.Log(UIGlobalValue.m_currentStage);
			UIGlobalValue.SetStageFruit(UIGlobalValue.m_currentStage+(UIGlobalValue.m_currentLevel-1)*10,fruitNumber);
			print(fruitNumber);
			UIGlobalValue.SetStageHighScore(UIGlobalValue.m_currentStage+(UIGlobalValue.m_currentLevel-1)*10,60-m_gameUI.SecondNumber,fruitNumber);
			// At stage 10, a full 30 fruits for the level earns 20 hearts once, guarded by the
			// "level<n>" one-time flag. A level that is not unlocked blocks Next, with a one-time
			// tip.
			if(UIGlobalValue.m_currentStage == 10)
			{
				if(UIGlobalValue.GetLevelFruitsNumber(UIGlobalValue.m_currentLevel) == 30 && UIGlobalValue.GetOnlyone("level"+UIGlobalValue.m_currentLevel.ToString()).Equals("true") )
				{
					m_guideUI.ShowTip("30",0.5f);
					UIGlobalValue.SetOnlyone("level"+UIGlobalValue.m_currentLevel.ToString(),"false");
					m_payUI.AddHeartNum(20);
				}
				if(!UIGlobalValue.IsUnlockNextLevel(UIGlobalValue.m_currentLevel)){

					if(UIGlobalValue.GetGameFirst(6).Equals("true")){
						m_guideUI.ShowTip("03",1f);
						UIGlobalValue.SetGameFirst(6);
					}
					OverStage.NotAllowNext(false);
				}else{
					OverStage.NotAllowNext(true);
				}
			}else{
				OverStage.NotAllowNext(true);
			}

			m_gameUI.HideButtonPause();
		}
		OverStage.SetFruits(getFruits);
	}
	
	
	#endregion
	
	#region gameUI function
	public void SelectStage(int stageNumber)
	{
		// Reached from a SELECT_STAGE event carrying a stage number. It starts the level's music,
		// shows the game UI and begins an attempt through Again.
		GameAudioSourceManage.PlayAudio(BGmusic, "StageBG"+UIGlobalValue.m_currentLevel.ToString(), true, false, false, 1.0f, "Sounds/");
		m_nStageNumber = stageNumber;
		Debug.Log(UIGlobalValue.m_currentLevel+","+UIGlobalValue.m_currentStage);
		m_gameUI.gameObject.SetActive(true);
		m_gameUI.ShowButtonPause();
		Again();
	}
	
	public void ShowSelectMenu()
	{
		OverStage.HideCalculate ();
		m_gameUI.Joystick.SetActive(false);
		m_gameUI.gameObject.SetActive(false);
		// Broadcasts -1 so other listeners return to stage select; EventHandle here ignores -1.
		EventManage.Instance().OnSendMessage2<EventManage.MessageType,int>(EventManage.MessageType.SELECT_STAGE,-1);
		m_gameUI.HidePause();

		// With no hearts left it shows the share tip once, guarded by the "tip" flag.
		if(UIGlobalValue.m_heartNum == 0 && UIGlobalValue.GetOnlyone("tip").Equals("true")){
			m_guideUI.ShowTip("share",0f);
			UIGlobalValue.SetOnlyone("tip","false");
		}
	}
	
	public void Continue()
	{
		GameAudioSourceManage.PlayAudio(this.gameObject, "ButtonEffect", false, false, false, 1.0f, "Sounds/");
		m_gameUI.HidePause();
		if(GlobalValue.CHANGEM){
			m_gameUI.Joystick.SetActive(true);
		}
	}
	
	public void Pause()
	{
		GameAudioSourceManage.PlayAudio(this.gameObject, "ButtonEffect", false, false, false, 1.0f, "Sounds/");
		m_gameUI.ShowPause();
		m_gameUI.Joystick.SetActive(false);
	}
	
	/// <summary>
	/// Tears down the board and balls and stops the timer without spending a heart; it is used
	/// after the final stage.
	/// </summary>
	public void ShowMenu()
	{
		DestroyThisList ();
		StopCoroutine("OneSecondTimeRepeat");
		m_gameUI.HidePause();
		m_gameUI.Joystick.SetActive(false);
		m_gameUI.gameObject.SetActive(false);
		m_sysUI.UpdateFielPanel();
		EventManage.Instance().OnSendMessage2<EventManage.MessageType,int>(EventManage.MessageType.SELECT_STAGE,-1);
	}
	
	
	/// <summary>
	/// Restart from the pause menu. It counts as a death, spends a heart and rebuilds the same
	/// stage; with no hearts it tears down and returns to stage select.
	/// </summary>
	public void PauseToAgain()
	{
		GameAudioSourceManage.PlayAudio(this.gameObject, "ButtonEffect", false, false, false, 1.0f, "Sounds/");
		if(UIGlobalValue.m_heartNum > 0)
		{
			DestroyThisList ();
			StopCoroutine("OneSecondTimeRepeat");
			m_gameUI.HidePause();

			if(GlobalValue.CHANGEM){
				m_gameUI.Joystick.SetActive(true);
			}
			UIGlobalValue.m_dieTime++ ;
			UIGlobalValue.SetDieTime();
			
			m_sysUI.UpdateFielPanel();
			
			m_payUI.SubHeartNum();
			
			getFruits = new int[3];
			//获得数量清零
			m_gameUI.SetStageNumber();
			m_gameUI.ResetTime();
			m_gameUI.ShowButtonPause();
			OverStage.HideCalculate();

			// AddBoardStage must start before ReSetBoard, because ReSetBoard reads the m_boardZ
			// that the coroutine's synchronous part sets.
			StartCoroutine("AddBoardStage");
			ReSetBoard();
			
			m_game1Model.StageNumber = m_nStageNumber;
			StartCoroutine("AddBalls");
			
			GlobalValue.m_gameState = GlobalValue.GameState.GAME_START;
			GameAudioSourceManage.PlayAudio(BGmusic, "StageBG"+UIGlobalValue.m_currentLevel.ToString(), true, false, false, 1.0f, "Sounds/");
			StartCoroutine("OneSecondTimeRepeat");
			ReSetBoard();
		}else{
			DestroyThisList();
			ShowSelectMenu();
		}
	}
	
	public void Next()
	{
		// Advances the stage, wrapping stage 10 to stage 1 of the next level (level 1 stage 10 →
		// level 2 stage 1), spends a heart and builds the next board. Without hearts it returns to
		// stage select.
		if(UIGlobalValue.m_heartNum > 0)
		{
			UIGlobalValue.m_currentStage ++;
			if(UIGlobalValue.m_currentStage >10){
				UIGlobalValue.m_currentStage = 1;
				UIGlobalValue.m_currentLevel ++;
			}
			Debug.Log(UIGlobalValue.m_currentLevel+","+UIGlobalValue.m_currentStage);
			
			
			getFruits = new int[3];
			//获得数量清零
			
			m_gameUI.SetStageNumber();
			m_gameUI.ResetTime();
			m_gameUI.ShowButtonPause();
			
			m_payUI.SubHeartNum();
			OverStage.HideCalculate();
			
			// The local board index grows with each Next, independent of the level/stage wrap
			// above.
			m_nStageNumber ++;

			FirstGameTip();

			StartCoroutine("AddBoardStage");
			ReSetBoard();
			EventManage.Instance().OnSendMessage1<EventManage.MessageType>(EventManage.MessageType.NEXT_STAGE);
			
			m_game1Model.StageNumber = m_nStageNumber;
			StartCoroutine("AddBalls");
			
			GlobalValue.m_gameState = GlobalValue.GameState.GAME_START;
			
			StartCoroutine("OneSecondTimeRepeat");

			GameAudioSourceManage.PlayAudio(BGmusic, "StageBG"+UIGlobalValue.m_currentLevel.ToString(), true, false, false, 1.0f, "Sounds/");

		}else{
			ShowSelectMenu();
		}
	}

	/// <summary>
	/// Each tip is keyed by the global stage id stage + (level-1)*10. For example, level 2 stage 1
	/// is key 11 and level 5 stage 10 is key 50. SetGameFirst marks the key so each tip shows only
	/// once.
	/// </summary>
	private void FirstGameTip(){
		if(UIGlobalValue.m_currentStage == 2 && UIGlobalValue.m_currentLevel == 1 && UIGlobalValue.GetGameFirst(2).Equals("true")){
			m_guideUI.ShowTip("05",1f);
			UIGlobalValue.SetGameFirst(2);
		}
		if(UIGlobalValue.m_currentStage == 5 && UIGlobalValue.m_currentLevel == 1 && UIGlobalValue.GetGameFirst(5).Equals("true")){
			m_guideUI.ShowTip("06",1f);
			UIGlobalValue.SetGameFirst(5);
		}
		if(UIGlobalValue.m_currentStage == 1 && UIGlobalValue.m_currentLevel == 2  && UIGlobalValue.GetGameFirst(11).Equals("true")){
			m_guideUI.ShowTip("07",1f);
			UIGlobalValue.SetGameFirst(11);
		}
		if(UIGlobalValue.m_currentStage == 1 && UIGlobalValue.m_currentLevel == 3 && UIGlobalValue.GetGameFirst(21).Equals("true")){
			m_guideUI.ShowTip("08",1f);
			UIGlobalValue.SetGameFirst(21);
		}
		if(UIGlobalValue.m_currentStage == 1 && UIGlobalValue.m_currentLevel == 4 && UIGlobalValue.GetGameFirst(31).Equals("true")){
			m_guideUI.ShowTip("09",1f);
			UIGlobalValue.SetGameFirst(31);
		}
		if(UIGlobalValue.m_currentStage == 10 && UIGlobalValue.m_currentLevel == 5 && UIGlobalValue.GetGameFirst(50).Equals("true")){
			m_guideUI.ShowTip("010",1f);
			UIGlobalValue.SetGameFirst(50);
		}
	}
	
	/// <summary>
	/// Starts an attempt at m_nStageNumber: it spends a heart, clears fruit flags and resets the UI
	/// time, then builds the board and balls and restarts the timer. With no hearts it shows stage
	/// select instead.
	/// </summary>
	public void Again()
	{
		if(UIGlobalValue.m_heartNum > 0)
		{
			if(GlobalValue.CHANGEM){
				m_gameUI.Joystick.SetActive(true);
			}
			getFruits = new int[3];
			//获得数量清零
			
			m_gameUI.SetStageNumber();
			m_gameUI.ResetTime();
			m_gameUI.ShowButtonPause();
			
			m_payUI.SubHeartNum();
			OverStage.HideCalculate();
			
			StartCoroutine("AddBoardStage");
			ReSetBoard();


			
			m_game1Model.StageNumber = m_nStageNumber;
			StartCoroutine("AddBalls");
			
			GlobalValue.m_gameState = GlobalValue.GameState.GAME_START;

			GameAudioSourceManage.PlayAudio(BGmusic, "StageBG"+UIGlobalValue.m_currentLevel.ToString(), true, false, false, 1.0f, "Sounds/");

			StartCoroutine("OneSecondTimeRepeat");
		}else{
			ShowSelectMenu();
		}
	}
	/// <summary>
	/// Clears the ground flag. When CHANGEC is set it moves the camera to height 15 over the board,
	/// or to fixed spots for level 1 stages 8 and 10. At stages 8 and 10 of other levels the camera
	/// is left where it is.
	/// </summary>
	void ReSetBoard(){
		GlobalValue.ONGROUND = false;

		if(GlobalValue.CHANGEC && UIGlobalValue.m_currentStage != 10 && UIGlobalValue.m_currentStage != 8){
			Camera.main.transform.position = new Vector3 (0f,15f,GlobalValue.m_boardZ);
		}else if(GlobalValue.CHANGEC && UIGlobalValue.m_currentStage == 10 && UIGlobalValue.m_currentLevel == 1){
			Camera.main.transform.position = new Vector3 (0f,20f,-0.35f);
		}else if(GlobalValue.CHANGEC && UIGlobalValue.m_currentStage == 8 && UIGlobalValue.m_currentLevel == 1){
			Camera.main.transform.position = new Vector3 (0f,18f,GlobalValue.m_boardZ);
		}
	}

	void TimeOut()
	{
		if(m_game1Model.GameTime <= 0 && GlobalValue.m_gameState == GlobalValue.GameState.GAME_START)
		{
			EventManage.Instance().OnSendMessage2<EventManage.MessageType,bool>
				(EventManage.MessageType.CALCULATE,m_game1Model.ifSuccess());
			GlobalValue.m_gameState = GlobalValue.GameState.GAME_OVER;
		}
	}
	
	#endregion

	/// <summary>
	/// Needs at least one board in m_boardList. It destroys every ball but leaves m_ballList filled
	/// until the next AddBalls clears it.
	/// </summary>
	public void DestroyThisList(){
		m_boardList[0].DestroyThis ();
		m_boardList.RemoveAt (0);
		foreach(BallView ball in m_ballList)
		{
			ball.DestroyThis();
		}
	}

	//get date time from internet
	private void SetCurrentDateTime(){

		// Offline Android and the Windows editor store the local clock at once. Online Android
		// stores it later, when GetTime's request finishes. Other platforms store nothing.
		if(Application.platform == RuntimePlatform.Android){
			if(Application.internetReachability == NetworkReachability.NotReachable){

				UIGlobalValue.m_dateTime = GetTime.GetSystemDateTime();
				UIGlobalValue.SetDateTime();
			}else if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				GetTime.GetCurrentTime();
			}
		}else if(Application.platform == RuntimePlatform.WindowsEditor){
			UIGlobalValue.m_dateTime = GetTime.GetSystemDateTime();
			UIGlobalValue.SetDateTime();
		}

	}

	//share
	private void Share(){

		// Grants 20 hearts at most once per short-date string stored under "today", then clears
		// the "share" flag. Online Android checks the date against the network time in DiffDate
		// instead.
		if(Application.platform == RuntimePlatform.Android){
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				string nowDate = System.DateTime.Now.ToString("d");
				if(!UIGlobalValue.GetOnlyone("today").Equals(nowDate)){
					m_payUI.AddHeartNum(20);
					UIGlobalValue.SetOnlyone("today",nowDate);
				}
				UIGlobalValue.SetOnlyone("share","false");
			}else if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				StartCoroutine("DiffDate");
			}
		}else if(Application.platform == RuntimePlatform.WindowsEditor){
			string nowDate = System.DateTime.Now.ToString("d");
			if(!UIGlobalValue.GetOnlyone("today").Equals(nowDate)){
				m_payUI.AddHeartNum(20);
				UIGlobalValue.SetOnlyone("today",nowDate);
			}
			UIGlobalValue.SetOnlyone("share","false");
		}



	}
	
	//Get Internet Date Time
	private IEnumerator DiffDate()
	{
		WWW www = new WWW(timeURL);
		while (!www.isDone)
		{
			yield return www;
		}
		// An empty response falls back to the local date.
		if (www.text == string.Empty)
		{
			string nowDate = System.DateTime.Now.ToString("d");
			if(!UIGlobalValue.GetOnlyone("today").Equals(nowDate)){
				m_payUI.AddHeartNum(20);
				UIGlobalValue.SetOnlyone("today",nowDate);
			}
			UIGlobalValue.SetOnlyone("share","false");
		}else{
			// Drops the first two characters of the response and turns the rest into a date with
			// GetNowDateTime.GetDateTime.
			str = www.text.Substring(2);
			
			dt = GetTime.GetDateTime(str);
			
			string nowDate = dt.ToString("d");
			
			if(!UIGlobalValue.GetOnlyone("today").Equals(nowDate)){
				m_payUI.AddHeartNum(20);
				UIGlobalValue.SetOnlyone("today",nowDate);
			}
			UIGlobalValue.SetOnlyone("share","false");
		}
	}

	#region MonoBehavior

	void Update()
	{
		// Nothing moves unless the state is GAME_START or GAMW_GUIDE. The board control is updated
		// before the view and the balls.
		if(GlobalValue.m_gameState != GlobalValue.GameState.GAME_START && GlobalValue.m_gameState != GlobalValue.GameState.GAMW_GUIDE)
			return;
		
		m_boardControl.BalanceBoardUpdate();
		
		m_boardControl.OnUpdate();
		
		m_boardView.OnUpdate();
		
		foreach(BallView ball in m_ballList)
		{
			ball.OnUpdate();
		}
	}
	//手机中途切换游戏
	void OnApplicationPause()
	{		
		// Android only. This assumes calls alternate: odd calls send game stats, end the analytics
		// session and store a time stamp; even calls restart the session, refresh hearts and run
		// Share if the "share" flag is "true".
		if(Application.platform == RuntimePlatform.Android){
			PauseTime++;
			if(PauseTime %2 == 1){
				
				Debug.Log("111");
				Dictionary<string, object> parameters = new Dictionary<string, object>();
				parameters.Add("dead", UIGlobalValue.GetDieTime());
				parameters.Add("heart", UIGlobalValue.GetHeartNum());
				parameters.Add("stage",UIGlobalValue.m_currentLevel.ToString()+","+UIGlobalValue.m_currentStage.ToString());
				parameters.Add("stageNumber",UIGlobalValue.ClearNumber.ToString());
				TalkingDataPlugin.TrackEventWithParameters("gamedata", string.Empty, parameters);
				TalkingDataPlugin.SessionStoped();
				
				
				
				SetCurrentDateTime();
			}else if(PauseTime %2 == 0)
			{
				Debug.Log("222");
				TalkingDataPlugin.SessionStarted("YOUR_TALKINGDATA_APP_ID",channelId);
				
				m_payUI.SetHeart();
				
				if(UIGlobalValue.GetOnlyone("share").Equals("true")){
					Share();
				}
				
			}
		}
	}	
	//游戏退出
	void OnDestroy()
	{
		//system time
		SetCurrentDateTime();
		
		// Sends the same stats as going to the background, after storing the time stamp.
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("dead", UIGlobalValue.GetDieTime());
		parameters.Add("heart", UIGlobalValue.GetHeartNum());
		parameters.Add("stage",UIGlobalValue.m_currentLevel.ToString()+","+UIGlobalValue.m_currentStage.ToString());
		parameters.Add("stageNumber",UIGlobalValue.ClearNumber.ToString());
		TalkingDataPlugin.TrackEventWithParameters("gamedata", string.Empty, parameters);
		TalkingDataPlugin.SessionStoped();
	}
	#endregion
	
}
