/*
 * Plays named clips through one audio source. Its object survives scene loads, and the last
 * instance to wake becomes the static one that getInstance returns, which is null before any has
 * woken. PlaySound plays the first clip whose name matches, once, or logs an error if none does.
 */
using UnityEngine;

namespace Audio
{
    public class AudioController : MonoBehaviour
    {
        private static AudioController instance;

        [SerializeField] private AudioSource audioSource;
        [SerializeField] private AudioClip[] clips;

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }

        public static AudioController getInstance()
        {
            return instance;
        }

        public void PlaySound(string name)
        {
            foreach (AudioClip clip in clips)
            {
                if (clip.name == name)
                {
                    audioSource.PlayOneShot(clip);
                    return;
                }
            }

            Debug.LogError("Sound " + name + " not found.");
        }
    }
}
