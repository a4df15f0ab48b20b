/*
 * Each frame, copies player 1's or player 2's named input buttons into public flags that other
 * components read. Step, crouch and punch are true only on the frame a button goes down; defend
 * stays true while held.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour {

	public bool player1 = true;
	public bool keyBalanceLeft;
	public bool keyBalanceRight;
	public bool keyLift;
	public bool stepFwd;
	public bool stepBack;
	public bool punchA;
	public bool defend;
	public bool inhibit;
	public bool crouch;
	public bool jump;

	void Update () {

		// While inhibited, the flags are not refreshed and keep their last values.
		if(inhibit)
			return;

		if(player1) {

			stepFwd = Input.GetButtonDown("P1 - Right");
			stepBack = Input.GetButtonDown("P1 - Left");
			crouch = Input.GetButtonDown("P1 - Down");
			punchA = Input.GetButtonDown("P1 - Punch");
			defend = Input.GetButton("P1 - Defend");

		} else {

			stepFwd = Input.GetButtonDown("P2 - Right");
			stepBack = Input.GetButtonDown("P2 - Left");
			crouch = Input.GetButtonDown("P2 - Down");
			punchA = Input.GetButtonDown("P2 - Punch");
			defend = Input.GetButton("P2 - Defend");

		}


	}
}
