/*
 * Computer opponent that drives a Balancer by writing its PlayerInput flags each frame; the
 * balance flags still come from the arrow keys. It clears the step, punch and defend flags, then
 * sets them from timers and two distances: how far the pelvis sits ahead of the feet, and the x
 * gap between its head and the enemy's.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour {
	public PlayerInput inputs;
	public Balancer balancer;
	public float delta;
	
	float pelvisX;
	float avgFeetPos;
	
	float lastStepTime = 0;
	
	PlayerStatus pStatus;

	void OnEnable () {
		pStatus = GetComponent<PlayerStatus>();
	}
	
	// Use this for initialization
	void Start () {
		inputs.stepFwd = true;
	}
	
	public Balancer enemy;
	public float dist2Enemy;
	// Update is called once per frame
	void Update () {
		
		if (pStatus.HP == 0){return;}
		if (balancer.head_joint == null){return;}
		
		//Balance
		inputs.keyBalanceLeft = Input.GetKey(KeyCode.LeftArrow);
		inputs.keyBalanceRight = Input.GetKey(KeyCode.RightArrow);
		
		if (enemy.head_joint != null){
			dist2Enemy = balancer.head_joint.rigidbody.position.x - enemy.head_joint.rigidbody.position.x;
		}else{
			dist2Enemy = 100;
		}
		//compare pelvis pos to feet
		pelvisX = balancer.pelvis.position.x;
		avgFeetPos = (balancer.leg_L_joint.rigidbody.position.x + balancer.leg_R_joint.rigidbody.position.x)/2;
	
		delta = pelvisX - avgFeetPos;
		inputs.stepFwd = false;
		inputs.stepBack = false;
		inputs.punchA = false;
		inputs.defend = false;
		
		//chane dir
		float deltaTime = Time.realtimeSinceStartup - lastStepTime;
		// A pelvis more than 0.35 ahead of the feet triggers a step back, at most every 0.25 s.
		// After 2 s going back it steps forward again, and going forward ends after a random pause
		// of 3 to 9 whole seconds.
		if (delta > 0.35f  && deltaTime > 0.25f){
			inputs.stepBack = true;
			lastStepTime = Time.realtimeSinceStartup;
		}
		
		if (deltaTime > 2 && !balancer.goingFwd){
			inputs.stepFwd = true;	
			lastStepTime = Time.realtimeSinceStartup;
		}
		
		if (deltaTime > nextStancePause && balancer.goingFwd){
			inputs.stepBack = true;
			lastStepTime = Time.realtimeSinceStartup;
			nextStancePause = Random.Range(3,10);
		}
		
		
		//defend
		if (dist2Enemy < 2.5f){
			float sinceLastPunch = Time.realtimeSinceStartup - lastPunchTime;
			inputs.defend = sinceLastPunch > 0.15f;
			if (dist2Enemy < 1.5f && sinceLastPunch > nextPunchPause){
				inputs.defend = false;
				inputs.punchA = true;
				lastPunchTime = Time.realtimeSinceStartup;
				sinceLastPunch = 0;
				nextPunchPause = Random.Range(0.2f,1f);
			}
		}
		
	}
	private float lastPunchTime = 0;
	private float nextPunchPause = 0;
	private float nextStancePause = 0;
}
