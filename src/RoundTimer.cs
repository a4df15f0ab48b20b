/*
 * Runs one round as a state machine, START to READY to FIGHT to END, driven by a countdown in
 * seconds that starts 3 seconds above maxRoundTime to leave time for an intro. Player input stays
 * inhibited until FIGHT. Each transition plays a sound and sets a fade timer, which OnGUI turns
 * into a fading overlay texture. At END the countdown stops and a coroutine reloads the current
 * scene after 5 seconds.
 */
using UnityEngine;
using System.Collections;

public class RoundTimer : MonoBehaviour {

    public GUISkin skin;
    public float maxRoundTime = 90.0f;
    public float seconds;
    public enum State {
        START,
        READY,
        FIGHT,
        END
    }
    public State state;

    public PlayerStatus p1Status;
    public PlayerStatus p2Status;

    /// UI
    public AudioClip snd_ready;
    public Texture2D tex_ready;
    private float readyAlphaTime;
    private float readyAlphaMaxTime = 0.5f;
    
    public AudioClip snd_fight;
    public Texture2D tex_fight;
    private float fightAlphaTime;
    private float fightAlphaMaxTime = 0.25f;
    
    public AudioClip snd_timeout;
    public Texture2D tex_timeout;
    private float timeoutAlphaTime;
    private float timeoutAlphaMaxTime = 0.5f;

    public AudioClip snd_p1win;
    public Texture2D tex_p1Win;
    private float p1WinAlphaTime;
    private float p1WinAlphaMaxTime = 1.0f;

    public AudioClip snd_p2win;
    public Texture2D tex_p2Win;
    private float p2WinAlphaTime;
    private float p2WinAlphaMaxTime = 1.0f;   

	// Use this for initialization
	void Start() {
        // With the default 90 the countdown starts at 93: READY fires once it drops below 92, and
        // FIGHT fires once it reaches 90.
        seconds = maxRoundTime + 3.0f;
        p1Status.GetComponent<PlayerInput>().inhibit = true;
        p2Status.GetComponent<PlayerInput>().inhibit = true;
	}

    /// <summary>
    /// Both coroutines wait 5 seconds of scaled time and then reload the loaded scene, which
    /// restarts the round from Start.
    /// </summary>
    IEnumerator onVictory( bool p1Wins ) {
        yield return new WaitForSeconds(5.0f);
        Application.LoadLevel(Application.loadedLevelName);
    }

    IEnumerator onTimeout() {
        yield return new WaitForSeconds(5.0f);
        Application.LoadLevel(Application.loadedLevelName);
    }


	// Update is called once per frame
	void Update() {

        // States
        switch( state ) {
        case State.START:
            if( seconds < maxRoundTime + 2 ) {
                if( ELNEVEX.AudioManager.instance != null ) ELNEVEX.AudioManager.instance.playOneShot2D(snd_ready);
                // Fade timers are set above their max and OnGUI uses time/max as alpha: here
                // 1.5/0.5 keeps alpha at 1 or more for the first second, then it fades over the
                // last half second.
                readyAlphaTime = readyAlphaMaxTime + 1.0f;
                state = State.READY;
            }
            break;
        case State.READY:
            if( seconds <= maxRoundTime ) {
                if( ELNEVEX.AudioManager.instance != null ) ELNEVEX.AudioManager.instance.playOneShot2D(snd_fight);
                fightAlphaTime = fightAlphaMaxTime + 0.5f;
                state = State.FIGHT;
                p1Status.GetComponent<PlayerInput>().inhibit = false;
                p2Status.GetComponent<PlayerInput>().inhibit = false;
            }
            break;
        case State.FIGHT:
            // A time-out is checked first; a knockout on the last frame then counts as a draw.
            if( seconds <= 0 ) {
                // Draw
                if( ELNEVEX.AudioManager.instance != null ) ELNEVEX.AudioManager.instance.playOneShot2D(snd_timeout);
                timeoutAlphaTime = timeoutAlphaMaxTime + 1.0f;
                state = State.END;
                StartCoroutine(onTimeout());
            } else if( p1Status.HP <= 0 ) {
                if( ELNEVEX.AudioManager.instance != null ) ELNEVEX.AudioManager.instance.playOneShot2D(snd_p2win);
                // With p2WinAlphaMaxTime at 1, a 3-second timer keeps alpha at 1 or more for two
                // seconds, then fades it over the last second.
                p2WinAlphaTime += 3.0f;
                state = State.END;
                StartCoroutine(onVictory(false));
            } else if( p2Status.HP <= 0 ) {
                if( ELNEVEX.AudioManager.instance != null ) ELNEVEX.AudioManager.instance.playOneShot2D(snd_p1win);
                p1WinAlphaTime += 3.0f;
                state = State.END;
                StartCoroutine(onVictory(true));
            }
            break;
        case State.END:
            break;
        }

        // Timer
        if( state != State.END ) {
            seconds -= Time.deltaTime;
        }
        // The clamp keeps OnGUI from showing a negative time.
        if( seconds < 0.0f ) {
            seconds = 0.0f;
        }
        // Alpha fading
        readyAlphaTime -= Time.deltaTime;
        if( readyAlphaTime < 0 ) readyAlphaTime = 0.0f;
        fightAlphaTime -= Time.deltaTime;
        if( fightAlphaTime < 0 ) fightAlphaTime = 0.0f;
        timeoutAlphaTime -= Time.deltaTime;
        if( timeoutAlphaTime < 0 ) timeoutAlphaTime = 0.0f;
        p1WinAlphaTime -= Time.deltaTime;
        if( p1WinAlphaTime < 0 ) p1WinAlphaTime = 0.0f;
        p2WinAlphaTime -= Time.deltaTime;
        if( p2WinAlphaTime < 0 ) p2WinAlphaTime = 0.0f;
	}

    void OnGUI() {
        GUI.skin = skin;
        Rect timerRect = new Rect(0,0,100,50.0f);
        timerRect.x = (Screen.width - timerRect.width) / 2.0f;
        // Capping at maxRoundTime keeps the intro seconds off the display, so it reads 90 until
        // the fight starts; the int cast truncates, so 12.7 shows as 12.
        float tm = Mathf.Min(maxRoundTime,seconds);
        GUI.Label(timerRect, ((int)tm).ToString(), "RoundTime");
        // Tex
        if( readyAlphaTime > 0 ) {
            // Each overlay is centered horizontally 150 pixels from the top; when several timers
            // are active they draw in this order, with later ones on top.
            GUI.color = new Color(1,1,1,readyAlphaTime / readyAlphaMaxTime);
            GUI.DrawTexture(new Rect(0,0,tex_ready.width,tex_ready.height) { y = 150, x = (Screen.width - tex_ready.width) / 2.0f }, tex_ready);
        }
        if( fightAlphaTime > 0 ) {
            GUI.color = new Color(1,1,1,fightAlphaTime / fightAlphaMaxTime);
            GUI.DrawTexture(new Rect(0,0,tex_fight.width,tex_fight.height) { y = 150, x = (Screen.width - tex_fight.width) / 2.0f }, tex_fight);
        }
        if( timeoutAlphaTime > 0 ) {
            GUI.color = new Color(1,1,1,timeoutAlphaTime / timeoutAlphaMaxTime);
            GUI.DrawTexture(new Rect(0,0,tex_timeout.width,tex_timeout.height) { y = 150, x = (Screen.width - tex_timeout.width) / 2.0f }, tex_timeout);
        }
        if( p1WinAlphaTime > 0 ) {
            GUI.color = new Color(1,1,1,p1WinAlphaTime / p1WinAlphaMaxTime);
            GUI.DrawTexture(new Rect(0,0,tex_p1Win.width,tex_p1Win.height) { y = 150, x = (Screen.width - tex_p1Win.width) / 2.0f }, tex_p1Win);
        }
        if( p2WinAlphaTime > 0 ) {
            GUI.color = new Color(1,1,1,p2WinAlphaTime / p2WinAlphaMaxTime);
            GUI.DrawTexture(new Rect(0,0,tex_p2Win.width,tex_p2Win.height) { y = 150, x = (Screen.width - tex_p2Win.width) / 2.0f }, tex_p2Win);
        }
    }
}
