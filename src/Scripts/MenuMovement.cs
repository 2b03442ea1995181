/*
 * Switches between four menu views, each a frame that is shown and a panel whose colour marks it
 * as selected, by button click or by the keys 1 to 4 through moveView. The gameview field holds
 * the frame now shown and is shared by moveView and the help button, which opens the help page
 * that matches that frame. Start must run before any view switch so the listeners exist and the
 * first switch stays silent.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuMovement : MonoBehaviour
{
    public GameObject byoaiButton;
    public GameObject boardgameButton;
    public GameObject deepviewButton;
    public GameObject settingsButton;
    public GameObject helpButton;

    public GameObject byoaiPanel;
    public GameObject boardgamePanel;
    public GameObject deepviewPanel;
    public GameObject settingsPanel;

    public GameObject byoaiFrame;
    public GameObject boardgameFrame;
    public GameObject deepviewFrame;
    public GameObject settingsFrame;

    public Color normalColor;
    public Color selectColor;

    public GameObject helpFrame;
    public GameObject byoaiHelp;
    public GameObject boardgameHelp;
    public GameObject deepviewHelp;
    public GameObject settingsHelp;

    /// <summary>
    /// The help page opened last; closeHelp relies on openHelp having set it.
    /// </summary>
    private GameObject help;

    /// <summary>
    /// Starts as the frame set in the Inspector and is then replaced by whatever moveView shows.
    /// </summary>
    [SerializeField] private GameObject gameview;

    /// <summary>
    /// Keeps the switch made from Start from playing the click sound.
    /// </summary>
    private bool firstRun = true;

    private void Start()
    {
        // Existing listeners are cleared first so each button ends up with exactly one handler.
        byoaiButton.GetComponent<Button>().onClick.RemoveAllListeners();
        byoaiButton.GetComponent<Button>().onClick.AddListener(() => moveView(byoaiFrame, byoaiPanel));
        boardgameButton.GetComponent<Button>().onClick.RemoveAllListeners();
        boardgameButton.GetComponent<Button>().onClick.AddListener(() => moveView(boardgameFrame, boardgamePanel));
        deepviewButton.GetComponent<Button>().onClick.RemoveAllListeners();
        deepviewButton.GetComponent<Button>().onClick.AddListener(() => moveView(deepviewFrame, deepviewPanel));
        settingsButton.GetComponent<Button>().onClick.RemoveAllListeners();
        settingsButton.GetComponent<Button>().onClick.AddListener(() => moveView(settingsFrame, settingsPanel));
        helpButton.GetComponent<Button>().onClick.RemoveAllListeners();
        // The lambda reads the gameview field when clicked, so help always follows the view shown
        // at that moment.
        helpButton.GetComponent<Button>().onClick.AddListener(() => openHelp(gameview));
        // If the Inspector value of gameview is already the boardgame frame, the guard in moveView
        // skips this call, panel highlighting included.
        moveView(boardgameFrame, boardgamePanel);
        firstRun = false;
    }

    private void openHelp(GameObject gameview)
    {
        Audio.AudioController.getInstance().PlaySound("click");
        // Moves the help frame to the current view's x position with y at 0 and z at -9999.
        helpFrame.transform.position = new Vector3(gameview.transform.position.x, 0f, -9999f);
        helpFrame.SetActive(true);
        // Matches the frame's GameObject name; a name not listed leaves help unchanged and shows
        // no page.
        switch (gameview.name)
        {
            case "Boardgame Frame":
                help = boardgameHelp;
                boardgameHelp.SetActive(true);
                break;
            case "Build your own AI Frame":
                help = byoaiHelp;
                byoaiHelp.SetActive(true);
                break;
            case "Deep View Frame":
                help = deepviewHelp;
                deepviewHelp.SetActive(true);
                break;
            case "Settings Frame":
                help = settingsHelp;
                settingsHelp.SetActive(true);
                break;
        }
    }

    public void closeHelp()
    {
        help.SetActive(false);
        helpFrame.SetActive(false);
    }

    private void moveView(GameObject frame, GameObject panel)
    {
        // Choosing the view already shown does nothing, so repeated keys or clicks play no sound.
        if (frame != gameview)
        {
            gameview.SetActive(false);
            gameview = frame;
            unhighlighting();
            panel.GetComponent<Image>().color = selectColor;
            frame.SetActive(true);
            // Only the call from Start runs with firstRun true.
            if (!firstRun)
            {
                Audio.AudioController.getInstance().PlaySound("click");
            }
        }
    }

    private void unhighlighting()
    {
        // While KiTurn.isRunning is set the deep view panel keeps its colour.
        if (!KiTurn.isRunning)
        {
            deepviewPanel.GetComponent<Image>().color = normalColor;
        }

        byoaiPanel.GetComponent<Image>().color = normalColor;
        boardgamePanel.GetComponent<Image>().color = normalColor;
        settingsPanel.GetComponent<Image>().color = normalColor;
    }

    private void OnGUI()
    {
        // OnGUI can run several times per frame, but only the matching key event passes this test
        // and the moveView guard stops repeats.
        if (Event.current.Equals(Event.KeyboardEvent(KeyCode.Alpha1.ToString())))
        {
            moveView(byoaiFrame, byoaiPanel);
        }

        if (Event.current.Equals(Event.KeyboardEvent(KeyCode.Alpha2.ToString())))
        {
            moveView(boardgameFrame, boardgamePanel);
        }

        if (Event.current.Equals(Event.KeyboardEvent(KeyCode.Alpha3.ToString())))
        {
            moveView(deepviewFrame, deepviewPanel);
        }

        if (Event.current.Equals(Event.KeyboardEvent(KeyCode.Alpha4.ToString())))
        {
            moveView(settingsFrame, settingsPanel);
        }
    }
}
