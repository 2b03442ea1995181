/*
 * Runs a scripted demo that presses UI buttons by itself: the start button switches demo mode on
 * and shows an overlay, and clicking the overlay switches it off. While the demo runs, Update
 * schedules one delayed fake click at a time from the walkthrough list. The coroutine then
 * advances index and clears inProgress once the click has fired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DemoAgent : MonoBehaviour
{
    public GameObject demoOverlay;
    public GameObject startDemoButton;
    public GameObject byoaiButton;
    public GameObject boardgameButton;
    public GameObject deepViewButton;
    public GameObject aiButton;
    public GameObject statusButton;
    private bool inProgress;
    private bool demoModeRunning;
    private int index;
    /// <summary>
    /// Filled in Start with byoaiButton, boardgameButton, then aiButton ten times, so it has twelve
    /// steps and clicking stops once index reaches 12.
    /// </summary>
    private List<GameObject> walkthrough = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        // fill walkthrough
        walkthrough.Add(byoaiButton);
        walkthrough.Add(boardgameButton);
        for (int i = 0; i < 10; i++)
        {
            walkthrough.Add(aiButton);
        }

        // RemoveAllListeners drops only listeners added from script, so running Start again cannot
        // register startDemoMode twice.
        startDemoButton.GetComponent<Button>().onClick.RemoveAllListeners();
        startDemoButton.GetComponent<Button>().onClick.AddListener(startDemoMode);

        demoOverlay.GetComponent<Button>().onClick.RemoveAllListeners();
        demoOverlay.GetComponent<Button>().onClick.AddListener(stopDemoMode);

    }

    void Update()
    {
        if (demoModeRunning && !inProgress && walkthrough.Count > index)
        {
            // When the game already has more than three turns, the early steps are skipped: index
            // becomes 4, boardgameButton is clicked after one second, and the coroutine's
            // increment then leaves index at 5, among the AI clicks.
            if (index <= 3 && Camera.main.GetComponent<GameController>().GetGame().turns.Count > 3)
            {
                index = 4;
                StartCoroutine(fakeClickButton(boardgameButton, 1));

            }
            else
            {
                StartCoroutine(fakeClickButton(walkthrough[index], 5));
            }
            
            
            inProgress = true;
        }
    }

    IEnumerator fakeClickButton(GameObject button, int time)
    {
        yield return new WaitForSecondsRealtime(time);
        button.GetComponent<Button>().onClick.Invoke();
        inProgress = false;
        index++;
    }

    void startDemoMode()
    {
        index = 0;
        demoModeRunning = true;
        demoOverlay.SetActive(true);
        System.Console.WriteLine("start Demo mode");
    }

    public void stopDemoMode()
    {
        demoModeRunning = false;
        demoOverlay.SetActive(false);
        System.Console.WriteLine("stop Demo mode");
    }
}
