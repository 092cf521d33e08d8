/*
 * Rigidbody-based first-person controller: LateUpdate turns the view and latches jump and crouch
 * presses, and FixedUpdate consumes them, advances the crouch state machine, checks the ground,
 * applies impulse movement and jumps, sets drag and lets the body sleep when idle. Capsule height,
 * centre and the camera parent are recomputed from crouch progress and a brief squash after each
 * jump. Sleep can be held off for one second by disableSleep, or for as long as disableSleepLong
 * calls outnumber enableSleep calls. The fc methods, called by name from elsewhere, freeze the
 * player, seat it or toggle crouching and jumping.
 */
using System;
using UnityEngine;

[RequireComponent(typeof (Rigidbody))]
[RequireComponent(typeof (CapsuleCollider))]
    public class RigidbodyFirstPersonController : MonoBehaviour
    {
		//crouch
		public CrouchStatus currCrouch = CrouchStatus.Stand;
		/// <summary>
		/// Standing capsule height read at Start; every crouch and jump height is lerped from it.
		/// </summary>
		private float oriHeight;
		/// <summary>
		/// Latched crouch press, set in LateUpdate and cleared once FixedUpdate has acted on it.
		/// </summary>
		private bool crouchBtn;
		public float crouchSpeed = 2;
		/// <summary>
		/// Crouch progress from 0 (standing) to 1 (fully crouched); with crouchSpeed 2 a full
		/// crouch takes half a second.
		/// </summary>
		public float crouchingTime;
		public Transform cameraParent;
		
		//jump
		public float jumpTime = -1;
		/// <summary>
		/// Jump requests are dropped until this time, which is set on landing to now plus
		/// waitForNextJump (0.4 s).
		/// </summary>
		private float canNextJumpTime;
		private float waitForNextJump = 0.4f;
		
		//freez
		public bool playerFreez;
		/// <summary>
		/// Stops input latching and FixedUpdate but still lets the view turn, while playerFreez
		/// stops both.
		/// </summary>
		public bool playerMovementFreez;
		
		//unground collision dmg
		private float ungroundedPos;
		
		public Camera cam;

		public bool canPlayerCrouch = true;
		public bool canPlayerJump = true;

        private Rigidbody m_RigidBody;
        private CapsuleCollider m_Capsule;
        private float m_YRotation;
        private Vector3 m_GroundContactNormal;
        /// <summary>
        /// m_Jump is a jump request latched in LateUpdate and cleared at the end of every
        /// FixedUpdate; m_Jumping stays set from takeoff until GroundCheck sees the landing.
        /// </summary>
        private bool m_Jump, m_PreviouslyGrounded, m_Jumping;

		public MouseLook mouseLook = new MouseLook();
        public AdvancedSettings advancedSettings = new AdvancedSettings();
		public float ForwardSpeed = 8.0f;   // Speed when walking forward
        public float BackwardSpeed = 4.0f;  // Speed when walking backwards
        public float StrafeSpeed = 4.0f;    // Speed when walking sideways
        public float RunMultiplier = 2.0f;   // Speed when sprinting
        public float JumpForce = 30f;
		/// <summary>
		/// Maps the ground slope angle to a movement force factor: flat ground gives 1, a vertical
		/// face gives 0.
		/// </summary>
		public AnimationCurve SlopeCurveModifier = new AnimationCurve(new Keyframe(-90.0f, 1.0f), new Keyframe(0.0f, 1.0f), new Keyframe(90.0f, 0.0f));
        [HideInInspector]
		public float CurrentTargetSpeed = 8f;
		
		//crouching
        private float checkStandDistance = 0.5f;
		private float checkJumpDistance = 0.8f;
	
        public LayerMask canJumpLayers;

        /// <summary>
        /// Time of the last disableSleep call; starting at -5 means no one-second no-sleep window
        /// is open at start.
        /// </summary>
        private float explosionTime = -5f;

        public Rigidbody playerRig
        {
            get{ return m_RigidBody;}
        }
        public Vector3 Velocity
        {
            get { return m_RigidBody.velocity; }
        }

        public bool Grounded
        {
			get
            {
            	return m_IsGrounded;
            }
        }
		
		/// <summary>
		/// Written by GroundCheck on each physics step.
		/// </summary>
		public bool m_IsGrounded;
		
		/// <summary>
		/// Set by GroundCheck from the tag of the ground hit.
		/// </summary>
		public GroundType currGroundType;

        public bool Jumping
        {
            get { return m_Jumping; }
        }
		
		/// <summary>
		/// Set true only with left shift in a debug build while standing.
		/// </summary>
		public bool m_Running;
        public bool Running
        {
            get
            {
 				return m_Running;
            }
        }

		/// <summary>
		/// Count of open long no-sleep requests; the body may only be put to sleep while it is 0,
		/// so each disableSleepLong needs a matching enableSleep.
		/// </summary>
		private int m_disableSleepLong;

        private void Start()
        {
            m_RigidBody = GetComponent<Rigidbody>();
            m_Capsule = GetComponent<CapsuleCollider>();
			
			// Read before updateCrouchCollider first changes the capsule, so it holds the height
			// set on the component.
			oriHeight = m_Capsule.height;
			// The menu's sensitivity (default 0.5) scales the look's own speed.
			float sensitivity = PlayerPrefs.GetFloat("SensitivityData", 0.5f) * 2f;
			// A stored 0.5 gives a factor of 1 and leaves the look speeds as set; 0.25 halves
			// them.
			mouseLook.XSensitivity *= sensitivity;
			mouseLook.YSensitivity *= sensitivity;
            mouseLook.Init (transform, cam.transform);
			
			// Applies the starting crouch state to the capsule and places the camera parent.
			updateCrouchCollider();
        }
		
		private void LateUpdate ()
        {
    		// A full freeze skips view rotation as well as input.
    		if (playerFreez)
    		{
    			return;
    		}

            RotateView();

            if (!playerMovementFreez)
            {
	            // the jump state needs to read here to make sure it is not missed
	            if (canPlayerJump)
	            {
		            if (PlayerInputs.getButtonDown("Jump") && !m_Jump)
		            {
		                m_Jump = true;
		            }	
	            }
	            
	            if (canPlayerCrouch)
	            {
		            // Crouch presses are latched the same way as jumps, so a press between physics
		            // steps still counts.
		            if ( PlayerInputs.getButtonDown("Crouch") && !crouchBtn)
		            {
		            	crouchBtn = true;
		            }	
	            }
            }
        }
		
		private void FixedUpdate()
        {		
    		if (playerFreez)
    		{
    			return;
    		}
   			if (playerMovementFreez)
   			{
   				return;
   			}

            // A jump needs headroom: a crouching player is first set to stand up, and the request
            // is dropped if the 0.5 stand check or the 0.8 jump check hits a ceiling.
            if (m_Jump)
            {
            	if (canStand())
	            {
		            if (currCrouch == CrouchStatus.Crouched || currCrouch == CrouchStatus.Crouching)
		            {
		            	currCrouch = CrouchStatus.StandingUp;
		            }
	            	
		            if (!canJump())
		            {
		            	m_Jump = false;
		            }
	            }
	            else
	            {
	            	m_Jump = false;
	            }
            }

            // Toggles crouch: standing or standing up starts crouching, while crouched or
            // crouching starts standing up only if there is room.
            if (crouchBtn)
            {
            	crouchBtn = false;
            	if (currCrouch == CrouchStatus.Stand || currCrouch == CrouchStatus.StandingUp)
            	{
	            	currCrouch = CrouchStatus.Crouching;	
            	}
              	else if (currCrouch == CrouchStatus.Crouched || currCrouch == CrouchStatus.Crouching)
              	{
            		if (canStand())
	            	{
	            		currCrouch = CrouchStatus.StandingUp;
	    	        }
                }
            }

            // Crouch progress is advanced before the ground check and movement, so this step uses
            // the current capsule size.
            UpdateCrouchStatus();

            GroundCheck();
            // Normalised so diagonals are not faster: input (1,1) becomes about (0.707,0.707).
            Vector2 input = GetInput().normalized;

            if (Mathf.Abs(input.x) > float.Epsilon || Mathf.Abs(input.y) > float.Epsilon)
            {
               // always move along the camera forward as it is the direction that it being aimed a
				float reTarget = 1f;
				// In the air without airControl and with no touches, input force is cut to 5
				// percent.
				if (!m_IsGrounded && !advancedSettings.airControl && Input.touchCount == 0)
				{
					reTarget = 0.05f;
				}
				
                Vector3 desiredMove = (transform.forward*input.y + transform.right*input.x) * reTarget;
				desiredMove.x = desiredMove.x * CurrentTargetSpeed;
				desiredMove.z = desiredMove.z * CurrentTargetSpeed;
				desiredMove.y = desiredMove.y * CurrentTargetSpeed;
				
				
				// Force is added only while speed is under the target: with a target of 8, pushing
				// stops once the body reaches 8 units per second.
				if (m_RigidBody.velocity.sqrMagnitude <
                    (CurrentTargetSpeed*CurrentTargetSpeed))
                {
                   	m_RigidBody.AddForce(desiredMove*SlopeMultiplier(), ForceMode.Impulse);
                }
            }
			
			//if in ground then set friction
			if (m_IsGrounded)
			{
				// Drag 5 on the ground brakes sliding; a jump sets it back to 0 in the same step.
				m_RigidBody.drag = 5f;

                // Landing cooldown: a jump within 0.4 s of touching down is dropped.
                if (canNextJumpTime > Time.time)
                {
                    m_Jump = false;
                }

                if (m_Jump)
                {
					jumpTime = Time.time;
					
					m_RigidBody.drag = 0f;
                    // Vertical velocity is zeroed before the impulse, so jump height does not
                    // depend on how fast the body was already rising or falling.
                    m_RigidBody.velocity = new Vector3(m_RigidBody.velocity.x, 0f, m_RigidBody.velocity.z);
                    if (Input.touchCount == 0)
                    {
                        m_RigidBody.velocity = new Vector3(m_RigidBody.velocity.x, 0f, m_RigidBody.velocity.z);
                        m_RigidBody.AddForce(new Vector3(0f, JumpForce, 0f), ForceMode.Impulse);
                    }
                    else
                    {
						// With touches, forward speed in local space is halved and the jump pushes
						// forward by half JumpForce, or backward when the stick is below -0.3;
						// with JumpForce 30 the impulse is 30 up and 15 along z.
						Vector3 lcVec = transform.InverseTransformDirection(m_RigidBody.velocity);
						lcVec = new Vector3(lcVec.x, 0f, lcVec.z / 2);
						m_RigidBody.velocity = transform.TransformDirection (lcVec);
						
						float pushForce = input.y < -0.3f ? -JumpForce : JumpForce;
						m_RigidBody.AddRelativeForce(new Vector3 (0f, JumpForce, pushForce / 2), ForceMode.Impulse);
                    }

                    m_Jumping = true;
                }

                // Idle case: grounded, no jump this step and no movement input.
                if (m_IsGrounded && !m_Jump && Mathf.Abs(input.x) < float.Epsilon && Mathf.Abs(input.y) < float.Epsilon)
                {
					// Below 1 unit per second the body may sleep; while crouching it is slept and
					// then given a small random push of up to 0.1 on every axis.
					if (m_RigidBody.velocity.magnitude < 1f)
					{
						if (currCrouch != CrouchStatus.Crouching)
						{
							// Sleep needs more than one second since disableSleep and no long
							// request open: after disableSleep at t=10, no sleep until after t=11,
							// with drag lowered to 1 during that window.
							if (Time.time > explosionTime + 1f && m_disableSleepLong == 0)
							{
			                    m_RigidBody.Sleep();
							}
							else if (explosionTime + 1f > Time.time)
							{
								m_RigidBody.drag = 1f;
							}
						}
						else
						{
							m_RigidBody.Sleep();
							m_RigidBody.AddRelativeForce(Vector3.one * UnityEngine.Random.value * 0.1f);
						}
					}
                }
			}
			else
			{
				m_RigidBody.drag = 0f;
				if (m_PreviouslyGrounded && !m_Jumping)
				{
					StickToGroundHelper();
				}
			}

			// While the post-jump squash runs (jumpTime not -1) the capsule is resized every step;
			// updateCrouchCollider sets jumpTime back to -1 after 2.5 s.
			if (m_Jump || jumpTime != -1)
			{
				updateCrouchCollider();
			}


            // Cleared every step so an unused press does not carry over to the next one.
            m_Jump = false;
        }
		
		/// <summary>
		/// Leaves the previous speed on zero input; later checks win, so forward beats backward
		/// beats strafe and input (1,1) picks ForwardSpeed. Any crouch state but Stand divides by
		/// RunMultiplier (8 becomes 4), and shift running multiplies only in debug builds.
		/// </summary>
		private void UpdateDesiredTargetSpeed(Vector2 input)
        {
			if (input == Vector2.zero) return;
			if (input.x > 0 || input.x < 0)
			{
				CurrentTargetSpeed = StrafeSpeed;
			}
			if (input.y < 0)
			{
				CurrentTargetSpeed = BackwardSpeed;
			}
			if (input.y > 0)
			{
				CurrentTargetSpeed = ForwardSpeed;
			}

			if (currCrouch != CrouchStatus.Stand)
			{
				CurrentTargetSpeed = CurrentTargetSpeed / RunMultiplier;
				m_Running = false;
			}
			else if (Input.GetKey("left shift"))
			{
				if (Debug.isDebugBuild)
				{
					CurrentTargetSpeed *= RunMultiplier;
					m_Running = true;
				}
			}
			else
			{
				m_Running = false;
			}
        }

		/// <summary>
		/// The angle between the contact normal and up runs from 0 upward; in the air the normal is
		/// set to up, so the factor is the flat-ground value.
		/// </summary>
		private float SlopeMultiplier()
        {
            float angle = Vector3.Angle(m_GroundContactNormal, Vector3.up);
            return SlopeCurveModifier.Evaluate(angle);
        }
		
		private void StickToGroundHelper()
        {
        }
		
		/// <summary>
		/// Reading input also updates CurrentTargetSpeed as a side effect, once per physics step
		/// before the movement force uses it.
		/// </summary>
		private Vector2 GetInput()
        {
			var input = new Vector2();
			input.x = PlayerInputs.getAxis("Horizontal");
			input.y = PlayerInputs.getAxis("Vertical");

			UpdateDesiredTargetSpeed(input);
            return input;
        }


        private void RotateView()
        {
			//avoids the mouse looking if the game is effectively paused
			if (Mathf.Abs(Time.timeScale) < float.Epsilon) return;

			mouseLook.LookRotation (transform, cam.transform);
        }
		

		/// <summary>
		/// Casts a sphere of 0.9 times the capsule radius down from the capsule centre, reaching
		/// groundCheckDistance past the capsule's lower end, against all layers. Becoming grounded
		/// starts the jump cooldown, and leaving the ground records the height used for fall
		/// damage.
		/// </summary>
		private void GroundCheck()
        {
            RaycastHit hitInfo;
            if (Physics.SphereCast(transform.position+m_Capsule.center, m_Capsule.radius*0.9f, Vector3.down, out hitInfo,
                                   (m_Capsule.height/2f) - m_Capsule.radius + advancedSettings.groundCheckDistance))
            {
				if (!m_IsGrounded)
				{
		        	canNextJumpTime = Time.time + waitForNextJump;
				}
				
                m_IsGrounded = true;
                m_GroundContactNormal = hitInfo.normal;
				
				if (hitInfo.transform.tag == "Obstacles")
				{
					currGroundType = GroundType.Deffault;
				}
				else
				{
					currGroundType = GroundType.Metal;
				}
            }
            else
            {
            	if (m_IsGrounded)
            	{
					ungroundedPos = transform.position.y;
				}
            	
                m_IsGrounded = false;
                m_GroundContactNormal = Vector3.up;
            }
			
			// The landing edge ends the jump state and checks fall damage.
			if (!m_PreviouslyGrounded && m_IsGrounded)
			{
				if (m_Jumping)
				{
					m_Jumping = false;
				}
				applyJumpDamage();
			}

            m_PreviouslyGrounded = m_IsGrounded;
        }
		
		/// <summary>
		/// Drop is measured from the height at which the ground was left: leaving at y=10 and
		/// landing at y=7 is a drop of 3, which gives 20 damage once, while a drop over 4 sends
		/// 999. Messages go to this object and raise no error when nothing handles them.
		/// </summary>
		private void applyJumpDamage()
		{
			if (ungroundedPos - transform.position.y > 4f)
			{
				transform.SendMessage("fcHurtType", HurtType.Sting, SendMessageOptions.DontRequireReceiver);
				transform.SendMessage("playerDamage", 999, SendMessageOptions.DontRequireReceiver);
			}
			else if (ungroundedPos - transform.position.y > 2f)
			{
				transform.SendMessage("fcHurtType", HurtType.Sting, SendMessageOptions.DontRequireReceiver);
				transform.SendMessage("fcStartPlayerDamageOnce", 20f, SendMessageOptions.DontRequireReceiver);
			}
		}
	
    	/// <summary>
    	/// Steps progress by deltaTime times crouchSpeed; called from FixedUpdate, where deltaTime
    	/// is the fixed step, so at 0.02 s and speed 2 a full crouch takes 25 steps.
    	/// </summary>
    	public void UpdateCrouchStatus()
        {
			if(currCrouch == CrouchStatus.Crouching)
			{
				crouchingTime = Mathf.Clamp(crouchingTime+(Time.deltaTime*crouchSpeed), 0f, 1f);
				
				updateCrouchCollider();
				
				if (crouchingTime >= 1)
				{
					currCrouch = CrouchStatus.Crouched;
				}
			}
			else if(currCrouch == CrouchStatus.StandingUp)
			{
				crouchingTime = Mathf.Clamp(crouchingTime-(Time.deltaTime*crouchSpeed), 0f, 1f);
				
				updateCrouchCollider();
				
				if (crouchingTime <= 0)
				{
					currCrouch = CrouchStatus.Stand;
				}
			}
		}
		
		/// <summary>
		/// Jump squash: time since the jump, clamped to 0..2.5 s, goes through cos(t/2.5·π), giving
		/// 1 at takeoff, 0 at 1.25 s and below 0 after, so the lerp (clamped to 0..1) shrinks the
		/// capsule to two thirds at takeoff and restores it by 1.25 s. The smaller of the crouch
		/// and jump heights is used. With oriHeight 2 and a full crouch, height is 1.333 and the
		/// centre drops to about -0.444. The camera then sits a quarter radius below the capsule
		/// top.
		/// </summary>
		private void updateCrouchCollider()
		{
			float jumpCrouchT = 0f;
			float jumpTimeSet = 2.5f;
			float jumpTimeSetV = 1f / jumpTimeSet;
			
			if (jumpTime != -1)
			{
				jumpCrouchT = Mathf.Clamp (Time.time - jumpTime, 0f, jumpTimeSet);
				if (jumpCrouchT >= jumpTimeSet)
				{
					jumpTime= -1;
				}
				jumpCrouchT = Mathf.Cos(jumpCrouchT * jumpTimeSetV * Mathf.PI);
			}

			float crouchHeight = Mathf.Lerp(oriHeight, oriHeight /3*2 , crouchingTime);
			float jumpHeight = Mathf.Lerp(oriHeight, oriHeight /3*2 , jumpCrouchT);
			
			float useHeight = crouchHeight;
			if (jumpHeight < crouchHeight)
			{
				useHeight = jumpHeight;
			}
			
			m_Capsule.height = useHeight;
			
			float setCrouchOffset = -(oriHeight - crouchHeight) / 3 *2 * 2;
			float setJumpOffset = (oriHeight - jumpHeight) / 3 *2 * 2;
			
			m_Capsule.center = new Vector3 (0, (setCrouchOffset + setJumpOffset) / 2 , 0);
			
			cameraParent.localPosition = new Vector3 (cameraParent.localPosition.x, (m_Capsule.center.y + m_Capsule.height /2) - (m_Capsule.radius * 0.25f), cameraParent.localPosition.z);
		}




    	/// <summary>
    	/// Restores a state packed by getCrouchValues; status is cast straight to CrouchStatus, so
    	/// it must be 0 to 3.
    	/// </summary>
    	public void setCrouchValues(int status, float _time)
    	{
    		currCrouch = (CrouchStatus) status;
    		crouchingTime = _time;
			updateCrouchCollider();
    	}
    	
    	public Vector2 getCrouchValues()
    	{
    		return new Vector2 ((float) currCrouch, crouchingTime);
    	}
    	
		/// <summary>
		/// Casts up against canJumpLayers only; any hit within the reach plus 0.5 means there is no
		/// room to stand.
		/// </summary>
		private bool canStand()
		{
			RaycastHit hitInfo;
            if (Physics.SphereCast(transform.position + m_Capsule.center, m_Capsule.radius *0.9f, Vector3.up, out hitInfo,
                                   m_Capsule.height /2 - (m_Capsule.radius *0.9f) + checkStandDistance, canJumpLayers))
            {
            	return false;
            }
            return true;
		}
		
		/// <summary>
		/// Same cast as canStand with a longer 0.8 reach, so a jump needs more headroom than
		/// standing.
		/// </summary>
		private bool canJump()
		{
			RaycastHit hitInfo;
            if (Physics.SphereCast(transform.position + m_Capsule.center, m_Capsule.radius *0.9f, Vector3.up, out hitInfo,
                                   m_Capsule.height /2 - (m_Capsule.radius *0.9f) + checkJumpDistance, canJumpLayers))
            {
            	return false;
            }
            return true;
		}
	
        /// <summary>
        /// Opens a one-second window in which FixedUpdate will not put the body to sleep.
        /// </summary>
        public void disableSleep()
        {
            explosionTime = Time.time;
        }

        /// <summary>
        /// Holds sleep off until a matching enableSleep brings the count back down.
        /// </summary>
        public void disableSleepLong()
        {
            m_disableSleepLong++;
        }

        public void enableSleep()
        {
            m_disableSleepLong--;
        }

		/// <summary>
		/// With oriHeight 2 in a full crouch this gives 2 - 1.333 - 0.444, about 0.222.
		/// </summary>
		public float getColliderOffset()
		{
			return oriHeight - m_Capsule.height + m_Capsule.center.y;
		}

		public void fcFreezPlayer(bool _freez)
		{
			playerFreez = _freez;
		}
		
		/// <summary>
		/// Pitch limits are set to 45 and -90, the body goes kinematic and snaps to its parent's
		/// origin, and the look is re-initialised from zeroed rotations; the look freeze is then
		/// lifted, while _freez sets only the movement freeze.
		/// </summary>
		public void fcFreezMovementAndPlayerSitDown(bool _freez)
		{
			mouseLook.MaximumX = 45;
			mouseLook.MinimumX = -90;
			
			fcFreezPlayer(true);
			playerMovementFreez = _freez;
	        GetComponent<Rigidbody>().isKinematic = true;
			cam.transform.SendMessage("fcFreezPlayer", true);
			
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.Euler (0, 0, 0);
			cam.transform.localRotation = Quaternion.Euler (0, 0, 0);
			
			mouseLook.Init (transform, cam.transform);
			
			fcFreezPlayer(false);
			
		}
		
		/// <summary>
		/// Same seating as fcFreezMovementAndPlayerSitDown, but leaves the pitch limits as they
		/// are.
		/// </summary>
		public void fcFreezPlaySitDownShipChair(bool _freez)
		{
			fcFreezPlayer(true);
			playerMovementFreez = _freez;
	        GetComponent<Rigidbody>().isKinematic = true;
			cam.transform.SendMessage("fcFreezPlayer", true);
			
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.Euler (0, 0, 0);
			cam.transform.localRotation = Quaternion.Euler (0, 0, 0);
			
			mouseLook.Init (transform, cam.transform);
			
			fcFreezPlayer(false);
		}
		
		/// <summary>
		/// Undoes the seating: the body becomes dynamic again and the camera is told to unfreeze.
		/// </summary>
		public void fcUnFreezPlaySitDownShipChair(bool _freez)
		{
			fcFreezPlayer(false);
			playerMovementFreez = _freez;
	        GetComponent<Rigidbody>().isKinematic = false;
			cam.transform.SendMessage("fcFreezPlayer", false);
			
			fcFreezPlayer(false);
		}

		/// <summary>
		/// Sets the full freeze only; fcFreezPlayer(false) is needed to lift it.
		/// </summary>
		public void fcResetCameraPosition()
		{
			fcFreezPlayer(true);
		}
		
		/// <summary>
		/// Only 1 enables crouching; any other value disables it.
		/// </summary>
		public void fcCanPlayerCrouch (int _crouch)
		{
			if (_crouch == 1)
			{
				canPlayerCrouch = true;
			}
			else
			{
				canPlayerCrouch = false;
			}
		}
		
		/// <summary>
		/// Only 1 enables jumping; any other value disables it.
		/// </summary>
		public void fcCanPlayerJump (int _jump)
		{
			if (_jump == 1)
			{
				canPlayerJump = true;
			}
			else
			{
				canPlayerJump = false;
			}
		}

		/// <summary>
		/// Draws translucent spheres near the ends of the standing (green) and jumping (blue)
		/// headroom checks.
		/// </summary>
		void OnDrawGizmos() {
			Gizmos.color = new Color(0, 1.0f, 0, 0.1f);
			CapsuleCollider myT = GetComponent<CapsuleCollider>();
			Gizmos.DrawSphere(transform.position + myT.center + 
								new Vector3(0, myT.height/2 - myT.radius + checkStandDistance, 0) , myT.radius);
								
			Gizmos.color = new Color(0, 0, 1.0f, 0.1f);
			Gizmos.DrawSphere(transform.position + myT.center + 
								new Vector3(0, myT.height/2 - myT.radius + checkJumpDistance, 0) , myT.radius);
		}
		
        /// <summary>
        /// Serializable so its values can be set in the inspector; groundCheckDistance lengthens
        /// the ground cast and airControl keeps full input force in the air.
        /// </summary>
        [Serializable]
        public class AdvancedSettings
        {
            public float groundCheckDistance = 0.01f; // distance for checking if the controller is grounded ( 0.01f seems to work best for this )
            public float stickToGroundHelperDistance = 0.5f; // stops the character
            public float slowDownRate = 20f; // rate at which the controller comes to a stop when there is no input
            public bool airControl; // can the user control the direction that is being moved in the air
        }

		/// <summary>
		/// Order matters because states are cast to and from int in setCrouchValues and
		/// getCrouchValues: 0 Stand to 3 StandingUp.
		/// </summary>
		public enum CrouchStatus{Stand, Crouching, Crouched, StandingUp}
    }
