/*
 * Starts additive loads of the scenes at build indexes 2 and 1, sets fullscreen resolution, sleep
 * and orientation by device type, then holds scene 1 back until it has loaded and unloads the
 * scene that was active before. Start sets up the load and stores the operation in a field, and
 * the GetProgress coroutine polls that field until activation is allowed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LoadingScene
{
    public class LoadingScene : MonoBehaviour
    {
        private AsyncOperation asyncOperation;
        // Start is called before the first frame update
        void Start()
        {
            // Scene 2 is loaded without holding back activation, so it becomes active as soon as
            // it finishes loading.
            SceneManager.LoadSceneAsync(2, LoadSceneMode.Additive);
            switch (SystemInfo.deviceType) {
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
                    Screen.orientation = ScreenOrientation.AutoRotation;
                    break;
                case DeviceType.Unknown:
                    Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
                    break;
            }
            asyncOperation = SceneManager.LoadSceneAsync(1, LoadSceneMode.Additive);
            // With activation held back, Unity stops reported progress at 0.9 until
            // allowSceneActivation is set to true again.
            asyncOperation.allowSceneActivation = false;
            StartCoroutine(GetProgress());

        }

        public IEnumerator GetProgress()
        {
            // Polls once per second, so activation can begin up to one second after loading
            // reaches 0.9.
            while (asyncOperation.progress < 0.9f)
            {
                yield return new WaitForSeconds(1);
            }

            asyncOperation.allowSceneActivation = true;

            // Additive loads do not change the active scene, so this unloads the scene that was
            // active before the loads.
            SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
