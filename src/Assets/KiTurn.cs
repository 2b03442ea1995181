/*
 * Lets the AI play one move and animates it on the board. kiTurnStart launches a background thread
 * that asks the AI for a placement; on success that thread stores the placement and restarts
 * frameCounter. FixedUpdate then finds the matching building, lifts it, carries and rotates it to
 * the target cell, lowers it, and only on the last step passes the placement to
 * GameController.takeTurn. If no placement is found, the forfeit is queued onto the main thread.
 * The deep-view button stays dimmed while isRunning is true.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class KiTurn : MonoBehaviour
{
    public float height = -3f;
    public float maxFrameCounter = 50f;
    private cathedral.Placement placement;
    private float frameCounter;
    private GameObject currentBuilding;
    private Vector3 buildingPosition;
    private Vector3 buildingPositionUp;
    private Vector3 targetPositionUp;
    private Vector3 targetPosition;
    private Vector3 buildingDirection;
    private Vector3 targetDirection;

    private static ILogger LOGGER = Debug.unityLogger;
    private static string TAG = "KiTurn";

    public filter.Filters filters;

    public GameController gameController;
    public GameObject buildings;
    public static bool isRunning { get; private set; } = false;
    [SerializeField] Button deepView;
    [SerializeField] Image deepViewImage;
    [SerializeField] charts.StatusFrameEventHandler statusFrameEventHandler;

    /// <summary>
    /// Thread running kiTurnBackground; kiTurnStart will not start another one while it is alive.
    /// </summary>
    private System.Threading.Thread aiThread;


    void FixedUpdate()
    {
        // frameCounter is set to maxFrameCounter by kiTurnBackground and decremented before it is
        // used, so with 50 the first step sees 49 and the last sees 0.
        if (frameCounter > 0f)
        {
            frameCounter--;
            // set new building
            if (currentBuilding == null)
            {
                switch (placement.building.color)
                {
                    case cathedral.Color.Black:
                        foreach (BuildingManager itr in buildings.transform.Find("Black").transform.GetComponentsInChildren<BuildingManager>())
                        {
                            // Matches by name prefix and takes the first copy not yet placed, so
                            // buildings with several copies are used in child order.
                            if (itr.gameObject.name.StartsWith(placement.building.name) && !itr.IsPlaced())
                            {
                                currentBuilding = itr.gameObject;
                                break;
                            }
                        }
                        break;
                    case cathedral.Color.White:
                        foreach (BuildingManager itr in buildings.transform.Find("White").transform.GetComponentsInChildren<BuildingManager>())
                        {
                            if (itr.gameObject.name.StartsWith(placement.building.name) && !itr.IsPlaced())
                            {
                                currentBuilding = itr.gameObject;
                                break;
                            }
                        }
                        break;
                    case cathedral.Color.Blue:
                        currentBuilding = buildings.transform.Find("Cathedral").gameObject;
                        break;
                    default:
                        break;
                }
                currentBuilding.GetComponent<BuildingManager>().moves = true;
                // Board y is negated to match the scene axes; the Up positions are offset by
                // height on Z, the level the piece travels at.
                targetPositionUp = new Vector3(placement.position.x, -placement.position.y, height);
                targetPosition = new Vector3(placement.position.x, -placement.position.y, 0);
                buildingPosition = currentBuilding.transform.localPosition;
                buildingPositionUp = buildingPosition + new Vector3(0, 0, height);
                float newRotation = directionToDegree(placement.direction, placement.building.turnable);
                // ensures that the spin has the shortest way
                if (Math.Abs(newRotation - currentBuilding.transform.localEulerAngles.z) > 180)
                {
                    // localEulerAngles.z lies in 0..360 while the targets run from 0 to -270, so a
                    // target of -270 from 0 becomes 90, and a target of 0 from 270 becomes 360.
                    newRotation += 360;
                }
                targetDirection = new Vector3(0, 0, newRotation);
                buildingDirection = currentBuilding.transform.localEulerAngles;
            }

            if (currentBuilding != null)
            {
                float pauseProgress = 0.2f; // progress spent in pause at highest point
                // With maxFrameCounter 50 and pauseProgress 0.2 there are three phases: counters
                // 49 to 40 lift the piece to buildingPositionUp (t from 0.1 to 1), 39 to 10 move
                // and rotate it to the target (t = 1 - (counter - 10) / 30), and 9 to 0 lower it
                // onto the cell (t = 1 - counter / 10).
                if (frameCounter >= maxFrameCounter * (1f-pauseProgress))
                {
                    currentBuilding.transform.localPosition = Vector3.Lerp(buildingPosition, buildingPositionUp, 1f - (frameCounter - (maxFrameCounter - (maxFrameCounter * pauseProgress))) / (maxFrameCounter * pauseProgress));
                }
                else if (frameCounter >= maxFrameCounter * pauseProgress)
                {
                    currentBuilding.transform.localPosition = Vector3.Lerp(buildingPositionUp, targetPositionUp, 1f - (frameCounter - (maxFrameCounter * pauseProgress)) / (maxFrameCounter * (1f - 2f * pauseProgress)));
                    currentBuilding.transform.localEulerAngles = Vector3.Lerp(buildingDirection, targetDirection, 1f - (frameCounter - (maxFrameCounter * pauseProgress)) / (maxFrameCounter * (1f - 2f * pauseProgress)));
                }
                else
                {
                    currentBuilding.transform.localPosition = Vector3.Lerp(targetPositionUp, targetPosition, 1f - (frameCounter / (maxFrameCounter * pauseProgress)));
                }

                // turn is over
                if (frameCounter <= 0f)
                {
                    // The game itself changes only here, after the animation; ai = true marks the
                    // turn as an AI turn for the listeners.
                    gameController.takeTurn(placement, true);
                    currentBuilding.GetComponent<BuildingManager>().moves = false;
                    isRunning = false;
                    EnableDeepview(true);
                    
                    if (statusFrameEventHandler.isActiveAndEnabled)
                    {
                        statusFrameEventHandler.recalculateAllSizes();
                    }
                    
                }
            }
        }
    }

    private float directionToDegree(cathedral.Direction direction, cathedral.Turnable turnable)
    {
        // The direction is reduced modulo the building's turnable value before mapping, and a
        // result outside the four cases gives 0; the angles are negative, so the rotation runs the
        // other way round Z.
        cathedral.Direction simplifiedDirection = (cathedral.Direction)((int)direction % (int)turnable);
        switch (simplifiedDirection)
        {
            case cathedral.Direction._0:
                return 0f;
            case cathedral.Direction._90:
                return -90f;
            case cathedral.Direction._180:
                return -180f;
            case cathedral.Direction._270:
                return -270f;
            default:
                return 0f;
        }
    }

    public void kiTurnStart()
    {
        Audio.AudioController.getInstance().PlaySound("click");
        // A move starts only if no search thread is alive and isRunning is false, which covers
        // both the search and the animation, so a second click just logs.
        if (aiThread == null || !aiThread.IsAlive)
        {
            // read from Filter to be up to date with genome
            if (!isRunning)
            {
                isRunning = true;

                // disable deepview
                EnableDeepview(false);

                filters.setFilterSelection();

                aiThread = new System.Threading.Thread(kiTurnBackground);
                // A background thread, so a search still running does not keep the process alive
                // on exit.
                aiThread.IsBackground = true;
                aiThread.Name = "KI Turn";
                aiThread.Start();
                return;
            }
        }
        LOGGER.Log(TAG, "Only one KI turn at a time!");
    }

    void kiTurnBackground()
    {
        // Runs on the worker thread, against the same game object that GetGame returns.
        placement = gameController.GetKI().getATurn(gameController.GetGame());
        if (placement != null)
        {
            currentBuilding = null;
            // These two writes hand the move over to FixedUpdate, which starts animating on its
            // next step.
            frameCounter = maxFrameCounter;
        }
        else
        {
            // The forfeit and the button change touch the game and the UI, so they are queued onto
            // the main thread; isRunning is cleared at once, possibly before they run.
            UnityToolbag.Dispatcher.InvokeAsync(() => { gameController.forfeitTurn(true); EnableDeepview(true); });
            isRunning = false;
        }
    }

    void EnableDeepview(bool enable)
    {
        // The disabled state is shown at half alpha, together with turning off interactable.
        Color newColor = deepViewImage.color;
        if (enable)
        {
            deepView.interactable = true;
            newColor.a = 1f;
        }
        else
        {
            deepView.interactable = false;
            newColor.a = 0.5f;
        }
        deepViewImage.color = newColor;
    }
}
