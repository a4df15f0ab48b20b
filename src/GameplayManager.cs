/*
 * Runs one round as a state machine driven by the seconds counter, which starts at -4: START shows
 * the ready banner after one second, READY shows the fight banner and unlocks input three seconds
 * later, GAME counts round time and watches the goal triggers, and END freezes the clock. Each
 * banner has a fade timer counted down in Update and turned into alpha in OnGUI. Five seconds
 * after a goal fires, onVictory reloads the current scene.
 */
using UnityEngine;
using System.Collections;

public class GameplayManager : MonoBehaviour {

	public enum State {
		START,
		READY,
		GAME,
		END
	};

	public State state;
	private float seconds = -4.0f;

	public GUISkin skin;
	public Texture2D blackTex;

	[Header("Sounds")]
	public AudioClip snd_ready;
	public AudioClip snd_fight;
	public AudioClip snd_p1Wins;
	public AudioClip snd_p2Wins;

	[Header("Textures")]
	public Texture2D tex_ready;
	private float readyAlphaTime;
	private float readyAlphaMaxTime 	= 0.5f;

	public Texture2D tex_fight;
	private float fightAlphaTime;
	private float fightAlphaMaxTime 	= 0.25f;

	public Texture2D tex_p1Wins;
	private float p1WinAlphaTime;
	private float p1WinAlphaMaxTime 	= 1.0f;

	public Texture2D tex_p2Wins;
	private float p2WinAlphaTime;
	private float p2WinAlphaMaxTime 	= 1.0f;

	[Header("Gameplay")]

	public PlayerStatus p1Status;
	public PlayerStatus p2Status;

	public GoalTrigger p1Goal;
	public GoalTrigger p2Goal;

	[Header("Extra")]
	public bool showDualScreenLine;

	public bool showTime = true;
	

	/// <summary>
	/// Input stays locked through the countdown; p2Status may be left empty in single-player
	/// scenes.
	/// </summary>
	void Start () {
		p1Status.GetComponent<PlayerInput>().inhibit = true;

		if(p2Status != null)
			p2Status.GetComponent<PlayerInput>().inhibit = true;
	}
	

	void Update () {

		if(state == State.START) {

			// seconds starts at -4, so this fires about one second into the scene.
			if(seconds >= -3.0f) {
				if(ELNEVEX.AudioManager.instance != null) {
					ELNEVEX.AudioManager.instance.playOneShot2D(snd_ready, 1);
				}

				// 1.5 s against a 0.5 s max gives alpha of at least 1 for the first second, then a
				// 0.5 s fade.
				readyAlphaTime = readyAlphaMaxTime + 1.0f;
				state = State.READY;
			}

		} else if(state == State.READY) {
			if(seconds >= 0) {
				// Drops the small overshoot so the round clock starts at exactly zero.
				seconds = 0;

				if(ELNEVEX.AudioManager.instance != null) {
					ELNEVEX.AudioManager.instance.playOneShot2D(snd_fight, 1);
				}

				fightAlphaTime = fightAlphaMaxTime + 0.5f;
				state = State.GAME;

				p1Status.GetComponent<PlayerInput>().inhibit = false;

				if(p2Status != null)
					p2Status.GetComponent<PlayerInput>().inhibit = false;
			}
		} else if(state == State.GAME) {
			// Both goals are checked in the same frame, so if both fire together both win sounds
			// and banners play.
			if(p1Goal != null) {
				if(p1Goal.triggered) {

					if(ELNEVEX.AudioManager.instance != null) {
						ELNEVEX.AudioManager.instance.playOneShot2D(snd_p1Wins, 1);
					}
					
					// Adds 3 s to a 1 s max: the banner stays full for 2 s, then fades over 1 s.
					p1WinAlphaTime += 3.0f;
					state = State.END;

					StartCoroutine(onVictory(false));
				}
			}

			if(p2Goal != null) {
				if(p2Goal.triggered) {

					if(ELNEVEX.AudioManager.instance != null) {
						ELNEVEX.AudioManager.instance.playOneShot2D(snd_p2Wins, 1);
					}
					
					p2WinAlphaTime += 3.0f;
					state = State.END;
					
					StartCoroutine(onVictory(false));
				}
			}
		} else if(state == State.END) {}


		// END stops the clock, leaving the final time on screen.
		if(state != State.END)
			seconds += Time.deltaTime;

		// Fade timers bottom out at zero so the OnGUI checks switch off.
		readyAlphaTime -= Time.deltaTime;
		if(readyAlphaTime < 0)
			readyAlphaTime = 0;

		fightAlphaTime -= Time.deltaTime;
		if(fightAlphaTime < 0)
			fightAlphaTime = 0;

		p1WinAlphaTime -= Time.deltaTime;
		if(p1WinAlphaTime < 0)
			p1WinAlphaTime = 0;

		p2WinAlphaTime -= Time.deltaTime;
		if(p2WinAlphaTime < 0)
			p2WinAlphaTime = 0;
	}

	void OnGUI () {
		if(showDualScreenLine) {
			Rect lineRect = new Rect(0,0,Screen.width, 10);
			lineRect.y = (Screen.height-lineRect.height)/2;

			GUI.DrawTexture(lineRect, blackTex, ScaleMode.StretchToFill, false);
		}

		GUI.skin = skin;
		Rect timeRect = new Rect(0,0,170, 50);
		timeRect.x = Screen.width - timeRect.width;

		if(showTime) {
			// Shows the negative countdown as 0.00; "f2" prints two decimals, for example 7.5 as
			// 7.50.
			float timer = Mathf.Max(0, seconds);
			GUI.Label(timeRect, timer.ToString("f2"), "RoundTime");
		}

		if(readyAlphaTime > 0) {
			// Alpha is the time left over the max; the banner is centered horizontally, 150 pixels
			// from the top.
			GUI.color = new Color(1,1,1, (readyAlphaTime/readyAlphaMaxTime));
			GUI.DrawTexture(new Rect(0,0,tex_ready.width,tex_ready.height) {
				x = (Screen.width-tex_ready.width)/2,
				y = 150}, tex_ready, ScaleMode.StretchToFill, true);
		}

		if(fightAlphaTime > 0) {
			GUI.color = new Color(1,1,1, (fightAlphaTime/fightAlphaMaxTime));
			GUI.DrawTexture(new Rect(0,0,tex_fight.width,tex_fight.height) {
				x = (Screen.width-tex_fight.width)/2,
				y = 150}, tex_fight, ScaleMode.StretchToFill, true);
		}

		if(p1WinAlphaTime > 0) {
			GUI.color = new Color(1,1,1, (p1WinAlphaTime/p1WinAlphaMaxTime));
			GUI.DrawTexture(new Rect(0,0,tex_p1Wins.width,tex_p1Wins.height) {
				x = (Screen.width-tex_p1Wins.width)/2,
				y = 150}, tex_p1Wins, ScaleMode.StretchToFill, true);
		}

		if(p2WinAlphaTime > 0) {
			GUI.color = new Color(1,1,1, (p2WinAlphaTime/p2WinAlphaMaxTime));
			GUI.DrawTexture(new Rect(0,0,tex_p2Wins.width,tex_p2Wins.height) {
				x = (Screen.width-tex_p2Wins.width)/2,
				y = 150}, tex_p2Wins, ScaleMode.StretchToFill, true);
		}
	}

	/// <summary>
	/// After five seconds, reloads the current scene, starting again from the countdown.
	/// </summary>
	IEnumerator onVictory(bool p1Wins) { 
		yield return new WaitForSeconds(5.0f);

		Application.LoadLevel(Application.loadedLevelName);
	}
}
