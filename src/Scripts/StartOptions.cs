/*
 * Sets up the screen once at start according to the device type: full screen at the current
 * resolution for every handled type, and no screen sleep and landscape orientation for desktops
 * and handhelds. Device types not listed here are left untouched.
 */
using UnityEngine;

public class StartOptions : MonoBehaviour
{
    private void Start()
    {
        switch (SystemInfo.deviceType)
        {
            case DeviceType.Desktop:
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                break;
            case DeviceType.Handheld:
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                Screen.autorotateToPortrait = false;
                Screen.autorotateToPortraitUpsideDown = false;
                Screen.autorotateToLandscapeLeft = true;
                Screen.autorotateToLandscapeRight = true;
                // Auto rotation can then only move between the two landscape sides, since both
                // portrait options are turned off above.
                Screen.orientation = ScreenOrientation.AutoRotation;
                break;
            case DeviceType.Unknown:
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
                break;
        }
    }
}
