// The engine's part of the start: builds the main scene and each level's objects in code, as the scenes
// would, with every field the scripts read set and blank placeholder textures and clips.
using System.Collections;
using BelreRix;
using ELNEVEX;
using UnityEngine;

/// <summary>
/// The objects of the level built last, for a run that plays the physics engine's part.
/// </summary>
public class Level {
	public Balancer p1, p2;
	public GoalTrigger p1Goal, p2Goal;
	public RoundTimer roundTimer;
	public GameplayManager gameplay;
	public SideCamera sideCamera;
	public RandomPewVoice voice;
	public ObjectSlider slider;
}

/// <summary>
/// The intro animation: its start event at once, its end event after its length.
/// </summary>
public class IntroAnimation : MonoBehaviour {
	public float length = 6;

	IEnumerator Start() {
		gameObject.SendMessage("onAnimStart");
		yield return new WaitForSeconds(length);
		gameObject.SendMessage("onAnimEnd");
	}
}

public static class Scenes {
	public static Level level;
	static GUISkin skin = new GUISkin { name = "GameSkin" };

	public static GameState Boot() {
		Engine.LevelBuilder = BuildLevel;
		return BuildMain();
	}

	static Texture2D Tex(string name, int width = 64, int height = 64) { return new Texture2D(width, height) { name = name }; }

	static AudioClip Clip(string name, float length = 1) { return new AudioClip(name, length); }

	static GameObject Child(GameObject parent, string name, float x, float y) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	static T State<T>(GameObject root, string name) where T : MonoBehaviour, new() {
		GameObject go = Child(root, name, 0, 0);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	public static GameState BuildMain() {
		GameObject root = new GameObject("GameState");
		root.SetActive(false);
		root.AddComponent<AudioSource>();
		GameState gameState = root.AddComponent<GameState>();
		root.AddComponent<MusicManager>();
		AudioManager audioManager = root.AddComponent<AudioManager>();
		audioManager.clip_click = Clip("click", 0.2f);
		audioManager.clip_invalidAction = Clip("invalid action", 0.3f);
		gameState.whiteTex = Tex("white");
		gameState.newsData = new NewsData();

		IntroState intro = State<IntroState>(root, "Intro");
		intro.guiSkin = skin;
		intro.whiteTex = gameState.whiteTex;
		intro.blackTex = Tex("black");
		intro.layer0 = Tex("layer0", 960, 640);
		intro.layer1 = Tex("layer1", 960, 640);
		intro.layer2 = Tex("layer2", 960, 640);
		intro.layer3 = Tex("layer3", 960, 640);
		intro.layer4 = Tex("layer4", 960, 640);
		intro.layer5 = Tex("layer5", 960, 640);
		intro.layer6 = Tex("layer6", 960, 640);
		intro.layer7 = Tex("layer7", 960, 640);
		intro.layer8 = Tex("layer8", 960, 640);
		intro.alpha1 = intro.alpha2 = intro.alpha3 = intro.alpha4 = 1;
		intro.alpha5 = intro.alpha6 = intro.alpha7 = intro.alpha8 = 1;
		IntroAnimation animation = intro.gameObject.AddComponent<IntroAnimation>();
		intro.gameObject.AddComponent<AudioSource>().clip = Clip("intro", animation.length);

		NewsState news = State<NewsState>(root, "News");
		news.guiSkin = skin;
		news.characters = Tex("characters");
		news.gameState = gameState;
		news.blackTex = intro.blackTex;
		news.mainMenuMusic = Clip("main menu music", 120);
		news.background = Tex("news background", 960, 640);
		news.logo_sub = Tex("logo_sub", 120, 60);
		news.logo_alderix = Tex("logo_alderix", 120, 60);

		InGameState inGame = State<InGameState>(root, "InGame");
		inGame.guiSkin = skin;
		inGame._gameState = gameState;
		inGame.allWhiteTex = gameState.whiteTex;
		inGame._watermark = inGame.gameObject.AddComponent<Watermark>();
		inGame._watermark.style_website = "Website";

		ControlsState controls = State<ControlsState>(root, "Controls");
		controls.guiSkin = skin;
		controls.gameState = gameState;
		controls.blackTex = intro.blackTex;
		controls.background = Tex("controls background", 960, 640);

		gameState.state_intro = intro;
		gameState.state_news = news;
		gameState.state_inGame = inGame;
		gameState.state_controls = controls;
		root.SetActive(true);
		return gameState;
	}

	/// <summary>
	/// "_empty" is the empty scene; a level whose name has "Sports" is a race, any other a fight; a name
	/// ending in 2P has two players.
	/// </summary>
	public static void BuildLevel(string name) {
		if (name == "_empty") return;
		bool twoPlayers = name.EndsWith("2P");
		level = new Level();
		if (name.Contains("Sports")) BuildRace(twoPlayers);
		else BuildFight(twoPlayers);
	}

	static void BuildFight(bool twoPlayers) {
		level.p1 = Fighter("Player 1", new Vector3(-0.7f, 0, 0), true, true, false);
		level.p2 = Fighter("Player 2", new Vector3(0.7f, 0, 0), false, false, true);
		level.p1.dieFalling = level.p2.dieFalling = true;
		if (!twoPlayers) {
			level.p2.playerInput.enabled = false;
			EnemyAI ai = level.p2.gameObject.AddComponent<EnemyAI>();
			ai.inputs = level.p2.playerInput;
			ai.balancer = level.p2;
			ai.enemy = level.p1;
		}

		GameObject go = new GameObject("RoundTimer");
		go.SetActive(false);
		RoundTimer timer = level.roundTimer = go.AddComponent<RoundTimer>();
		timer.skin = skin;
		timer.p1Status = level.p1.GetComponent<PlayerStatus>();
		timer.p2Status = level.p2.GetComponent<PlayerStatus>();
		timer.snd_ready = Clip("ready");
		timer.snd_fight = Clip("fight");
		timer.snd_timeout = Clip("timeout");
		timer.snd_p1win = Clip("p1 wins");
		timer.snd_p2win = Clip("p2 wins");
		timer.tex_ready = Tex("tex_ready", 256, 64);
		timer.tex_fight = Tex("tex_fight", 256, 64);
		timer.tex_timeout = Tex("tex_timeout", 256, 64);
		timer.tex_p1Win = Tex("tex_p1Win", 256, 64);
		timer.tex_p2Win = Tex("tex_p2Win", 256, 64);

		GameObject voice = new GameObject("Pew voice");
		voice.SetActive(false);
		voice.AddComponent<AudioSource>();
		level.voice = voice.AddComponent<RandomPewVoice>();
		level.voice.clips = new AudioClip[] { Clip("pew 1"), Clip("pew 2"), Clip("pew 3") };

		Camera(level.p2);
		go.SetActive(true);
		voice.SetActive(true);
		Activate();
	}

	static void BuildRace(bool twoPlayers) {
		level.p1 = Fighter("Player 1", new Vector3(0, 0, 0), true, true, false);
		if (twoPlayers) level.p2 = Fighter("Player 2", new Vector3(0, 0, 5), false, false, false);

		GameObject go = new GameObject("GameplayManager");
		go.SetActive(false);
		GameplayManager manager = level.gameplay = go.AddComponent<GameplayManager>();
		manager.skin = skin;
		manager.blackTex = Tex("black");
		manager.snd_ready = Clip("ready");
		manager.snd_fight = Clip("fight");
		manager.snd_p1Wins = Clip("p1 wins");
		manager.snd_p2Wins = Clip("p2 wins");
		manager.tex_ready = Tex("tex_ready", 256, 64);
		manager.tex_fight = Tex("tex_fight", 256, 64);
		manager.tex_p1Wins = Tex("tex_p1Wins", 256, 64);
		manager.tex_p2Wins = Tex("tex_p2Wins", 256, 64);
		manager.p1Status = level.p1.GetComponent<PlayerStatus>();
		manager.p1Goal = level.p1Goal = Goal("Goal 1", 0);
		if (twoPlayers) {
			manager.p2Status = level.p2.GetComponent<PlayerStatus>();
			manager.p2Goal = level.p2Goal = Goal("Goal 2", 5);
		}
		manager.showDualScreenLine = twoPlayers;
		level.p1.autoGetUpTime = 2;
		level.p1.dieFalling = false;
		if (twoPlayers) {
			level.p2.autoGetUpTime = 2;
			level.p2.dieFalling = false;
		}

		GameObject platform = new GameObject("Moving platform");
		platform.SetActive(false);
		level.slider = platform.AddComponent<ObjectSlider>();
		GameObject path = new GameObject("Platform path");
		level.slider.pos_start = Child(path, "start", 5, 0).transform;
		level.slider.pos_stop = Child(path, "stop", 5, 3).transform;
		level.slider._movingTime = 2;
		level.slider._pauseA = level.slider._pauseB = 1;

		Camera(level.p2);
		go.SetActive(true);
		platform.SetActive(true);
		Activate();
	}

	static GoalTrigger Goal(string name, float z) {
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(30, 0, z);
		go.AddComponent<Collider>();
		return go.AddComponent<GoalTrigger>();
	}

	static void Camera(Balancer p2) {
		GameObject go = new GameObject("Camera");
		go.SetActive(false);
		level.sideCamera = go.AddComponent<SideCamera>();
		level.sideCamera.target1 = level.p1.pelvis;
		level.sideCamera.target2 = p2 != null ? p2.pelvis : null;
		go.SetActive(true);
	}

	static void Activate() {
		level.p1.gameObject.SetActive(true);
		if (level.p2 != null) level.p2.gameObject.SetActive(true);
	}

	/// <summary>
	/// A ragdoll as the scripts expect it: a pelvis body and a hinge joint on a body of its own for each
	/// limb, all children of the fighter, fists that hit the other fighter.
	/// </summary>
	static Balancer Fighter(string name, Vector3 position, bool player1, bool leftSide, bool facingLeft) {
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = position;
		if (facingLeft) go.transform.rotation = Quaternion.Euler(0, 180, 0);
		PlayerInput input = go.AddComponent<PlayerInput>();
		input.player1 = player1;
		PlayerStatus status = go.AddComponent<PlayerStatus>();
		status.playerName = name;
		status.avatar = Tex(name + " avatar", 50, 50);
		PlayerStatusUI statusUI = go.AddComponent<PlayerStatusUI>();
		statusUI.skin = skin;
		statusUI.leftSide = leftSide;
		PlayerInputUI inputUI = go.AddComponent<PlayerInputUI>();
		inputUI.skin = skin;
		inputUI.leftSide = leftSide;
		inputUI.whiteTex = Tex("white");
		inputUI.btnUp = Tex("btnUp", 16, 16);
		inputUI.btnDown = Tex("btnDown", 16, 16);
		inputUI.btnLeft = Tex("btnLeft", 16, 16);
		inputUI.btnRight = Tex("btnRight", 16, 16);

		Balancer balancer = go.AddComponent<Balancer>();
		balancer.playerInput = input;
		GameObject pelvis = Part(go, "pelvis", 0, 1);
		balancer.pelvis = pelvis.GetComponent<Rigidbody>();
		pelvis.AddComponent<COMSetter>().comPos = Child(pelvis, "centre of mass", 0, -0.1f).transform;
		balancer.thigh_L_joint = Joint(go, "thigh_L", -0.15f, 0.7f);
		balancer.thigh_R_joint = Joint(go, "thigh_R", 0.15f, 0.7f);
		balancer.leg_L_joint = Joint(go, "leg_L", -0.15f, 0.3f);
		balancer.leg_R_joint = Joint(go, "leg_R", 0.15f, 0.3f);
		balancer.chest_joint = Joint(go, "chest", 0, 1.3f);
		balancer.head_joint = Joint(go, "head", 0, 1.8f);
		balancer.arm_L_joint = Joint(go, "arm_L", -0.3f, 1.4f);
		balancer.arm_R_joint = Joint(go, "arm_R", 0.3f, 1.4f);
		balancer.wrist_L_joint = Fist(Joint(go, "wrist_L", -0.3f, 1.1f));
		balancer.wrist_R_joint = Fist(Joint(go, "wrist_R", 0.3f, 1.1f));
		return balancer;
	}

	static GameObject Part(GameObject fighter, string name, float x, float y) {
		GameObject part = Child(fighter, name, x, y);
		part.tag = "Player";
		part.AddComponent<Rigidbody>();
		part.AddComponent<Collider>();
		return part;
	}

	static HingeJoint Joint(GameObject fighter, string name, float x, float y) {
		return Part(fighter, name, x, y).AddComponent<HingeJoint>();
	}

	static HingeJoint Fist(HingeJoint wrist) {
		wrist.gameObject.AddComponent<AudioSource>();
		CollisionSound sound = wrist.gameObject.AddComponent<CollisionSound>();
		sound.sounds = new AudioClip[] { Clip("punch") };
		sound.tagTarget = "Player";
		sound.applyForce = 1000;
		return wrist;
	}
}
