/*
 * Plays sound effects by looking up the clip for a Sound value in SoundAssets.Instance and playing
 * it on one shared AudioSource. That source is created on its first use, and SoundAssets must
 * already have run Awake.
 */
using UnityEngine;

public static class SoundManager
{
    public enum Sound
    {
        Win,
        BuildingPlaced,
        BuildingRemoved,
        ClickOne,
        ClickTwo,
        Error
    }

    private static AudioSource audioSource;

    public static void PlaySound(Sound sound)
    {
        // Created lazily on a new GameObject named "Sound" and reused for every later call.
        if (audioSource == null) audioSource = new GameObject("Sound").AddComponent<AudioSource>();
        audioSource.PlayOneShot(GetAudioClip(sound));
    }

    private static AudioClip GetAudioClip(Sound sound)
    {
        // Linear search; with duplicate entries the first match wins.
        foreach (SoundAssets.SoundAudioClip soundAudioClip in SoundAssets.Instance.soundAudioClipArray)
        {
            if (soundAudioClip.sound == sound)
            {
                return soundAudioClip.audioClip;
            }
        }

        // A missing entry is logged and null is handed to PlayOneShot.
        Debug.LogError("Sound " + sound + " not found.");
        return null;
    }
}
