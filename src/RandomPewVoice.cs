/*
 * Until the coroutine stops, waits a random 5 to 14 whole seconds (the integer Random.Range
 * excludes its upper bound), then restarts the attached audio source on a random entry of clips.
 */
using UnityEngine;
using System.Collections;

public class RandomPewVoice : MonoBehaviour {
    public AudioClip[] clips;

    IEnumerator playClip() {
        while( true ) {
            yield return new WaitForSeconds(Random.Range(5,15));
            audio.Stop();
            audio.clip = clips[Random.Range(0,clips.Length)];
            audio.Play();
        }
    }

	// Use this for initialization
	void Start() {
        StartCoroutine(playClip());
    }

}
