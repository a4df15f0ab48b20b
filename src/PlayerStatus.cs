/*
 * Holds a player's avatar, name and HP; Start fills HP to maxHP.
 */
using UnityEngine;

public class PlayerStatus : MonoBehaviour {

	public Texture2D avatar;
	public float HP;
	public string playerName = "Player 1";
	public float maxHP = 100;

	void Start () {
		HP = maxHP;
	}
}
