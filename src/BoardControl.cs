/*
 * Turns player input into board tilt angles stored in the BoardModel rotation, and runs a
 * spin-and-bounce animation when an ROTATION_BY_SELF event arrives. The constructor subscribes to
 * EventManage's SendMessage2, and a caller drives OnUpdate each frame. OnUpdate picks keyboard,
 * accelerometer or joystick input, maps it through the board's orientation (0–3), quantizes it
 * with LimitAngle, and then either writes the tilt or advances the spin. BallView reads the public
 * angles and direction signs to aim force-pad launches, and it sets m_ifHaveBallDrop to hold back
 * a spin.
 */
using UnityEngine;

public class BoardControl {

	/// <summary>
	/// Input in [-1, 1] is multiplied by 3 × 10 = 30 before clamping to ±10, so any input beyond
	/// about 0.33 tilts the board fully.
	/// </summary>
	private const int MULTIPLE_ANGLE = 3;
	private const int BOARD_ANGLE = 10;

	/// <summary>
	/// During a spin, upward speed starts at 0.06 and changes by this amount per call, producing a
	/// small hop.
	/// </summary>
	private const float GRAVITY = -0.012f;
	private const float VELOCITY = 0.06f;

	public BoardModel m_boardModel;

	private float m_fGravity = GRAVITY;
	private float m_fVelocity = VELOCITY;

	public bool m_ifHaveBallDrop;

	private Vector2 m_v2PrefabAngle = new Vector2(0,0);

	private float _fInput_X;
	private float _fInput_Y;
    public float _eulerAngle_X;
    public float _eulerAngle_Y;

	private float fInput_X;
	private float fInput_Y;
	public int m_direction =1;
	public int m_directionY =1;

	public BoardControl(BoardModel _boardModel){
		m_boardModel = _boardModel;
		EventManage.Instance().SendMessage2 += SetRotationBySelf;

	}

	/// <summary>
	/// Stores the current accelerometer reading as the neutral pose; tilt mode measures from it, so
	/// reference y 0.2 and current 0.5 give 0.3 × 30 = 9, quantized to 8.
	/// </summary>
	public void SetAcceleration(){
		fInput_X = Input.acceleration.x;
		fInput_Y = Input.acceleration.y;
	}

	public void RecordStartWeight(){
	}

	public void BalanceBoardUpdate(){
	}

	private void SetRotationBySelf(object _messageType,object _bool){
		if((EventManage.MessageType)_messageType==EventManage.MessageType.ROTATION_BY_SELF){
			// A spin only starts if none is running and no ball is being reset.
			if(m_boardModel.m_isRotationOneTime==false && m_ifHaveBallDrop==false){
				//开始旋转
				m_boardModel.m_isRotationOneTime = true;
				m_boardModel.m_nCount++;
				// The direction alternates by count parity: the first trigger (count 1) spins -1,
				// the second spins +1.
				m_boardModel.m_direction = m_boardModel.m_nCount%2==0?1:-1;
				m_direction = m_boardModel.m_direction;
				m_boardModel.m_fCurrentAngle = m_boardModel.m_qEulerAngles.eulerAngles.y;
				// The target yaw is the current yaw plus m_nRandAngle in the chosen direction;
				// RotationBySelf runs until it passes this value.
				m_boardModel.m_fRandRotation = m_boardModel.m_fCurrentAngle + m_boardModel.m_nRandAngle * m_boardModel.m_direction;
				m_boardModel.m_isRotationBySelf = (bool)_bool;
				Debug.Log("m_nCount*/-/*-/*--"+m_boardModel.m_nCount);
			}
		}
	}

	public void OnUpdate(){
		// While paused, the board keeps its last rotation.
		if (GlobalValue.m_gameState == GlobalValue.GameState.GAME_PAUSE) {
			return;
		}
	    if(GlobalValue.ONGROUND){
            if (GlobalValue.PC)
            {
				// Each orientation maps input axes and signs differently, and the
				// m_direction/m_directionY signs record that mapping for BallView. An
				// angleDirection outside 0–3 leaves the previous angles and signs unchanged.
				if (m_boardModel.angleDirection==0)
                {
                    _eulerAngle_X = Input.GetAxis("Vertical") * MULTIPLE_ANGLE * BOARD_ANGLE;
                    _eulerAngle_Y = -Input.GetAxis("Horizontal") * MULTIPLE_ANGLE * BOARD_ANGLE;
					m_direction = 1;
					m_directionY = 1;
                }
				else if (m_boardModel.angleDirection==1)
                {
                    _eulerAngle_X =  Input.GetAxis("Horizontal") * MULTIPLE_ANGLE * BOARD_ANGLE;
                    _eulerAngle_Y = Input.GetAxis("Vertical") * MULTIPLE_ANGLE * BOARD_ANGLE;
					m_direction = -1;
					m_directionY = 1;
                }
				else if (m_boardModel.angleDirection==2)
                {
                    _eulerAngle_X =  -Input.GetAxis("Vertical") * MULTIPLE_ANGLE * BOARD_ANGLE;
                    _eulerAngle_Y = Input.GetAxis("Horizontal") * MULTIPLE_ANGLE * BOARD_ANGLE;
					m_direction = -1;
					m_directionY = -1;
                }
				else if (m_boardModel.angleDirection==3)
                {
                    _eulerAngle_X = -Input.GetAxis("Horizontal") * MULTIPLE_ANGLE * BOARD_ANGLE;
                    _eulerAngle_Y = -Input.GetAxis("Vertical") * MULTIPLE_ANGLE * BOARD_ANGLE;
					m_direction = 1;
					m_directionY = -1;
                }
            }
            else if (!GlobalValue.CHANGEM)
            {
				if (m_boardModel.angleDirection==0)
                {
                    _eulerAngle_X =  (Input.acceleration.y-fInput_Y) * MULTIPLE_ANGLE * BOARD_ANGLE;
					_eulerAngle_Y = -(Input.acceleration.x-fInput_X) * MULTIPLE_ANGLE * BOARD_ANGLE;
					m_direction = 1;
					m_directionY = 1;
                }
				else if (m_boardModel.angleDirection==1)
                {
                    _eulerAngle_X = (Input.acceleration.x-fInput_X) * MULTIPLE_ANGLE * BOARD_ANGLE;
                    _eulerAngle_Y =  (Input.acceleration.y-fInput_Y) * MULTIPLE_ANGLE * BOARD_ANGLE;
					m_direction = -1;
					m_directionY = 1;
                }
				else if (m_boardModel.angleDirection==2)
                {
                    _eulerAngle_X = -(Input.acceleration.y-fInput_Y) * MULTIPLE_ANGLE * BOARD_ANGLE;
                    _eulerAngle_Y = (Input.acceleration.x-fInput_X) * MULTIPLE_ANGLE * BOARD_ANGLE;
					m_direction = -1;
					m_directionY = -1;
                }
				else if (m_boardModel.angleDirection==3)
                {
                    _eulerAngle_X = -(Input.acceleration.x-fInput_X) * MULTIPLE_ANGLE * BOARD_ANGLE;
                    _eulerAngle_Y = -(Input.acceleration.y-fInput_Y) * MULTIPLE_ANGLE * BOARD_ANGLE;
					m_direction = 1;
					m_directionY = -1;
                }
            }
            else
            {
                _fInput_X = Joystick.m_joyAxisX;
                _fInput_Y = Joystick.m_joyAxisY;
				if (m_boardModel.angleDirection==0)
                {
					_eulerAngle_X =  _fInput_Y * MULTIPLE_ANGLE * BOARD_ANGLE;
					_eulerAngle_Y =  -_fInput_X * MULTIPLE_ANGLE * BOARD_ANGLE;
					m_direction = 1;
					m_directionY = 1;
                }
				else if (m_boardModel.angleDirection==1)
                {
					_eulerAngle_X =  _fInput_X * MULTIPLE_ANGLE * BOARD_ANGLE;
					_eulerAngle_Y =  _fInput_Y * MULTIPLE_ANGLE * BOARD_ANGLE;
					m_direction = -1;
					m_directionY = 1;
                }
				else if (m_boardModel.angleDirection==2)
                {
					_eulerAngle_X = -_fInput_Y * MULTIPLE_ANGLE * BOARD_ANGLE;
					_eulerAngle_Y = _fInput_X * MULTIPLE_ANGLE * BOARD_ANGLE;
					m_direction = -1;
					m_directionY = -1;
                }
				else if (m_boardModel.angleDirection==3)
                {
					_eulerAngle_X = -_fInput_X * MULTIPLE_ANGLE * BOARD_ANGLE;
                    _eulerAngle_Y = -_fInput_Y * MULTIPLE_ANGLE * BOARD_ANGLE;
					m_direction = 1;
					m_directionY = -1;
                }
            }
		}else{
			// Until the ball has first landed (GlobalValue.ONGROUND), the board is held level.
			_eulerAngle_X=0;
			_eulerAngle_Y=0;
		}


		//清除小数和限制角度最大值、最小值
			_eulerAngle_X = LimitAngle((int)_eulerAngle_X,BOARD_ANGLE);
            _eulerAngle_Y = LimitAngle((int)_eulerAngle_Y, BOARD_ANGLE);
		
		// 检查是否自己旋转
		if(m_boardModel.m_isRotationBySelf==false){			
			// Only the tilt is replaced; the yaw already in the model is kept, so an earlier
			// spin's final angle remains.
			m_boardModel.m_qEulerAngles.eulerAngles = new Vector3(_eulerAngle_X,
			                                                      m_boardModel.m_qEulerAngles.eulerAngles.y,
			                                                      _eulerAngle_Y);
		}else{
			RotationBySelf();
		}
	}

	/// <summary>
	/// The cast in the caller truncates first, so 9.7 becomes 9 here. Magnitudes under 2 become 0,
	/// odd values step one toward zero (C# keeps the sign of %, so -7 becomes -6), then the result
	/// is clamped. Every result is an even integer from -10 to 10.
	/// </summary>
	private float LimitAngle(int _eulerAngle,int _limitAngle){
		if(Mathf.Abs(_eulerAngle)<2){
			_eulerAngle = 0;
		}
		if(Mathf.Abs(_eulerAngle)%2==1){
			_eulerAngle -= _eulerAngle%2;
		}
		return Mathf.Clamp(_eulerAngle,-_limitAngle,_limitAngle);
	}

	// 自动旋转
	private void RotationBySelf(){
		// Yaw advances 9 degrees per call. With a 90-degree target, the tenth call only equals it,
		// so the spin ends on the eleventh and Reset snaps yaw back to the target.
		m_boardModel.m_fCurrentAngle+=9*m_boardModel.m_direction;	
		m_fVelocity += m_fGravity;
		m_boardModel.m_v3Position.y += m_fVelocity;
		
		// When the board drops below its stage base height, gravity flips upward so it climbs
		// back; once it is above the base with upward gravity, it snaps to the base and stops
		// moving.
		if(m_boardModel.m_v3Position.y<(m_boardModel.m_nStageNumber-1)*GlobalValue.TWO_STAGE_DISTANCE){
			if(m_fGravity<0){
				m_fGravity *= -1;
			}

		}else if(m_boardModel.m_v3Position.y>((m_boardModel.m_nStageNumber-1)*GlobalValue.TWO_STAGE_DISTANCE)){
			if(m_fGravity>0){
				m_boardModel.m_v3Position.y = ((m_boardModel.m_nStageNumber-1)*GlobalValue.TWO_STAGE_DISTANCE);
				m_fGravity = 0;
				m_fVelocity = 0;
			}

		}
		
		if(m_boardModel.m_fCurrentAngle > m_boardModel.m_fRandRotation && m_boardModel.m_direction == 1){
			Reset();
		}else if(m_boardModel.m_fCurrentAngle < m_boardModel.m_fRandRotation && m_boardModel.m_direction == -1){
			Reset();
		}
		
		// Tilt X and Z stay fixed while spinning, since OnUpdate skips writing them in this mode.
		m_boardModel.m_qEulerAngles.eulerAngles = new Vector3(
			m_boardModel.m_qEulerAngles.eulerAngles.x,
			m_boardModel.m_fCurrentAngle,
			m_boardModel.m_qEulerAngles.eulerAngles.z);
	}

	/// <summary>
	/// Restores the hop constants and clears both flags so the next ROTATION_BY_SELF event can
	/// start a new spin.
	/// </summary>
	private void Reset(){
		m_boardModel.m_isRotationBySelf = false;
		m_boardModel.m_fCurrentAngle = m_boardModel.m_fRandRotation;
		m_fVelocity = VELOCITY;
		m_fGravity = GRAVITY;
		m_boardModel.m_isRotationOneTime = false;
		
	}



}
