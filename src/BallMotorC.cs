/*
 * Carries the ball along with the object it last collided with and derives a per-frame velocity
 * from its position change. Collision callbacks record that object's name and transform. Each
 * Update anchors the ball in that object's local space, and the next Update maps that point back
 * to world space and adds the difference to the ball's position. After that, the rigidbody's X and
 * Z positions are frozen while the game state is GAME_PAUSE and released otherwise.
 */
using UnityEngine;

public class BallMotorC : MonoBehaviour {
	
	[System.Serializable]
	public class CharacterMotorMovement
	{
		public			float maxForwardSpeed			= 6f;
		public			float maxSidewaysSpeed			= 6f;
		public			float maxBackwardsSpeed			= 6f;
		/// <summary>
		/// Maps slope angle in degrees to a speed factor: 1 from -90 to 0, falling to 0 at 90.
		/// </summary>
		public			AnimationCurve slopeSpeedMultiplier	= new AnimationCurve( new Keyframe(-90, 1), new Keyframe(0, 1), new Keyframe(90, 0));
		public			float maxGroundAcceleration		= 30f;
		public			float maxAirAcceleration		= 20f;
		public			float gravity 					= 10f;
		public			float maxFallSpeed				= 20f;
		public float verticalSpeed;
		public float speed;
		public	Vector3 direction				= Vector3.zero;
		[System.NonSerialized]
		public	Vector3 frameVelocity			= Vector3.zero;
		[System.NonSerialized]
		public	Vector3 hitPoint				= Vector3.zero;
		[System.NonSerialized]
		public	Vector3 lastHitPoint			= new Vector3(Mathf.Infinity, 0, 0);
		[System.NonSerialized]
		public CollisionFlags collisionFlags; 
		[System.NonSerialized]
		public Vector3 velocity;
	}
	
	public	CharacterMotorMovement movement = new CharacterMotorMovement();
	
	private Transform activePlatform;
	private Transform platform;
	private Vector3 activeLocalPlatformPoint;
	private Vector3 activeGlobalPlatformPoint;
	private Vector3 lastPlatformVelocity;
	private string activeName = string.Empty;

	public Vector3 lastPosition = Vector3.zero;
	public Vector3 nowPosition = Vector3.zero;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		this.UpdateFunction();
		
		if(GlobalValue.m_gameState == GlobalValue.GameState.GAME_PAUSE)
		{
			this.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
		}
		else
		{
			this.rigidbody.constraints = RigidbodyConstraints.None;
		}
	}

	private void UpdateFunction()
	{

		if(activePlatform != null)
		{
			// Objects tagged "dontfollow" still become the platform but never move the ball.
			if(!activePlatform.transform.CompareTag("dontfollow"))
			{
				Vector3 position = activePlatform.TransformPoint(activeLocalPlatformPoint);
				
				// For example, if the platform slid 0.5 along x since the last anchor, the mapped
				// point lies 0.5 further on and that offset is added to the ball.
				Vector3 moveDistance = (position - activeGlobalPlatformPoint);
				// When ClearNumber is 40, the ball follows only while the platform is above a
				// height of 0.1.
				if(UIGlobalValue.ClearNumber ==40)
				{
					
					if(activePlatform.position.y > 0.1f)
					{
						transform.position = transform.position + moveDistance;
					}
				}
				else
				{
					transform.position = transform.position + moveDistance;
				}
				lastPlatformVelocity = (position - activeGlobalPlatformPoint) / Time.deltaTime;
			}
			else
			{
				lastPlatformVelocity = Vector3.zero;
			}
		}
		else
		{
			lastPlatformVelocity = Vector3.zero;
		}
		
		// The platform is dropped every frame and restored only while a collision name is held, so
		// following stops once OnCollisionExit clears it.
		activePlatform = null;
		// This velocity includes any movement the platform carried the ball through this frame.
		movement.velocity = (transform.position - lastPosition) / Time.deltaTime;
		lastPosition = transform.position;
		// The last collided transform stays the platform until the ball leaves it.
		if(!string.IsNullOrEmpty(activeName))
		{
			activePlatform = platform;
		}
		if(activePlatform != null)
		{
			// The anchor is taken after the carry, so next frame's offset measures only the
			// platform's own motion.
			activeGlobalPlatformPoint = transform.position;
			activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);
		}


	}

	private void OnCollisionEnter(Collision collision)
	{
		// Matching by name means a second object with the same name is ignored here, and the first
		// transform is kept.
		if(activeName == collision.transform.name)
			return;
		activeName = collision.transform.name;
		platform = collision.transform;
		Debug.Log(activeName);
	}

	private void OnCollisionExit(Collision collision)
	{
		// An exit from any object sharing the recorded name releases the platform.
		if(activeName == collision.transform.name)
			activeName = string.Empty;
	}

}
