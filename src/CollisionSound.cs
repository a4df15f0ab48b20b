/*
 * Plays a random impact clip on collision, at most once per 0.4 s of real time and, when tagTarget
 * is set, only for that tag. The volume rises with impact speed. When applyForce is nonzero, it
 * also pushes the struck body and takes HP from the PlayerStatus on its parent, with a head hit
 * costing five times as much.
 */
using UnityEngine;

public class CollisionSound : MonoBehaviour {
	private const float maxVel = 5;
	private float lastSndTime = 0;
	
	public float applyForce = 0;
	public AudioClip[] sounds;
	public string tagTarget = "";
	
	void OnCollisionEnter(Collision collision) {
		ContactPoint contact = collision.contacts[0];
		
		float deltaD = Time.realtimeSinceStartup - lastSndTime;
		if (deltaD <= 0.4f){return;}
		
		
		if (tagTarget != "" && !contact.otherCollider.CompareTag(tagTarget)){return;}
		lastSndTime = Time.realtimeSinceStartup;
		
		//do boom
		float volume = Mathf.Clamp01(collision.relativeVelocity.magnitude / maxVel);
		
		
			if (sounds != null && sounds.Length > 0)
				audio.clip = sounds[Random.Range(0, sounds.Length)];
		// Squaring the volume makes soft hits quieter: a speed of 2.5 gives 0.25.
		audio.volume = volume * volume;
		audio.Play();
		
		if (applyForce != 0 && contact.otherCollider.rigidbody != null){
			float f = Mathf.Clamp01(collision.relativeVelocity.magnitude / 30);
			contact.otherCollider.rigidbody.AddForceAtPosition(-contact.normal * applyForce * f, contact.point);
			bool isHead = contact.otherCollider.name.Contains("head");
			PlayerStatus pStatus = contact.otherCollider.transform.parent.GetComponent<PlayerStatus>();
			pStatus.HP-= (isHead?10:2) * f;
		}
	}
}
