/*
 * Plays sound effects in one of two ways. Positional sounds go through a pool of 64 child
 * AudioSources that are reused round-robin. 2D sounds play through the AudioSource on this object.
 * Awake builds the pool, and both Awake and OnEnable store this component in the static instance
 * that the static helpers use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ELNEVEX
{
    public class AudioManager : MonoBehaviour
    {
        public List<AudioSource> sources = new List<AudioSource>();
        public int lastUsedIndex = 0;
        public AudioClip clip_invalidAction;
        public AudioClip clip_click;

        public static AudioManager instance = null;

        void Awake()
        {
            instance = this;

            for (int i = 0; i < 64; i++)
            {
                GameObject src = new GameObject("src " + i);
                src.transform.parent = transform;
                sources.Add(src.AddComponent<AudioSource>());
            }
        }

        void OnEnable()
        {
            instance = this;
        }

        public static void playClick()
        {
            instance.audio.PlayOneShot(instance.clip_click, 0.1f);
        }

        public static void playInvalidAction()
        {
            instance.audio.PlayOneShot(instance.clip_invalidAction, 0.5f);
        }

        public void playOneShot(AudioClip clip, float volume, float pitch, Vector3 pos)
        {
            // Positional sounds are dropped unless the game is in its in-game state, but they
            // still play when no GameState exists.
            if (GameState.instance != null && GameState.instance.currentState != GameState.instance.state_inGame)
            {
                return;
            }

            for (int i = 0; i < sources.Count; i++)
            {
                // The scan starts one past the last index used and wraps, so with 64 sources and
                // lastUsedIndex 63 it begins at 0. If every source is busy, nothing plays.
                int idx = (i + lastUsedIndex + 1) % sources.Count;
                AudioSource aus = sources[idx];
                lastUsedIndex = idx;
                if (!aus.isPlaying)
                {
                    aus.enabled = true;
                    aus.transform.position = pos;
                    aus.clip = clip;
                    aus.volume = volume;
                    aus.pitch = pitch;
                    aus.Play();
                    break;
                }
            }
        }

        public void playOneShot2D(AudioClip clip, float volume = 1)
        {
            // Multiplies by the saved "volume" preference, which defaults to 0.5 when unset, so a
            // requested volume of 1 plays at 0.5.
            float soundVolume = PlayerPrefs.GetFloat("volume", 0.5f);
            instance.audio.PlayOneShot(clip, volume * soundVolume);
        }
    }
}
