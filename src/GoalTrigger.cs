/*
 * Latches triggered to true the first time a collider tagged "Player" enters; later entries are
 * ignored, and GameplayManager polls the flag.
 */
using UnityEngine;

public class GoalTrigger : MonoBehaviour {

	public bool triggered;

	public void OnTriggerEnter(Collider coll) {

		if(triggered)
			return;

		if(!coll.transform.CompareTag("Player"))
			return;

		triggered = true;

		Debug.Log("TRIGGER ");
	}
}
