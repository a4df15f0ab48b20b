/*
 * On Start, asks the MusicManager, if one exists, to play its clip; a track already playing just
 * continues.
 */
using UnityEngine;
namespace ELNEVEX {
	public class MusicSetter : MonoBehaviour {
		public AudioClip music;
		
		// Use this for initialization
		void Start () {
			if(MusicManager.instance != null) {
				MusicManager.instance.PlayMusic(music);
			}
		}
	}
}
