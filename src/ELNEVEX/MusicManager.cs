/*
 * Keeps one music AudioSource reachable through the static instance, set by whichever copy woke or
 * was enabled last. PlayMusic swaps clips only when the clip differs, so the same track keeps
 * playing uninterrupted.
 */
using UnityEngine;

namespace ELNEVEX {

	public class MusicManager : MonoBehaviour {
		private GameState _gameState;
		
		public static MusicManager instance = null;
		

		void Awake() {
			instance = this;
		}
		
		void OnEnable() {
			instance = this;
			
			_gameState = GetComponent<GameState>();
		}
		
		public void PlayMusic(AudioClip clip) {
			if(audio.clip != clip) {
				audio.Stop();
				audio.clip = clip;
				audio.Play();
			}
		}
	}

}
