/*
 * Plays clips through the sound source and toggles mute on the sound and music sources separately.
 * Awake keeps the first instance, and any later one destroys its own object, so callers go through
 * Instance.
 */
using UnityEngine;

namespace BeltezaGames
{
    /// <summary>
    /// One instance, kept across scene loads; sound and music are muted apart.
    /// </summary>
    public class PSoundManager : MonoBehaviour
    {
        public static PSoundManager Instance { get; private set; }

        public AudioClip button;
        public AudioSource sound;
        public AudioSource music;

        private void Awake()
        {
            // A duplicate, such as one in a reloaded scene, removes itself; its OnDestroy then
            // leaves Instance pointing at the survivor.
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void PlaySound(AudioClip clip, bool isOneShot, float volume)
        {
            if (IsMuted())
            {
                return;
            }
            if (isOneShot)
            {
                sound.PlayOneShot(clip, volume);
            }
            else
            {
                // Without one-shot, the clip replaces the source's clip and restarts it, cutting
                // off what was playing there.
                sound.clip = clip;
                sound.Play();
            }
        }

        public void ToggleMute()
        {
            sound.mute = !sound.mute;
        }

        public bool IsMuted()
        {
            return sound.mute;
        }

        public void ToggleMusic()
        {
            music.mute = !music.mute;
        }

        public bool IsMusicOff()
        {
            return music.mute;
        }
    }
}
