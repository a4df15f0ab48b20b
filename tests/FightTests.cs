/*
 * Drives whole fights through the simulated engine. Each test picks a level by its menu button
 * with Run.PickLevel, advances time with Engine.Run or Engine.Step, and checks round state,
 * sounds, joint springs, rigidbody forces and the GUI lines the frame recorded. Collisions are
 * delivered with SendMessage and hand-built Collision values. Several tests first run 3.1 s, which
 * the round test shows is past the READY and FIGHT cues, so input is no longer inhibited by then.
 */
using System.Collections.Generic;
using ELNEVEX;
using UnityEngine;
using Xunit;

public class FightTests {
	static PlayerStatus Status(Balancer b) { return b.GetComponent<PlayerStatus>(); }
	static JointSpring Spring(HingeJoint joint) { return joint.spring; }

	/// <summary>
	/// Builds a hit on struck at the given speed along z, with one contact on struck's collider,
	/// facing -x, at its position.
	/// </summary>
	static Collision Hit(Component struck, float speed) {
		return new Collision {
			relativeVelocity = new Vector3(0, 0, speed),
			contacts = new[] { new ContactPoint { otherCollider = struck.GetComponent<Collider>(), normal = new Vector3(-1, 0, 0), point = struck.transform.position } }
		};
	}

	[Fact]
	public void RoundCountsDownFightsAndReloads() {
		Level level = Run.PickLevel("Fight!");
		RoundTimer timer = level.roundTimer;
		// One frame has already passed inside PickLevel, so seconds is 93 less one frame, yet the
		// label reads 90.
		Assert.Equal(93 - Engine.frameTime, timer.seconds, 3);
		Assert.True(level.p1.playerInput.inhibit && level.p2.playerInput.inhibit);
		Assert.True(Run.Drew("Label \"90\" RoundTime"));
		// At 1.1 s the READY cue and sound are up; 2 s later FIGHT releases both players' input.
		Engine.Run(1.1f);
		Assert.Equal((RoundTimer.State.READY, timer.snd_ready), (timer.state, Run.LastSound()));
		Assert.True(Run.Drew("DrawTexture \"tex_ready\""));
		Engine.Run(2);
		Assert.Equal((RoundTimer.State.FIGHT, timer.snd_fight), (timer.state, Run.LastSound()));
		Assert.True(Run.Drew("DrawTexture \"tex_fight\""));
		Assert.False(level.p1.playerInput.inhibit || level.p2.playerInput.inhibit);
		Engine.Run(1.5f);
		// By now 4.6 s of round time have passed and the label reads 88.
		Assert.True(Run.Drew("Label \"88\" RoundTime"));

		// A knockout ends the round on the very next frame, with P1's win sound.
		Status(level.p2).HP = 0;
		Engine.Step();
		Assert.Equal((RoundTimer.State.END, timer.snd_p1win), (timer.state, Run.LastSound()));
		float frozen = timer.seconds;
		Assert.True(Run.Drew("DrawTexture \"tex_p1Win\""));
		// The timer stays frozen after END, and the level reloads between 4.9 and 5.1 s later.
		Engine.Run(4.9f);
		Assert.Equal(frozen, timer.seconds);
		Assert.Same(level, Scenes.level);
		Engine.Run(0.2f);
		Assert.NotSame(level, Scenes.level);
		Assert.Equal("Level_Ring_02_night_2P", Application.loadedLevelName);

		// The reloaded level has its own timer. Setting seconds to 0 after the 3.5 s intro gives a
		// timeout that keeps seconds at 0.
		timer = Scenes.level.roundTimer;
		Engine.Run(3.5f);
		timer.seconds = 0;
		Engine.Step();
		Assert.Equal((RoundTimer.State.END, timer.snd_timeout, 0f), (timer.state, Run.LastSound(), timer.seconds));
		Assert.True(Run.Drew("DrawTexture \"tex_timeout\""));
		// A knockout after the timeout changes nothing: the timeout sound is still the last one
		// heard.
		Status(Scenes.level.p1).HP = 0;
		Engine.Step();
		Assert.Equal(timer.snd_timeout, Run.LastSound());
		Engine.Run(5.1f);
		// After the next reload, P1 of the new level starts again at 100 HP.
		Assert.Equal(100, Status(Scenes.level.p1).HP);
	}

	[Fact]
	public void FighterPosesFromInput() {
		Level level = Run.PickLevel("Fight!");
		Balancer p1 = level.p1;
		// During the intro input is inhibited, so a punch leaves the left arm's spring at 0.
		Run.Press("P1 - Punch");
		Assert.Equal(0, Spring(p1.arm_L_joint).spring);
		Engine.Run(3.1f);

		// Punches alternate arms. The first drives the left arm to 110 with spring 5000 while the
		// right arm rests at 0 with spring 500; the second gives the right arm 5000.
		Run.Press("P1 - Punch");
		Assert.Equal((110f, 5000f), (Spring(p1.arm_L_joint).targetPosition, Spring(p1.arm_L_joint).spring));
		Assert.Equal((0f, 500f), (Spring(p1.arm_R_joint).targetPosition, Spring(p1.arm_R_joint).spring));
		Assert.True(p1.wrist_R_joint.useSpring);
		Run.Press("P1 - Punch");
		Assert.Equal(5000f, Spring(p1.arm_R_joint).spring);
		// The punch spring decays each frame: 5000 becomes 4600 after one step.
		Engine.Step();
		Assert.Equal(5000f * 0.92f, Spring(p1.arm_R_joint).spring, 1);

		Engine.Hold("P1 - Defend");
		Engine.Run(0.1f);
		// Holding Defend sets the right arm to 100, and the left to 80 with spring 1000.
		Assert.Equal((100f, 80f, 1000f), (Spring(p1.arm_R_joint).targetPosition, Spring(p1.arm_L_joint).targetPosition, Spring(p1.arm_L_joint).spring));
		Engine.Release("P1 - Defend");

		// Down crouches: right thigh to 83.82 with spring 400, left leg to -40.
		Run.Press("P1 - Down");
		Assert.Equal((83.82f, 400f), (Spring(p1.thigh_R_joint).targetPosition, Spring(p1.thigh_R_joint).spring));
		Assert.Equal(-40f, Spring(p1.leg_L_joint).targetPosition);

		// For P1, Right pushes the pelvis +1000 on x and sets the left thigh to 43.82; Left flips
		// rightLegFwd back and the x force reads 0.
		Run.Press("P1 - Right");
		Assert.False(p1.rightLegFwd);
		Assert.Equal(43.82f, Spring(p1.thigh_L_joint).targetPosition);
		Assert.Equal(1000f, p1.pelvis.force.x, 2);
		Run.Press("P1 - Left");
		Assert.True(p1.rightLegFwd);
		Assert.False(p1.goingFwd);
		Assert.Equal(0f, p1.pelvis.force.x, 2);

		// The same key on P2 pushes the other way, -1000 on x.
		Run.Press("P2 - Right");
		Assert.Equal(-1000f, level.p2.pelvis.force.x, 2);

		// Two seconds later the punch spring is off again; with head_joint null a new punch does
		// not turn it back on.
		Engine.Run(2);
		Assert.False(p1.arm_L_joint.useSpring);
		p1.head_joint = null;
		Run.Press("P1 - Punch");
		Assert.False(p1.arm_L_joint.useSpring);
	}

	[Fact]
	public void FighterKeepsBalanceUntilItFalls() {
		Level level = Run.PickLevel("Fight!");
		Balancer p1 = level.p1;
		Engine.Run(3.1f);
		Assert.True(p1.chest_joint.useSpring && p1.leg_L_joint.useSpring && p1.head_joint.useSpring);

		// A 10 degree tilt adds -24000 to the pelvis torque's z (12 × 2000), and 47 degrees adds
		// -70000 (35 × 2000). The push is not in proportion to the tilt, and HP is untouched.
		p1.pelvis.rotation = Quaternion.Euler(0, 0, 10);
		Vector3 before = p1.pelvis.torque;
		Engine.Call(p1, "FixedUpdate");
		Assert.Equal(-12 * 2000f, (p1.pelvis.torque - before).z, 0);
		p1.pelvis.rotation = Quaternion.Euler(0, 0, 47);
		before = p1.pelvis.torque;
		Engine.Call(p1, "FixedUpdate");
		Assert.Equal(-35 * 2000f, (p1.pelvis.torque - before).z, 0);
		Assert.Equal(100, Status(p1).HP);

		// At 60 degrees the fighter falls: springs go slack, the arm and wrist take -30 and 40,
		// and HP falls to 50 after half of the 1 s autoGetUpTime.
		p1.autoGetUpTime = 1;
		p1.pelvis.rotation = Quaternion.Euler(0, 0, 60);
		Engine.Run(0.5f);
		Assert.False(p1.chest_joint.useSpring || p1.thigh_R_joint.useSpring || p1.head_joint.useSpring);
		Assert.Equal((-30f, 40f), (Spring(p1.arm_R_joint).targetPosition, Spring(p1.wrist_L_joint).targetPosition));
		Assert.Equal(50, Status(p1).HP, 0);
		// While down, upward force on the head and chest keeps growing. Once HP reaches 0, the
		// round goes to P2.
		float lifted = p1.head_joint.rigidbody.force.y;
		Engine.Run(1);
		Assert.Equal(0, Status(p1).HP);
		Assert.True(p1.head_joint.rigidbody.force.y > lifted && p1.chest_joint.rigidbody.force.y > 0);
		Assert.Equal(level.roundTimer.snd_p2win, Run.LastSound());

		Balancer p2 = level.p2;
		// P2 is turned 180 degrees about y, so a -60 tilt on z throws its right arm to 40, with
		// spring 300 decayed once to 276.
		p2.pelvis.rotation = Quaternion.Euler(0, 180, -60);
		Engine.Call(p2, "FixedUpdate");
		Assert.Equal((40f, 300 * 0.92f), (Spring(p2.arm_R_joint).targetPosition, Spring(p2.arm_R_joint).spring));
	}

	[Fact]
	public void EnemyAiDefendsPunchesAndSteps() {
		// Ready, Fight! is the single-player level, so P2 carries an EnemyAI.
		Level level = Run.PickLevel("Ready, Fight!");
		EnemyAI ai = level.p2.GetComponent<EnemyAI>();
		Assert.True(ai.inputs.stepBack && ai.inputs.punchA);
		List<float> punches = new List<float> { Time.time };
		float stepBack = Time.time;
		// Until the AI steps forward, P2 never goes forward. Each frame it is punching, defending,
		// or within 0.16 s of its last punch.
		while (!ai.inputs.stepFwd) {
			Engine.Step();
			Assert.False(level.p2.goingFwd);
			if (ai.inputs.punchA) punches.Add(Time.time);
			else Assert.True(ai.inputs.defend || Time.time - punches[punches.Count - 1] <= 0.16f);
		}
		// The step back lasts about 2 s, and punches come 0.2 to 1.02 s apart.
		Assert.Equal(2, Time.time - stepBack, 1);
		Assert.True(punches.Count >= 2);
		for (int i = 1; i < punches.Count; i++) Assert.InRange(punches[i] - punches[i - 1], 0.2f, 1.02f);
		float forward = Time.time;
		do Engine.Step(); while (!ai.inputs.stepBack);
		// The forward phase lasts between 3 and 9.1 s before the next step back.
		Assert.InRange(Time.time - forward, 3, 9.1f);

		// With P2's pelvis moved to x -0.5, the AI steps back within 0.25 to 0.27 s, and delta
		// exceeds 0.35.
		level.p2.pelvis.transform.localPosition = new Vector3(-0.5f, 1, 0);
		float back = Time.time;
		do Engine.Step(); while (!ai.inputs.stepBack && !ai.inputs.stepFwd);
		Assert.True(ai.inputs.stepBack && ai.delta > 0.35f);
		Assert.InRange(Time.time - back, 0.25f, 0.27f);

		// With P1 at x -3 the AI measures 3.7 and neither defends nor punches.
		level.p1.transform.position = new Vector3(-3, 0, 0);
		Engine.Run(0.2f);
		Assert.Equal(3.7f, ai.dist2Enemy, 2);
		Assert.False(ai.inputs.defend || ai.inputs.punchA);

		// Once P2 is down, dist2Enemy stays at 3.7 even after P1 moves close.
		level.p2.GetComponent<PlayerStatus>().HP = 0;
		level.p1.transform.position = new Vector3(-0.7f, 0, 0);
		Engine.Run(0.5f);
		Assert.Equal(3.7f, ai.dist2Enemy, 2);
	}

	[Fact]
	public void HudFollowsHpAndInput() {
		Level level = Run.PickLevel("Fight!");
		Engine.Run(3.1f);
		Status(level.p1).HP = 50;
		Status(level.p2).HP = 25;
		Run.Press("P1 - Punch");
		// Both bars scale a 295 px width: 147.5 at half HP, and 73.75, printed 73.8, at a quarter.
		// P2's bar starts at 788.3, so it ends at 862.
		Assert.True(Run.Drew("Label hpBar (162, 5, 147.5, 20)"));
		Assert.True(Run.Drew("Label hpBar (788.3, 5, 73.8, 20)"));
		// P1's A lamp lights on the punch and P2's stays off. It is still lit at 0.08 s and off by
		// 0.13 s.
		Assert.True(Run.Drew("Label \"A\" InputBtnOn (67, 733, 16, 16)"));
		Assert.True(Run.Drew("Label \"A\" InputBtnOff (986, 733, 16, 16)"));
		Engine.Run(0.08f);
		Assert.True(Run.Drew("Label \"A\" InputBtnOn (67, 733, 16, 16)"));
		Engine.Run(0.05f);
		Assert.True(Run.Drew("Label \"A\" InputBtnOff (67, 733, 16, 16)"));
	}

	[Fact]
	public void HitsSoundPushAndHurt() {
		Level level = Run.PickLevel("Fight!");
		Engine.Run(3.1f);
		GameObject fist = level.p1.wrist_R_joint.gameObject;
		HingeJoint head = level.p2.head_joint;
		// A head hit at speed 15 plays at volume 1, takes 5 HP and pushes the head with 500 on x.
		// The same hit again at once does no damage.
		fist.SendMessage("OnCollisionEnter", Hit(head, 15), SendMessageOptions.DontRequireReceiver);
		Assert.True(fist.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(1, fist.GetComponent<AudioSource>().volume);
		Assert.Equal(95, Status(level.p2).HP, 3);
		Assert.Equal(500, head.rigidbody.force.x, 3);
		fist.SendMessage("OnCollisionEnter", Hit(head, 15), SendMessageOptions.DontRequireReceiver);
		Assert.Equal(95, Status(level.p2).HP, 3);

		// Half a second on, a chest hit at 2.5 plays at 0.25 volume and costs 2 × 2.5 / 30 HP.
		Engine.Run(0.5f);
		fist.SendMessage("OnCollisionEnter", Hit(level.p2.chest_joint, 2.5f), SendMessageOptions.DontRequireReceiver);
		Assert.Equal(0.25f, fist.GetComponent<AudioSource>().volume, 3);
		Assert.Equal(95 - 2 * 2.5f / 30, Status(level.p2).HP, 3);

		Engine.Run(0.5f);
		fist.GetComponent<AudioSource>().Stop();
		GameObject prop = new GameObject("prop");
		prop.AddComponent<Collider>();
		// Striking an object that belongs to no fighter plays no sound.
		fist.SendMessage("OnCollisionEnter", Hit(prop.transform, 30), SendMessageOptions.DontRequireReceiver);
		Assert.False(fist.GetComponent<AudioSource>().isPlaying);

		// The wrecking ball adds 50000 upward to a fighter's head body, and nothing to the prop's
		// own rigidbody.
		ApplyForceCollider ball = new GameObject("wrecking ball").AddComponent<ApplyForceCollider>();
		Rigidbody body = level.p1.head_joint.rigidbody;
		float lift = body.force.y;
		ball.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = body.GetComponent<Collider>(), rigidbody = body }, SendMessageOptions.DontRequireReceiver);
		Assert.Equal(lift + 50000, body.force.y);
		Rigidbody loose = prop.AddComponent<Rigidbody>();
		ball.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = prop.GetComponent<Collider>(), rigidbody = loose }, SendMessageOptions.DontRequireReceiver);
		Assert.Equal(Vector3.zero, loose.force);
	}

	[Fact]
	public void CameraFollowsBothFightersAndF5Reloads() {
		Level level = Run.PickLevel("Fight!");
		Transform camera = level.sideCamera.transform;
		Engine.Run(5);
		// After 5 s the camera rests at (0, 2.5, -8), looking along (0, -1, 8).
		Assert.Equal(new Vector3(0, 2.5f, -8), camera.position);
		Vector3 forward = camera.rotation * new Vector3(0, 0, 1);
		Assert.Equal(new Vector3(0, -1, 8).normalized, forward);

		// Moving P1's pelvis to (-2.7, 3, 0) brings the camera to x -0.1 and y 2.55 in one
		// FixedUpdate, while z stays at -8.
		level.p1.pelvis.position = new Vector3(-2.7f, 3, 0);
		Engine.Call(level.sideCamera, "FixedUpdate");
		Assert.Equal(-0.1f, camera.position.x, 3);
		Assert.Equal(2.5f + 0.05f * 2 / 2, camera.position.y, 3);
		Assert.Equal(-8, camera.position.z);

		// Holding F5 for a few frames reloads the same ring level.
		Engine.Hold("F5");
		Engine.Run(0.05f);
		Engine.Release("F5");
		Assert.NotSame(level, Scenes.level);
		Assert.Equal("Level_Ring_02_night_2P", Application.loadedLevelName);
	}

	[Fact]
	public void PewVoicePlaysEveryFiveToFourteenSeconds() {
		List<float> times = new List<float>();
		AudioSource voice = Run.PickLevel("Fight!").voice.audio;
		AudioClip clip = null;
		// Runs 3600 steps and records the time each new voice clip starts. The bounds 4.99 and
		// 14.1 give 5 to 14 s gaps room for frame rounding.
		for (int i = 0; i < 60 * 60; i++) {
			Engine.Step();
			if (voice.isPlaying && voice.clip != clip) times.Add(Time.timeSinceLevelLoad);
			clip = voice.isPlaying ? voice.clip : null;
		}
		Assert.InRange(times.Count, 4, 12);
		Assert.InRange(times[0], 4.99f, 14.1f);
		for (int i = 1; i < times.Count; i++) Assert.InRange(times[i] - times[i - 1], 4.99f, 14.1f);
	}
}
