/*
 * Keeps one surviving instance that maps each SoundManager.Sound value to an AudioClip set in the
 * Inspector. A later copy is destroyed in Awake so SoundManager always reads the first one.
 */
using System;
using UnityEngine;

public class SoundAssets : MonoBehaviour
{
    public static SoundAssets Instance;

    public SoundAudioClip[] soundAudioClipArray;

    private void Awake()
    {
        // Marked before the check, so even a copy about to be destroyed is flagged.
        DontDestroyOnLoad(gameObject);
        if (Instance == null)
        {
            Instance = this;
            return;
        }

        Destroy(gameObject);
    }

    [Serializable]
    public class SoundAudioClip
    {
        public SoundManager.Sound sound;
        public AudioClip audioClip;
    }
}
