/*
 * Draws a small input display for the PlayerInput on the same GameObject: Update turns each
 * pressed flag into a 0.12 s highlight timer, and OnGUI draws four arrows and A/B labels, each lit
 * while its timer is above 0.01.
 */
using UnityEngine;

public class PlayerInputUI : MonoBehaviour {

	private PlayerInput pi;
	private PlayerStatus pStatus;

	public GUISkin skin;

	private float backVal, fwdVal, upVal, downVal, punchVal, defendVal;

	public Texture2D whiteTex;

	public Texture2D btnUp;
	public Texture2D btnDown;
	public Texture2D btnLeft;
	public Texture2D btnRight;
	
	public bool leftSide = true;

	private Color btnOnCol = new Color(1,1,1,1.0f);
	private Color btnOffCol = new Color(0.5f,0.5f,0.5f,1.0f);

	void OnEnable() {
		// Fetched once on enable, so PlayerInput must already be on this GameObject.
		pi = GetComponent<PlayerInput>();
		pStatus 	= GetComponent<PlayerStatus>();
	}

	void Update () {
		if(pi.stepBack)
			backVal = 0.12f;
		if(pi.stepFwd)
			fwdVal = 0.12f;
		if(pi.punchA)
			punchVal = 0.12f;
		if(pi.defend)
			defendVal = 0.12f;
		if(pi.crouch)
			downVal = 0.12f;
		if(pi.jump)
			upVal = 0.12f;

		// Timers keep falling below zero after release; only the 0.01 threshold in OnGUI matters,
		// so a press stays lit for about 0.11 s.
		backVal 	-= Time.deltaTime;
		fwdVal 		-= Time.deltaTime;
		downVal 	-= Time.deltaTime;
		upVal 		-= Time.deltaTime;
		punchVal 	-= Time.deltaTime;
		defendVal 	-= Time.deltaTime;
	}

	void OnGUI () {
	

		GUI.skin = skin;

		Rect anchor = new Rect(0,0,105, 55);

		// A 105x55 panel pinned to the bottom-left or bottom-right corner.
		anchor.x = leftSide ? 0 : Screen.width - anchor.width;
		anchor.y = Screen.height - anchor.height;

		GUI.color = new Color(0,0,0,.7f);
		GUI.DrawTexture(anchor, whiteTex, ScaleMode.StretchToFill, true);
		GUI.color = Color.white;

		Rect btnRect = new Rect(0,0, 16, 16);

		// Arrows form a cross of 16-pixel cells inside the panel: left at (5,20), down at (21,36),
		// up at (21,4), right at (37,20); the A and B labels follow at (67,20) and (85,20).
		btnRect.x = anchor.x+5;
		btnRect.y = anchor.y + 20;

		GUI.color = backVal > .01f ? btnOnCol : btnOffCol;
		GUI.DrawTexture(btnRect, btnLeft, ScaleMode.StretchToFill, true);

		btnRect.x += 16;
		btnRect.y += 16;

		GUI.color = downVal > .01f ? btnOnCol : btnOffCol;
		GUI.DrawTexture(btnRect, btnDown, ScaleMode.StretchToFill, true);

		btnRect.y -= 16;
		btnRect.y -= 16;

		GUI.color = upVal > .01f ? btnOnCol : btnOffCol;
		GUI.DrawTexture(btnRect, btnUp, ScaleMode.StretchToFill, true);

		btnRect.y += 16;
		btnRect.x += 16;

		GUI.color = fwdVal > .01f ? btnOnCol : btnOffCol;
		GUI.DrawTexture(btnRect, btnRight, ScaleMode.StretchToFill, true);

		GUI.color = Color.white;
		
		btnRect.x += 30;

		GUI.Label(btnRect, "A", punchVal > .01f ? "InputBtnOn" : "InputBtnOff");

		btnRect.x += 18;

		GUI.Label(btnRect, "B", defendVal > .01f ? "InputBtnOn" : "InputBtnOff");

	}
}
