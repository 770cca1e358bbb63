/*
 * Tracks one ball in play: Init supplies the board controller, ball model, stage number and
 * respawn point, and Start looks up the UI objects, the motor and the background music object. An
 * outside caller drives OnUpdate, which on every fourth call copies the position into the model,
 * checks the fall thresholds and wakes the rigidbody. Unity collision and trigger callbacks react
 * to tagged or named objects (holes, lock zones, bouncers, force pads, push zones) by setting
 * rigidbody velocity directly. DestroyThis sets isDestroy and nulls the model, which stops later
 * updates.
 */
using UnityEngine;
using System.Collections;

public class BallView : IBall {

	private BallModel m_ballModel;
	private GameUI m_gameUI;
    private UI_NewDieGuide m_guideUI;
	private UI_System m_sysUI;
	private BoardControl m_boardControl;

    private int m_nStageNumber = 1;
	private int m_ballType =1;
	private int m_nFramesCount;
    private Vector3 m_v3DropPosition;
	private Transform m_DropOnTransform;
	public GameObject[] m_EffectObjects;

	public Texture2D m_textureBad;

	/// <summary>
	/// Starts at 2 and grows through ChangeScale; the lock-zone checks only fire when this equals
	/// exactly 4.
	/// </summary>
	private int ball_scale = 2;


	private BallMotorC motor;

	public GameObject go_Effect;

    public GameObject pow_Effect;

	GameObject bg;

	/// <summary>
	/// Set on entering a lock zone, and only while the first-time flag for index 3 still reads
	/// "true"; OnTriggerStay clears it after showing the tip, so the tip appears once.
	/// </summary>
	private bool _lock;

	private bool isGround;

	/// <summary>
	/// Seconds spent inside the "addFroce" zone; reset to zero only on leaving it.
	/// </summary>
	private float m_stayTime=0;

	/// <summary>
	/// Seconds accumulated inside a lock zone; it is cleared after a shot or by Reset, not on exit,
	/// so separate visits add up.
	/// </summary>
	private float mLockTime;

	public void Init(BoardControl _boardControl,BallModel _ballModel,int _stageNumber,Transform _DropOnTransform){
		m_boardControl = _boardControl;
		m_ballModel = _ballModel;
		m_nStageNumber= _stageNumber;
		m_DropOnTransform = _DropOnTransform;
	}

	public void SetBallType(int _ballType){
		m_ballType = _ballType;
	}

	void Start () {
		m_gameUI = FindObjectOfType(typeof(GameUI)) as GameUI;
        m_guideUI = FindObjectOfType(typeof(UI_NewDieGuide)) as UI_NewDieGuide;
		m_sysUI = FindObjectOfType(typeof(UI_System)) as UI_System;

		motor = GetComponent<BallMotorC>();

		bg = GameObject.Find("BGMusic");
	}

	public void OnUpdate () {		
        if (!isDestroy)
		OnFourFramesUpdate();
	}
	
	/// <summary>
	/// The counter goes 1, 2, 3, then 4 triggers the checks and resets to 0, so the checks run on
	/// calls 4, 8, 12 and so on.
	/// </summary>
	void OnFourFramesUpdate(){		
		m_nFramesCount++;
		if(m_nFramesCount>3){
			m_nFramesCount = 0;			
			CheckPosition();
			CheckSleepByVelocity();
		}
	}

	private void CheckPosition(){
		// 检查是否存在小球
		if(m_ballModel==null){
			return;
		}
		m_ballModel.m_v3Position = transform.localPosition;	
		// Thresholds shift down per stage by TWO_STAGE_DISTANCE; on stage 1 the ball is destroyed
		// below y = -5 and counts as dropping below y = -1.
		if(m_ballModel.m_v3Position.y<(-5.0f+GlobalValue.TWO_STAGE_DISTANCE*(m_nStageNumber-1))){			
			
			// 让小球消失
            if (!isDestroy)
            {
			m_gameUI.HideButtonPause();
			EventManage.Instance().OnSendMessage1<EventManage.MessageType>(EventManage.MessageType.FALL_BALL);
			DestroyThis();
            }

		}else if(m_ballModel.m_v3Position.y<(-1.0f+GlobalValue.TWO_STAGE_DISTANCE*(m_nStageNumber-1))){
			// Between the two thresholds the drop sound plays on every check, not just once.
			GameAudioSourceManage.PlayAudio(bg, "Drop", false,false,false,1.0f,"Sounds/");
			// IsDrop makes the death counter and the panel update happen once per fall.
			if(m_ballModel.IsDrop==false){
				UIGlobalValue.m_dieTime++;
				UIGlobalValue.SetDieTime();
				m_sysUI.UpdateFielPanel();
				m_ballModel.IsDrop = true;
			}			
		}
	}

	private void CheckSleepByVelocity(){
		if(m_rigidbody==null){
			return;
		}
		// A resting rigidbody can go to sleep and stop reacting to the tilting board; waking it at
		// exactly zero speed keeps it simulated.
		if(m_rigidbody.velocity.magnitude == 0){
			m_rigidbody.WakeUp();
		}
	}
	
    // 进入检测
	void OnTriggerEnter(Collider other) {
		// Type 0 balls ignore every trigger: holes, lock zones and "hit" objects.
		if(m_ballType==0){
			return;
		}
		// 检测小球掉下去
		if(other.gameObject.tag=="Pass"){
			GameAudioSourceManage.PlayAudio(gameObject, "FallHole", false,false,false,1.0f,"Sounds/");
			EventManage.Instance().OnSendMessage2<EventManage.MessageType,BallView>(EventManage.MessageType.REMOVE_BALL,this);

			// Physics is turned off so the tweens below can move the ball without gravity or
			// collisions pulling against them.
			m_rigidbody.useGravity = false;
			m_rigidbody.isKinematic = true;

			// Both effects are parented to the hole's parent so they follow the board, and each is
			// removed after 2 seconds.
			GameObject holeEffect = Instantiate(m_EffectObjects[0], m_transform.position+new Vector3(0,0.25f,0), m_EffectObjects[0].transform.rotation) as GameObject;
			holeEffect.transform.parent = other.gameObject.transform.parent;
			Destroy(holeEffect,2.0f);

			GameObject splashEffect = Instantiate(m_EffectObjects[1], m_transform.position, m_EffectObjects[1].transform.rotation) as GameObject;
			splashEffect.transform.parent = other.gameObject.transform.parent;
			Destroy(splashEffect,2.0f);

			TrailRenderer trail = m_gameObject.GetComponent<TrailRenderer>();
			trail.enabled = true;
			
			// Both targets use the y at entry: the first tween bounces up 1 unit over 1 second,
			// the second starts after a 1 second delay, rises to 5 units above, then calls
			// DestroyThis.
			iTween.MoveTo(m_gameObject, iTween.Hash("y", m_transform.position.y+1, "time", 1, "easetype", iTween.EaseType.easeOutElastic));
			iTween.MoveTo(m_gameObject, iTween.Hash("y", m_transform.position.y+5, "time", 1, "easetype", iTween.EaseType.easeInBack, "delay", 1, "onComplete", "DestroyThis"));

		}

		if (other.gameObject.tag == "Lock"&& GetScale()==4 && UIGlobalValue.GetGameFirst(3) .Equals("true")) {
            _lock = true;
		}

        if (other.transform.CompareTag("hit"))
        {
            GameAudioSourceManage.PlayAudio(gameObject, "zhuangji2", false, false, true, 1.0f, "Sounds/");
            // Reverses the horizontal direction at a fixed speed of 4 and keeps vertical speed;
            // velocity (3, 0, 4) normalizes to (0.6, 0, 0.8) and becomes (-2.4, 0, -3.2).
            m_rigidbody.velocity = new Vector3(-m_rigidbody.velocity.normalized.x * 4, m_rigidbody.velocity.y, -m_rigidbody.velocity.normalized.z * 4);
        }
	}

    /// <summary>
    /// BoardControl zeroes the tilt until this global is set, so the board only responds half a
    /// second after the ball first lands.
    /// </summary>
    IEnumerator waitOneOnground()
    {
        yield return new WaitForSeconds(0.5f);
        GlobalValue.ONGROUND = true;
    }
	void OnCollisionEnter(Collision collision){
        // isGround is never cleared, so the landing sound and the coroutine run only on the first
        // collision.
        if (!isGround)
        {
            isGround = true;
            StartCoroutine("waitOneOnground");
            GameAudioSourceManage.PlayAudio(gameObject, "OnGround", false, false, false, 1.0f, "Sounds/");
        }
        if (collision.gameObject.tag == "Force")
        {
            GameAudioSourceManage.PlayAudio(gameObject, "JumpEF", false,false,true,1.0f,"Sounds/");
                 // Launch is 4.5 upward, horizontal from board tilt: speed = 4 × angle × sign /
                 // 30, so a Y angle of 10 with m_direction 1 gives x ≈ -1.33; orientations 1 and 3
                 // swap which angle feeds each axis.
                 if (m_boardControl.m_boardModel.angleDirection== 0 || m_boardControl.m_boardModel.angleDirection == 2 || GlobalValue.CHANGEM)
             {
             m_rigidbody.velocity = new Vector3(-4 * m_boardControl._eulerAngle_Y * (m_boardControl.m_direction) / 30, 4.5f, 4 * m_boardControl._eulerAngle_X * (m_boardControl.m_directionY) / 30) * 1;
            }
            else
            {
                m_rigidbody.velocity = new Vector3(-4 * m_boardControl._eulerAngle_X * (m_boardControl.m_direction) / 30, 4.5f, 4 * m_boardControl._eulerAngle_Y * (m_boardControl.m_directionY) / 30) * 1;
            }
        }
        else if (collision.gameObject.name == "banQiu")
        {
            // Reverses and quintuples horizontal speed, keeping vertical; (1, 0, -2) becomes (-5,
            // 0, 10).
            m_rigidbody.velocity = new Vector3(- m_rigidbody.velocity.x * 5, m_rigidbody.velocity.y, - m_rigidbody.velocity.z * 5);
            iTween.ShakePosition (collision.gameObject,iTween.Hash ("x",0.05f,"z",0.05f,"time", 0.5f));
        }
        else if (collision.gameObject.name == "BadBall")
        {
            m_rigidbody.velocity = new Vector3(-m_rigidbody.velocity.x * 5, m_rigidbody.velocity.y, -m_rigidbody.velocity.z * 5);
        }
	}

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Lock"&&GetScale()==4)
        {
            // In a lock zone at scale 4: after more than 1 second an armed lock shows the tip and
            // records the first-time flag, and after more than 3 seconds the ball is launched and
            // the timer restarts.
            mLockTime += Time.deltaTime;

            if (_lock && mLockTime > 1)
            {
                _lock = false;
                m_guideUI.ShowTip("04", 0);
                UIGlobalValue.SetGameFirst(3);
            }
             if (mLockTime > 3.0f)
             {
                mLockTime = 0;
                 ShotAway(-1);
             }
        }
        if (other.transform.name.Equals("addFroce"))
        {
            this.m_stayTime+=Time.deltaTime;
            // After 2 seconds in the zone, AddForce runs on every stay callback, steering the ball
            // directly by input.
            if (m_stayTime > 2.0f)
            {
                AddForce();
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.name.Equals("addFroce"))
        {
            // Leaving the zone restarts the wait and stops the ball dead.
            this.m_stayTime = 0;
            this.rigidbody.velocity = new Vector3(0,0,0);
        }
    }

	/// <summary>
	/// Replaces velocity with the raw input on the ground plane (y = 0), using the same three-way
	/// source choice as BoardControl: keyboard axes, accelerometer, or joystick.
	/// </summary>
	public void AddForce(){
        if (GlobalValue.PC)
        {
            rigidbody.velocity = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        }
        else if (GlobalValue.CHANGEM==false)
        {
            rigidbody.velocity = new Vector3(Input.acceleration.x, 0, Input.acceleration.y);
        }
        else
        {
			rigidbody.velocity = new Vector3 (Joystick.m_joyAxisX, 0, Joystick.m_joyAxisY);
		}
	}

    public void ShotAway(int _kind=-1)
    {
        // Kind -1 lobs the ball along +z at (0, 7, 7); kinds 1 and 2 push it back against its
        // heading, and any other value does nothing.
        if(_kind==-1)
        m_rigidbody.velocity = new Vector3(0, 7, 7) * 1;
        else if(_kind==1)
        {
            Instantiate(pow_Effect, transform.position + Vector3.up * 0.3f, Quaternion.identity);
            // The +1 offset pushes even a resting ball: zero velocity gives (-4, 4, -4), and
            // normalized x = 0.6 gives x = -6.4.
            m_rigidbody.velocity = new Vector3(-(m_rigidbody.velocity.normalized.x+1) * 4, 4, -(m_rigidbody.velocity.normalized.z+1) * 4);
        }
        else if (_kind == 2)
        {
            GameAudioSourceManage.PlayAudio(gameObject, "Hit", false, false, true, 1.0f, "Sounds/");
            m_rigidbody.velocity = new Vector3(-(m_rigidbody.velocity.normalized.x+0.5f) * 2.5f, m_rigidbody.velocity.y, -(m_rigidbody.velocity.normalized.z+0.5f) * 2.5f);
			}
		}

	private int mMyFruit =0;
	public int GetScale(){
		return ball_scale;
	}

	public void ChangeScale(float _scale){
		// The float is truncated toward zero, so 2.0 takes scale 2 to 4 but 1.9 only adds 1.
		ball_scale+= (int)_scale;

		mMyFruit ++;

        // Objects with this exact clone name are drawn 1.5 times larger for the same scale value.
        if (m_gameObject.name.Equals("ban ma(Clone)"))
        {
            iTween.ScaleTo(m_gameObject, iTween.Hash("scale", Vector3.one * ball_scale * 1.5f, "time", 0.5f));

        }
        else
        {
            iTween.ScaleTo(m_gameObject, iTween.Hash("scale", Vector3.one * ball_scale, "time", 0.5f));
        }

        Instantiate(prefabExp, m_transform.position - Vector3.up * 0.17f, Quaternion.identity);
	}


    public GameObject prefabExp;

    private bool isDestroy;

    /// <summary>
    /// The flag stops OnUpdate and the fall check from running or destroying again after this call.
    /// </summary>
    public void DestroyThis()
    {
        isDestroy = true;
        m_ballModel = null;
        Destroy(gameObject);
    }
	/// <summary>
	/// Freezes the ball at the respawn point, sends FALL_BALL, and after 1 second restores physics
	/// and clears the drop flag.
	/// </summary>
	IEnumerator Reset()
	{
		m_rigidbody.isKinematic = true;

        transform.position = m_DropOnTransform.position;
		EventManage.Instance().OnSendMessage1<EventManage.MessageType>(EventManage.MessageType.FALL_BALL);		

			yield return new WaitForSeconds(1.0f);	

		m_rigidbody.isKinematic = false;
		m_ballModel.IsDrop = false;
		transform.position = m_DropOnTransform.position;
		// For one second this blocks BoardControl from starting a self-rotation while the ball is
		// settling.
		m_boardControl.m_ifHaveBallDrop = true;
        yield return new WaitForSeconds(1.0f);
        m_boardControl.m_ifHaveBallDrop = false;
        mLockTime = 0;
    }
      

}
