/*
 * Caps the game at 30 frames per second; vSync is switched off so that the target frame rate
 * applies.
 */
using UnityEngine;

public class FrameLimiter : MonoBehaviour
{
    void Awake()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 30;
    }
}
