/*
 * Drives an active ragdoll built from hinge joints. Each physics step it measures the pelvis tilt,
 * decides whether the body counts as standing, pushes the pelvis and chest back toward upright,
 * and switches the leg, chest and head springs on or off to match. Each frame while standing, it
 * turns PlayerInput flags into spring targets for punching, guarding, crouching and stepping. The
 * arm springs those moves set then weaken every physics step until they switch off. Falling drains
 * PlayerStatus HP, poses the arms and can schedule a timed upward push that helps the body get up.
 */
using UnityEngine;
using System.Collections;

public class Balancer : MonoBehaviour
{
	public PlayerInput playerInput;
	public HingeJoint thigh_L_joint;
	public HingeJoint leg_L_joint;
	public HingeJoint thigh_R_joint;
	public HingeJoint leg_R_joint;
	public HingeJoint head_joint;
	public HingeJoint chest_joint;
	public Rigidbody pelvis;
	public HingeJoint arm_L_joint;
	public HingeJoint arm_R_joint;
	public HingeJoint wrist_L_joint;
	public HingeJoint wrist_R_joint;
	/// <summary>
	/// Signed tilt in degrees, wrapped to about -180..180 and then clamped to -35..35; the
	/// falling-arm pose reads its sign and forward steps read it to lift the thigh.
	/// </summary>
	public float pelvisAngle = 0;
	
	/// <summary>
	/// Only a change from true to false fires onFall, so each fall is handled once.
	/// </summary>
	private bool standing = false;
	private PlayerStatus pStatus;
	
	private float thigh_max_force = 200;
	private float leg_max_force = 100;
	private float fwd_thigh_angle = 43.82f;
	private float fwd_leg_angle = -35.5f;
	private float pelvisUprightMaxForce = 2000;
	
	public bool rightLegFwd = true;
	public bool invertStepInput = false;
	public bool goingFwd = true;
	
	public bool dieFalling = true;
	
	void OnEnable () {
		pStatus = GetComponent<PlayerStatus>();
	}
	
	void _keepPelvisUpright(){
		// The 2 degree offset leans the reading toward the walk direction; with z at 350 and going
		// forward, 352 wraps to -8.
		float preAngle = goingFwd ? 2 : -2;
		pelvisAngle = pelvis.rotation.eulerAngles.z + preAngle;
		if (pelvisAngle > 180){pelvisAngle -= 360;}
		
		bool standingW = Mathf.Abs(pelvisAngle) < 50;
		
		
		
		if (pStatus.HP <= 0){standingW = false;}
		if (standingW != standing && standing){
			onFall();
		}
		standing = standingW;
		
		
		// The clamp caps the upright torque at 35 * 2000 = 70000. The chest target then leans 10
		// degrees against the walk direction, limited to -15..20.
		pelvisAngle = Mathf.Clamp(pelvisAngle, -35, 35);
		if(standing){
			pelvis.AddRelativeTorque(0, 0, pelvisAngle * -pelvisUprightMaxForce);
			rotateJoint(chest_joint, Mathf.Clamp(pelvisAngle + (goingFwd ? -10 : 10), -15, 20), 1000);
		}
		
		
		
		// Legs, chest and head hold their targets only while standing and go limp after a fall.
		if (standing){
			
			if (chest_joint != null) {chest_joint.useSpring = true;}
			
			//feet
			if (thigh_L_joint != null) {thigh_L_joint.useSpring = true;}
			if (thigh_R_joint != null) {thigh_R_joint.useSpring = true;}
			
			
			//feet
			if (leg_L_joint != null) {leg_L_joint.useSpring = true;}
			if (leg_R_joint != null) {leg_R_joint.useSpring = true;}
			
			
			//head
			if (head_joint != null) {head_joint.useSpring = true;}
			
		}else{
			if (chest_joint != null) {chest_joint.useSpring = false;}
			
			//feet
			if (thigh_L_joint != null) {thigh_L_joint.useSpring = false;}
			if (thigh_R_joint != null) {thigh_R_joint.useSpring = false;}
			
			
			//feet
			if (leg_L_joint != null) {leg_L_joint.useSpring = false;}
			if (leg_R_joint != null) {leg_R_joint.useSpring = false;}
			
			
			//head
			if (head_joint != null) {head_joint.useSpring = false;}
		}
	}
	float getUpForce = 0;
	void FixedUpdate () {
		if (head_joint != null){
			_keepPelvisUpright();
		}
		
		//arms
		relaxSprings(arm_L_joint);
		
		relaxSprings(arm_R_joint);
		
		relaxSprings(wrist_L_joint);
		
		relaxSprings(wrist_R_joint);
		
		// This reads as (dieFalling and not standing) or no head joint, so a headless body loses
		// HP even with dieFalling off; the drain is 100 HP per second, floored at 0.
		if (dieFalling && (!standing) || (head_joint == null))
		{
			pStatus.HP -= 100 * Time.deltaTime;
			pStatus.HP = Mathf.Max(0, pStatus.HP);
		}
		
		// After _getUp sets this to 1, it counts down about one second of physics time, pushing
		// head and chest up by 150 each step. Reaching zero clears autoGettingUp so a later fall
		// can schedule another get-up.
		if (getUpForce > 0)
		{
			if (head_joint != null)
				head_joint.rigidbody.AddForce(0,150,0);
			if (chest_joint != null)
				chest_joint.rigidbody.AddForce(0,150,0);
			getUpForce -= Time.fixedDeltaTime;
			if (getUpForce <= 0)
				autoGettingUp = false;
		}
	}
	
	/// <summary>
	/// Weakens the spring by 8% per call and turns it off below 10. A 5000 punch spring lasts 75
	/// steps (5000 * 0.92^75 is about 9.6). It never turns a spring back on, so moves must set
	/// useSpring again.
	/// </summary>
	void relaxSprings(HingeJoint joint){
		if (joint == null){return;}
			JointSpring tmpSpring = joint.spring;
			if (tmpSpring.spring < 10){
				joint.useSpring = false;
				return;
			}
			tmpSpring.spring *= 0.92f;
			joint.spring = tmpSpring;
	}
	
	public float autoGetUpTime;
	/// <summary>
	/// With no head joint, the legs only decay, here once per frame, and input is ignored.
	/// </summary>
	void Update () {
		if (head_joint == null){
			//step
			relaxSprings(thigh_L_joint);
			relaxSprings(thigh_R_joint);
			relaxSprings(leg_L_joint);
			relaxSprings(leg_R_joint);
			return;
		}
		
		
		if (standing){
			//punch
			_handlePunchAttack ();
			_handleDefend();
			
			//step
			bool stepBack = playerInput.stepBack;
			bool stepFwd = playerInput.stepFwd;
			if (invertStepInput){
				bool tmp = stepFwd;
				stepFwd = stepBack;
				stepBack = tmp;
			}
			
			// Crouch wins over stepping back, but a forward step still runs afterwards and
			// overwrites the leg targets set in the same frame.
			if (playerInput.crouch){
				_handleCrouch();
			}else{
				if (stepBack){
					_handleStepBack();
				}
			}
			if (stepFwd){
				_handleStepFwd();
			}
		}
	}
	
	
	
	/// <summary>
	/// Sets only the target and strength; it has no effect until useSpring is on for that joint.
	/// </summary>
	void rotateJoint(HingeJoint joint, float targetPos, float maxForce){
		if (joint == null){return;}
		JointSpring tmpSpring = joint.spring;
		tmpSpring.targetPosition = targetPos;
		tmpSpring.spring = maxForce;
		joint.spring = tmpSpring;
	}
	
	void _handlePunchAttack(){
		
		float uppercut = goingFwd ? 110 : 80;
		float uppercut2 = goingFwd ? 10 : 0;
		float vertical = goingFwd ? 0 : -50;
		float vertical2 = goingFwd ? 170 : 170;
		
		if (playerInput.punchA){
			arm_L_joint.useSpring = true;
			arm_R_joint.useSpring = true;
			wrist_L_joint.useSpring = true;
			wrist_R_joint.useSpring = true;
			// Each press swaps sides: the punching arm and wrist get a 5000 spring, the other pair
			// a weaker 500.
			if (_rightPunch){
				rotateJoint(arm_R_joint, uppercut, 1000*5);
				rotateJoint(wrist_R_joint, uppercut2, 1000*5);
				rotateJoint(arm_L_joint, vertical, 1000*0.5f);
				rotateJoint(wrist_L_joint, vertical2, 1000*0.5f);
			}else{
				//left uppercut
				rotateJoint(arm_L_joint, uppercut, 1000*5);
				rotateJoint(wrist_L_joint, uppercut2, 1000*5);
				rotateJoint(arm_R_joint, vertical, 1000*0.5f);
				rotateJoint(wrist_R_joint, vertical2, 1000*0.5f);
			}
			_rightPunch = !_rightPunch;
		}
	}
	
	void _handleDefend(){
		float down = goingFwd ? 100 : 80;
		float down2 = goingFwd ? 80 : 90;
		
		float up = goingFwd ? 80 : 80;
		float up2 = goingFwd ? 80 : 80;
		
		if (playerInput.defend){
			arm_L_joint.useSpring = true;
			arm_R_joint.useSpring = true;
			wrist_L_joint.useSpring = true;
			wrist_R_joint.useSpring = true;
			rotateJoint(arm_R_joint, down, 1000*1f);
			rotateJoint(wrist_R_joint, down2, 1000*1f);
			rotateJoint(arm_L_joint, up, 1000*1f);
			rotateJoint(wrist_L_joint, up2, 1000*1f);
		}
	}
	
	private bool _rightPunch;
	
	
	//Fall
	
	void onFall(){
		_handleFallingArms();
		
		// An autoGetUpTime of 0 turns auto get-up off; the flag blocks a second coroutine while
		// one is pending.
		if (autoGetUpTime != 0 && !autoGettingUp)
		{
			StartCoroutine(_getUp());
		}
	}
	bool autoGettingUp = false;
	IEnumerator _getUp(){	autoGettingUp = true;
							yield return new WaitForSeconds(autoGetUpTime);
							getUpForce = 1;
	}
	
	
	
	/// <summary>
	/// Only the sign matters; at exactly 0 the arms are left as they are.
	/// </summary>
	void _handleFallingArms(){
		
		if (pelvisAngle > 0){
			if (arm_L_joint != null) {arm_L_joint.useSpring = true;}
			if (arm_R_joint != null) {arm_R_joint.useSpring = true;}
			if (wrist_L_joint != null) {wrist_L_joint.useSpring = true;}
			if (wrist_R_joint != null) {wrist_R_joint.useSpring = true;}
			rotateJoint(arm_R_joint, -30, 1000*0.1f);
			rotateJoint(arm_L_joint, -30, 1000*0.1f);
			
			
			rotateJoint(wrist_L_joint, 40, 1000*0.1f);
			rotateJoint(wrist_R_joint, 40, 1000*0.1f);
		}else if (pelvisAngle < 0){
			if (arm_L_joint != null) {arm_L_joint.useSpring = true;}
			if (arm_R_joint != null) {arm_R_joint.useSpring = true;}
			if (wrist_L_joint != null) {wrist_L_joint.useSpring = true;}
			if (wrist_R_joint != null) {wrist_R_joint.useSpring = true;}
			rotateJoint(arm_R_joint, 40, 1000*0.3f);
			rotateJoint(arm_L_joint, 40, 1000*0.3f);
			
			
			rotateJoint(wrist_L_joint, 20, 1000*0.2f);
			rotateJoint(wrist_R_joint, 20, 1000*0.2f);
		}
	}
	
	/// <summary>
	/// Going forward, the leg rightLegFwd names is the front one; going back, it is the other leg.
	/// Forward targets for the front leg are 83.82 for the thigh and -85.5 for the shin.
	/// </summary>
	void _handleCrouch(){
		HingeJoint thigh_front_joint, leg_front_joint,thigh_back_joint, leg_back_joint;
		if (goingFwd){
			if (rightLegFwd){
				thigh_front_joint = thigh_R_joint;
				leg_front_joint = leg_R_joint;
				thigh_back_joint = thigh_L_joint;
				leg_back_joint = leg_L_joint;
			}else{
				thigh_front_joint = thigh_L_joint;
				leg_front_joint = leg_L_joint;
				thigh_back_joint = thigh_R_joint;
				leg_back_joint = leg_R_joint;
			}
			//front leg
			rotateJoint(thigh_front_joint, fwd_thigh_angle + 40, thigh_max_force *2 );
			rotateJoint(leg_front_joint, fwd_leg_angle - 50, leg_max_force *2);
			
			//back leg
			rotateJoint(thigh_back_joint, 0, thigh_max_force *2);
			rotateJoint(leg_back_joint, -40, leg_max_force *2);
		}else{
			if (rightLegFwd){
				thigh_front_joint = thigh_L_joint;
				leg_front_joint = leg_L_joint;
				thigh_back_joint = thigh_R_joint;
				leg_back_joint = leg_R_joint;
			}else{
				thigh_front_joint = thigh_R_joint;
				leg_front_joint = leg_R_joint;
				thigh_back_joint = thigh_L_joint;
				leg_back_joint = leg_L_joint;
			}
			//front leg
			rotateJoint(thigh_front_joint, 60, thigh_max_force *2 );
			rotateJoint(leg_front_joint, -70, leg_max_force *2);
			
			//back leg
			rotateJoint(thigh_back_joint, -20, thigh_max_force *1);
			rotateJoint(leg_back_joint, -60, leg_max_force *2);
		}
	}
	/// <summary>
	/// The leg rightLegFwd names becomes the front one, then the flag flips and the pelvis gets a
	/// -1000 push along its local x. Clearing goingFwd also changes later tilt offsets and the
	/// crouch and punch poses.
	/// </summary>
	void _handleStepBack(){
		HingeJoint thigh_front_joint, leg_front_joint,thigh_back_joint, leg_back_joint;
		if (!rightLegFwd){
			thigh_front_joint = thigh_L_joint;
			leg_front_joint = leg_L_joint;
			thigh_back_joint = thigh_R_joint;
			leg_back_joint = leg_R_joint;
		}else{
			thigh_front_joint = thigh_R_joint;
			leg_front_joint = leg_R_joint;
			thigh_back_joint = thigh_L_joint;
			leg_back_joint = leg_L_joint;
		}
		
		goingFwd = false;
		rightLegFwd = !rightLegFwd;
		
		//front leg
		rotateJoint(thigh_front_joint, 10,thigh_max_force *2 );
		rotateJoint(leg_front_joint, 0, leg_max_force *2);
		
		//back leg
		rotateJoint(thigh_back_joint, -5, thigh_max_force *1);
		rotateJoint(leg_back_joint, -50, leg_max_force *2);
		
		pelvis.AddRelativeForce(-1000, 0, 0);
	}
	
	/// <summary>
	/// Swings the leg opposite rightLegFwd to the front, then flips the flag. A clamped tilt under
	/// -5 lifts the front thigh 10 degrees, so a tilt of -8 gives a target of 53.82.
	/// </summary>
	void _handleStepFwd(){
		HingeJoint thigh_front_joint, leg_front_joint,thigh_back_joint, leg_back_joint;
		float pelvicLowAngle = pelvisAngle < -5 ? 10 : 0;
		if (rightLegFwd){
			thigh_front_joint = thigh_L_joint;
			leg_front_joint = leg_L_joint;
			thigh_back_joint = thigh_R_joint;
			leg_back_joint = leg_R_joint;
		}else{
			thigh_front_joint = thigh_R_joint;
			leg_front_joint = leg_R_joint;
			thigh_back_joint = thigh_L_joint;
			leg_back_joint = leg_L_joint;
		}
		
		goingFwd = true;
		rightLegFwd = !rightLegFwd;
		
		//front leg
		rotateJoint(thigh_front_joint, fwd_thigh_angle + pelvicLowAngle, thigh_max_force );
		rotateJoint(leg_front_joint, fwd_leg_angle, leg_max_force);
		
		//back leg
		rotateJoint(thigh_back_joint, -10, thigh_max_force *1);
		rotateJoint(leg_back_joint, 0, leg_max_force *2);

		pelvis.AddRelativeForce(1000, 0, 0);
	}
}
