/*
 * Handles application-level UI commands: reloading the active scene, quitting, and switching
 * between fullscreen and windowed mode, each playing the "click" sound first. Buttons reach them
 * through the public methods, and OnGUI maps Escape, F5 and F11 to the same three methods.
 */
using Audio;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.SceneManagement;

public class ApplicationCommands : MonoBehaviour
{

    /// <summary>
    /// Holds the current mode, starting as fullscreen. Only enableFullscreen changes it; it is
    /// never read back from Screen.
    /// </summary>
    private bool fullscreen = true;
    public void reloadApplication()
    {
        AudioController.getInstance().PlaySound("click");
        // The current scene is unloaded asynchronously and unused assets are released, then the
        // same build index is loaded again in Single mode, which replaces every loaded scene.
        SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene().buildIndex);
        Resources.UnloadUnusedAssets();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex, LoadSceneMode.Single);
    }

    public void closeApplication()
    {
        AudioController.getInstance().PlaySound("click");
        Application.Quit();
    }

    public void enableFullscreen()
    {
        AudioController.getInstance().PlaySound("click");
        // Each call toggles the mode while keeping the current width and height. The label on the
        // object named "Fullscreen Text" switches between its two localization entries in step
        // with the flag.
        if (fullscreen)
       {
            fullscreen = false;
           Screen.SetResolution(Screen.width, Screen.height, fullscreen);
           GameObject.Find("Fullscreen Text").GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "BUTTON_FULLSCREEN";
        } else
       {
            fullscreen = true;
           Screen.SetResolution(Screen.width, Screen.height, fullscreen);
           GameObject.Find("Fullscreen Text").GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = "BUTTON_WINDOW";
        }
    }

    private void OnGUI()
    {
        // OnGUI can run several times per frame. Each check compares the current event with a key
        // event built from the key's name, so only a matching keyboard event starts a command.
        if(Event.current.Equals(Event.KeyboardEvent(KeyCode.Escape.ToString())))
        {
            closeApplication();
        }
        if(Event.current.Equals(Event.KeyboardEvent(KeyCode.F5.ToString())))
        {
            reloadApplication();
        }
        if (Event.current.Equals(Event.KeyboardEvent(KeyCode.F11.ToString())))
        {
            enableFullscreen();
        }
    }
}
