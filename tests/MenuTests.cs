/*
 * Checks the front end from boot through the news page, the controls page and level loading, along
 * with AudioManager's source pool and the UI widget helpers. Run.Boot and Run.ToNews bring up a
 * GameState, and Run.Click names a button by its text, image or style for the next frame to press.
 * Assertions then read the current state, the loaded level name, the drawn lines and the one-shots
 * on GameState's AudioSource. Analytics events are read from GA_Queue.items.
 */
using System.Linq;
using ELNEVEX;
using UnityEngine;
using Xunit;

public class MenuTests {
	static AudioSource Sound(GameState gameState) { return gameState.GetComponent<AudioSource>(); }

	[Fact]
	public void StartUpPlaysTheIntroThenTheNewsPage() {
		// The queue keeps earlier items, so only those added by this boot are compared.
		int queued = GA_Queue.items.Count;
		GameState gameState = Run.Boot();
		Assert.Same(gameState.state_intro, gameState.currentState);
		string[] events = GA_Queue.items.Skip(queued).Select(item => (string)item.fields["event_id"]).ToArray();
		Assert.Equal(new[] { "Platform: linux", "AppType:StandAlone" }, events);
		Engine.Step();
		Assert.True(Run.Drew("DrawTexture \"layer8\""));
		Assert.True(gameState.state_intro.audio.isPlaying);
		// The intro stays for about 6 s, then the news page takes over and the intro object is
		// deactivated.
		Engine.Run(5.9f);
		Assert.Same(gameState.state_intro, gameState.currentState);
		Engine.Run(0.2f);
		Assert.Same(gameState.state_news, gameState.currentState);
		Assert.False(gameState.state_intro.gameObject.activeSelf);
	}

	[Fact]
	public void NewsPageButtons() {
		GameState gameState = null;
		// Output is captured across all page changes, so the menu music must start exactly once.
		string output = Run.Output(() => {
			gameState = Run.ToNews();
			Assert.Same(gameState.state_news.mainMenuMusic, Sound(gameState).clip);
			Assert.True(Sound(gameState).isPlaying);
			int single = Engine.Drawn.IndexOf("LayoutLabel \"Single player\" Header");
			int multi = Engine.Drawn.IndexOf("LayoutLabel \"Local multiplayer\" Header");
			Assert.True(single >= 0 && multi > single);
			// Each header's buttons follow it in the frame list; the multiplayer level button sits
			// two lines below its header.
			Assert.Equal("LayoutButton \"Ready, Fight!\" LevelBtn", Engine.Drawn[single + 1]);
			Assert.Equal("LayoutButton \"Fight!\" LevelBtn", Engine.Drawn[multi + 2]);

			Run.Click("SoundTrackBtn");
			Run.Click("logo_sub");
			Run.Click("logo_alderix");
			Assert.Equal(new[] { "http://www.studio-a.example/downloads/soundtrack.zip", "http://www.studio-b.example", "http://www.studio-a.example" }, Engine.Opened);

			// The back button on the controls page returns to the news page within 0.1 s.
			Run.Click("ControlsBtn");
			Assert.Same(gameState.state_controls, gameState.currentState);
			Engine.Step();
			Assert.True(Run.Drew("Button \"Tap your nose here to move back\" LevelBtn"));
			Run.Click("Tap your nose here to move back");
			Engine.Run(0.1f);
			Assert.Same(gameState.state_news, gameState.currentState);

			// The count 2 presses the second button of the frame named WASD, and a load plays the
			// click sound at 0.1 volume.
			Run.Click("WASD", 2);
			Assert.Equal("Level_Sports_RUN_2P", Application.loadedLevelName);
			Assert.Same(gameState.state_inGame, gameState.currentState);
			Assert.Same(AudioManager.instance.clip_click, Sound(gameState).lastOneShot);
			Assert.Equal(0.1f, Sound(gameState).lastOneShotVolume);
		});
		Assert.Single(output.Split("\n"), line => line.Contains("play main menu music"));
	}

	[Fact]
	public void InGameDrawsTheWatermarkAndEscapeReturnsToTheNews() {
		GameState gameState = Run.ToNews();
		Run.Click("Disco Party");
		Assert.Equal("Level_Disco Party", Application.loadedLevelName);
		Engine.Step();
		Assert.True(Run.Drew("Label \"Super Ultra Drunk Fighting Arcade Simulator"));
		// Escape loads _empty, returns to the news page, and leaves P1 with no parent.
		Run.Press("Escape");
		Assert.Equal("_empty", Application.loadedLevelName);
		Assert.Same(gameState.state_news, gameState.currentState);
		Assert.Null(Scenes.level.p1.gameObject.transform.parent);
	}

	[Fact]
	public void UnknownStateKeepsTheCurrentPage() {
		GameState gameState = Run.ToNews();
		// State names are case-sensitive: ingame fails here while InGame works further down.
		string output = Run.Output(() => gameState.useState("ingame"));
		Assert.Contains("Error: Unknown state: ingame", output);
		Assert.Same(gameState.state_news, gameState.currentState);
		Assert.True(gameState.state_news.gameObject.activeInHierarchy);
	}

	[Fact]
	public void AudioManagerPoolAndOneShots() {
		GameState gameState = Run.ToNews();
		AudioManager audio = AudioManager.instance;
		AudioClip hit = new AudioClip("hit", 1);
		// The pool holds 64 sources. A one-shot on the news page plays on none of them, while in
		// game it does.
		Assert.Equal(64, audio.sources.Count);
		audio.playOneShot(hit, 1, 1, Vector3.zero);
		Assert.DoesNotContain(audio.sources, s => s.isPlaying);

		gameState.useState("InGame");
		// With lastUsedIndex at 62, the next one-shot takes source 63. After 63 more, all 64 are
		// busy, and a further clip is dropped rather than replacing one.
		audio.lastUsedIndex = 62;
		audio.playOneShot(hit, 0.7f, 1.2f, new Vector3(1, 2, 3));
		AudioSource played = audio.sources[63];
		Assert.True(played.isPlaying);
		Assert.Equal((0.7f, 1.2f, new Vector3(1, 2, 3)), (played.volume, played.pitch, played.transform.position));
		for (int i = 0; i < 63; i++) audio.playOneShot(hit, 1, 1, Vector3.zero);
		Assert.All(audio.sources, s => Assert.True(s.isPlaying));
		AudioClip dropped = new AudioClip("dropped", 1);
		audio.playOneShot(dropped, 1, 1, Vector3.zero);
		Assert.DoesNotContain(audio.sources, s => s.clip == dropped);

		// 2D one-shots scale by the volume setting: volume 1 gives 0.5 here, and 0.5 × 0.8 gives
		// 0.4.
		audio.playOneShot2D(hit, 1);
		Assert.Equal(0.5f, Sound(gameState).lastOneShotVolume);
		PlayerPrefs.SetFloat("volume", 0.8f);
		audio.playOneShot2D(hit, 0.5f);
		Assert.Equal(0.4f, Sound(gameState).lastOneShotVolume, 4);
		PlayerPrefs.SetFloat("volume", 0.5f);
		AudioManager.playInvalidAction();
		Assert.Equal((audio.clip_invalidAction, 0.5f), (Sound(gameState).lastOneShot, Sound(gameState).lastOneShotVolume));

		// A MusicSetter in the scene swaps GameState's music to its clip on the next frame.
		AudioClip music = new AudioClip("level music", 60);
		new GameObject("music").AddComponent<MusicSetter>().music = music;
		Engine.Step();
		Assert.Same(music, Sound(gameState).clip);
		Assert.True(Sound(gameState).isPlaying);
	}

	[Fact]
	public void UiWidgets() {
		GameState gameState = Run.ToNews();
		GuiProbe probe = new GameObject("probe").AddComponent<GuiProbe>();
		bool on = false, clicked = false;
		int val = 1;
		// The probe calls draw in its GUI pass, so the widgets are logged every frame.
		probe.draw = () => {
			clicked |= UI.LayoutButton("Go", "LevelBtn");
			UI.LayoutToggle(ref on, "Sound");
			UI.LayoutProgressbar("HP", 50, 100, true, false);
			UI.LayoutProgressbar("Kills", 1, 100, false, true);
			UI.Progressbar(new Rect(10, 10, 300, 20), "Ammo", 3, 12, false);
			val = UI.LayoutIntSelector("Rounds", val, 1, 3, "Off");
		};
		Engine.Step();
		Assert.True(Run.Drew("LayoutLabel \"Off\" IntSel Text"));
		Assert.True(Run.Drew("Label \"50%\" progress text"));
		// HP at half fills 49 px, and Ammo at 3/12 fills 24.5 px: a quarter of the same 98.
		Assert.True(Run.Drew("Label progress fg (1, 0, 49, 20)"));
		Assert.True(Run.Drew("Label \"1\" progress text"));
		Assert.True(Run.Drew("Label progress fg (1, 0, 5, 20)"));
		Assert.True(Run.Drew("Label \"3/12\" progress text"));
		Assert.True(Run.Drew("Label progress fg (151, 10, 24.5, 20)"));

		Run.Click("Go");
		Assert.True(clicked);
		Assert.Same(AudioManager.instance.clip_click, Sound(gameState).lastOneShot);
		// The toggle's button is found by its OFF style before the click and by its Sound text
		// after, flipping on and then off.
		Run.Click("Toggle OFF");
		Assert.True(on);
		Run.Click("Sound");
		Assert.False(on);

		// The selector stays between 1 and 3: Dec at 1 does nothing, and three Incs stop at 3.
		Run.Click("IntSel Dec");
		Assert.Equal(1, val);
		Run.Click("IntSel Inc");
		Run.Click("IntSel Inc");
		Run.Click("IntSel Inc");
		Assert.Equal(3, val);
		Assert.True(Run.Drew("LayoutLabel \"3\" IntSel Text"));
	}
}
