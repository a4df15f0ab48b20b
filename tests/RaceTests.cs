/*
 * Drives the race levels and their helper components through the engine clock. One test follows a
 * level from countdown through a win to the next scene. Others check the two-player divider and a
 * second-player win, the slider's path over time, centre-of-mass and orientation setters, gizmo
 * and debug arrows, audio filter gain and peaks, and the post-processing material. Most tests
 * reach a level with Run.PickLevel, so each starts from a freshly booted game on the news page.
 */
using System.Reflection;
using BelreRix;
using ELNEVEX;
using UnityEngine;
using Xunit;

public class RaceTests {
	/// <summary>
	/// Builds a bare collider whose tag decides whether a goal trigger counts it as a player.
	/// </summary>
	static Collider Body(string tag) {
		GameObject go = new GameObject("body");
		go.tag = tag;
		return go.AddComponent<Collider>();
	}

	[Fact]
	public void RaceCountsDownAndTheFirstGoalWins() {
		// One player: no second goal, input held back until the countdown ends, and no divider
		// line drawn.
		Level level = Run.PickLevel("WASD");
		GameplayManager manager = level.gameplay;
		Assert.Null(level.p2Goal);
		Assert.True(level.p1.playerInput.inhibit);
		Assert.True(Run.Drew("Label \"0.00\" RoundTime (854, 0, 170, 50)"));
		Assert.False(Run.Drew("DrawTexture \"black\""));
		// The timeline is checked on both sides of each switch: START still holds at 0.95 s, READY
		// has begun by 1.05 s and still holds at 3.95 s, and GAME has begun by 4.05 s.
		Engine.Run(0.95f);
		Assert.Equal(GameplayManager.State.START, manager.state);
		Engine.Run(0.1f);
		Assert.Equal(GameplayManager.State.READY, manager.state);
		Assert.Same(manager.snd_ready, Run.LastSound());
		Assert.True(Run.Drew("DrawTexture \"tex_ready\""));
		Engine.Run(2.9f);
		Assert.Equal(GameplayManager.State.READY, manager.state);
		Assert.True(Run.Drew("Label \"0.00\" RoundTime"));
		Engine.Run(0.1f);
		Assert.Equal(GameplayManager.State.GAME, manager.state);
		Assert.Same(manager.snd_fight, Run.LastSound());
		Assert.False(level.p1.playerInput.inhibit);
		// The clock counts from the start of GAME, so after one more second its label begins
		// "1.0".
		Engine.Run(1);
		Assert.True(Run.Drew("Label \"1.0"));

		// An untagged body entering the goal leaves the round running; only the "Player" tag ends
		// it.
		level.p1Goal.gameObject.SendMessage("OnTriggerEnter", Body("Untagged"), SendMessageOptions.DontRequireReceiver);
		Engine.Step();
		Assert.Equal(GameplayManager.State.GAME, manager.state);
		level.p1Goal.gameObject.SendMessage("OnTriggerEnter", Body("Player"), SendMessageOptions.DontRequireReceiver);
		Engine.Step();
		Assert.Equal(GameplayManager.State.END, manager.state);
		Assert.Same(manager.snd_p1Wins, Run.LastSound());
		Assert.True(Run.Drew("DrawTexture \"tex_p1Wins\""));
		// The round time drawn at the moment of winning must still be drawn 4.9 s later, so the
		// clock stops at the win.
		string clock = Engine.Drawn.Find(line => line.Contains("RoundTime"));
		Engine.Run(4.9f);
		Assert.Contains(clock, Engine.Drawn);
		Assert.Same(level, Scenes.level);
		// Between 4.9 and 5.1 s after the win, Scenes.level is replaced by a new Level and the
		// loaded scene is the one-player run level.
		Engine.Run(0.2f);
		Assert.NotSame(level, Scenes.level);
		Assert.Equal("Level_Sports_RUN_1P", Application.loadedLevelName);
	}

	[Fact]
	public void TwoPlayerRaceDrawsTheLineAndPlayerTwoCanWin() {
		// The second button of that name opens the two-player jump level, whose screen is split by
		// a black bar 10 pixels high at y 379 across the full 1024 width.
		Level level = Run.PickLevel("B O U N C E", 2);
		Assert.Equal("Level_Sports_JUMP_2P", Application.loadedLevelName);
		Assert.True(Run.Drew("DrawTexture \"black\" (0, 379, 1024, 10)"));
		Engine.Run(4.1f);
		Assert.False(level.p2.playerInput.inhibit);
		level.p2Goal.gameObject.SendMessage("OnTriggerEnter", Body("Player"), SendMessageOptions.DontRequireReceiver);
		Engine.Step();
		Assert.Same(level.gameplay.snd_p2Wins, Run.LastSound());
		// Player two's goal ends the round with the player-two sound while player one's goal stays
		// untriggered.
		Assert.False(level.p1Goal.triggered);
	}

	[Fact]
	public void SliderHoldsMovesHoldsAndReturns() {
		ObjectSlider slider = Run.PickLevel("WASD").slider;
		float start = Time.timeSinceLevelLoad;
		// Sample times in seconds from level start, paired with expected heights: 0 at 0.5 s, 1.5
		// at 2 s, 3 at 3.5 s, back through 1.5 to 0 at 6.5 s. Each step runs only the gap to the
		// next mark, and x must stay at 5.
		float[] times = { 0.5f, 2, 3.5f, 5, 6.5f };
		float[] heights = { 0, 1.5f, 3, 1.5f, 0 };
		for (int i = 0; i < times.Length; i++) {
			Engine.Run(times[i] - (Time.timeSinceLevelLoad - start));
			Engine.Call(slider, "FixedUpdate");
			Assert.Equal(heights[i], slider.transform.position.y, 1);
			Assert.Equal(5, slider.transform.position.x, 3);
		}
		// While running is false, 2.5 s pass with the slider still at 0; 2 s after it is restarted
		// it is at 1.5 again.
		slider.running = false;
		Engine.Run(2.5f);
		Assert.Equal(0, slider.transform.position.y, 3);
		slider.running = true;
		Engine.Run(2);
		Engine.Call(slider, "FixedUpdate");
		Assert.Equal(1.5f, slider.transform.position.y, 1);
	}

	[Fact]
	public void CentreOfMassAndOrientationFollowTheirSettings() {
		Level level = Run.PickLevel("WASD");
		COMSetter com = level.p1.pelvis.GetComponent<COMSetter>();
		// The pelvis starts with its centre of mass at (0, -0.1, 0), and a new local position of
		// comPos shows up within 0.05 s.
		Engine.Run(0.1f);
		Assert.Equal(new Vector3(0, -0.1f, 0), level.p1.pelvis.centerOfMass);
		com.comPos.localPosition = new Vector3(0.2f, 0, 0);
		Engine.Run(0.05f);
		Assert.Equal(new Vector3(0.2f, 0, 0), level.p1.pelvis.centerOfMass);

		GameObject parent = new GameObject("spinner");
		GameObject lamp = new GameObject("lamp");
		lamp.transform.parent = parent.transform;
		// The lamp's world rotation must stay at (0, 90, 0) however its parent is turned.
		lamp.AddComponent<KeepOrientation>().worldSpaceRotation = new Vector3(0, 90, 0);
		parent.transform.rotation = Quaternion.Euler(30, 10, 45);
		Engine.Run(0.05f);
		Assert.Equal(new Vector3(0, 90, 0), lamp.transform.eulerAngles);
	}

	[Fact]
	public void ArrowsDrawShaftAndHead() {
		Gizmos.rays.Clear();
		// One arrow is three rays: the shaft from the start along the given vector, then two head
		// rays from its tip. For a shaft along +z these point back at 20 degrees either side, here
		// with unit length.
		DrawArrow.ForGizmo(new Vector3(1, 0, 0), new Vector3(0, 0, 2));
		Assert.Equal(3, Gizmos.rays.Count);
		Assert.Equal((new Vector3(1, 0, 0), new Vector3(0, 0, 2)), (Gizmos.rays[0].origin, Gizmos.rays[0].direction));
		float sin = Mathf.Abs((float)System.Math.Sin(20 * Mathf.Deg2Rad)), cos = (float)System.Math.Cos(20 * Mathf.Deg2Rad);
		Assert.Equal((new Vector3(1, 0, 2), new Vector3(-sin, 0, -cos)), (Gizmos.rays[1].origin, Gizmos.rays[1].direction));
		Assert.Equal((new Vector3(1, 0, 2), new Vector3(sin, 0, -cos)), (Gizmos.rays[2].origin, Gizmos.rays[2].direction));
		// Rays from a second call follow the first three, so index 5 is that call's last head ray,
		// drawn in the colour given.
		DrawArrow.ForGizmo(Vector3.zero, new Vector3(0, 0, 1), Color.black);
		Assert.Equal(Color.black, Gizmos.rays[5].color);

		Debug.rays.Clear();
		DrawArrow.ForDebug(Vector3.zero, new Vector3(3, 0, 0));
		DrawArrow.ForDebug(Vector3.zero, new Vector3(3, 0, 0), Color.grey);
		// Two debug arrows give six rays; for a shaft along +x the first head ray points back and
		// toward +z, and the colour is white when none is given.
		Assert.Equal(6, Debug.rays.Count);
		Assert.Equal(new Vector3(3, 0, 0), Debug.rays[1].origin);
		Assert.Equal(new Vector3(-cos, 0, sin), Debug.rays[1].direction);
		Assert.Equal((Color.white, Color.grey), (Debug.rays[2].color, Debug.rays[5].color));
	}

	[Fact]
	public void AudioFiltersScaleAndFollowThePeak() {
		Engine.Reset();
		GameObject go = new GameObject("sfx");
		SFXAudioFilter filter = go.AddComponent<SFXAudioFilter>();
		Amplifier amplifier = go.AddComponent<Amplifier>();
		Assert.False(filter.useGUILayout);
		// At volume 0.5 the samples are halved, and both peaks take the largest magnitude, 0.8 ×
		// 0.5 = 0.4.
		filter._volume = 0.5f;
		float[] data = { 0.2f, -0.8f, 0.6f, 0.1f };
		Engine.Call(filter, "OnAudioFilterRead", data, 2);
		Assert.Equal(new[] { 0.1f, -0.4f, 0.3f, 0.05f }, data);
		Assert.Equal((0.4f, 0.4f), (filter._peak, filter._peakSlow));
		// A quieter block scales to at most 0.1, yet the fast peak only falls to 0.38 and the slow
		// peak keeps 0.4.
		Engine.Call(filter, "OnAudioFilterRead", new[] { 0.2f, 0.1f }, 2);
		Assert.Equal(0.38f, filter._peak, 5);
		Assert.Equal(0.4f, filter._peakSlow);

		// Gain 2 doubles the samples and sets the private slow peak to the new largest value, 0.5.
		amplifier._volume = 2;
		data = new[] { 0.25f, 0.1f };
		Engine.Call(amplifier, "OnAudioFilterRead", data, 2);
		Assert.Equal(new[] { 0.5f, 0.2f }, data);
		Assert.Equal(0.5f, typeof(Amplifier).GetField("_peakSlow", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(amplifier));
	}

	[Fact]
	public void PostEffectPushesSettingsAndBlits() {
		Engine.Reset();
		SG_PostProc effect = new GameObject("camera").AddComponent<SG_PostProc>();
		effect.shader = new Shader { name = "SG PostProc" };
		effect.currentSettings = new SG_PostProc.PPSettings { saturation = 0.3f, tint = Color.grey, in_black = 0.1f, in_white = 0.9f };
		RenderTexture source = new RenderTexture(1024, 768, 24), destination = new RenderTexture(1024, 768, 24);
		// The effect must draw from source to destination with a material on its own shader,
		// carrying saturation, tint and both input levels.
		Engine.Call(effect, "OnRenderImage", source, destination);
		Material material = Graphics.lastMaterial;
		Assert.Same(effect.shader, material.shader);
		Assert.Equal((0.3f, Color.grey, 0.1f, 0.9f), (material.GetFloat("_Saturation"), material.GetColor("_Tint"), material.GetFloat("in_black"), material.GetFloat("in_white")));
		Assert.Equal((source, destination), (Graphics.lastSource, Graphics.lastDestination));
	}
}
