/*
 * Keeps one draggable building piece in step with the game board. Every frame, Update claims a
 * matching board placement, snaps to it, releases it when it leaves the board, or sends the loose
 * piece back to its rest spot. Mouse input rotates the piece on a short click and drags it over
 * the ground plane. On release it tries to place the piece through the GameController. Static
 * lists shared by all pieces keep two pieces with the same id from snapping to the same placement.
 */
using System.Collections.Generic;
using System.Diagnostics;
using cathedral;
using UnityEngine;
using UnityEngine.EventSystems;
using Audio;
using System;

public class BuildingManager: MonoBehaviour
{
    public int id;
    public GameObject ground;
    private Plane plane;

    /// <summary>
    /// initialize runs on the first Update that finds a GameController, not in Start.
    /// </summary>
    private bool firstRun = true;

    /// <summary>
    /// Rest position off the board, in local units. It starts at the piece's initial position and
    /// moves only when a drop or a push lands far enough outside the board.
    /// </summary>
    private float xOutOfField;
    private float yOutOfField;

    private int currentTurn = -1;

    private Direction currentDirection;
    private Turnable turnable;

    private GameController gameController;

    /// <summary>
    /// Shared by all pieces, so one drag stops every other piece from drifting or being pushed.
    /// </summary>
    private static bool somethingIsBeingDragged = false;


    private bool placed = false;
    private bool dragging = false;
    private Placement buildingPlacement;

    /// <summary>
    /// Placements already claimed by some piece. Access goes through a lock on the list.
    /// </summary>
    private static List<Placement> placedThings = new List<Placement>();

    /// <summary>
    /// Registry of every initialized piece. Pieces add themselves in initialize and remove
    /// themselves in OnDestroy.
    /// </summary>
    public static List<BuildingManager> ALLBUILDINGS = new List<BuildingManager>();

    static void AddToPlacedThings(Placement placement)
    {
        lock (placedThings)
        {
            if(placement != null)
                placedThings.Add(placement);
        }
    }

    static void RemoveFromPlacedThings(Placement placement)
    {
        lock (placedThings)
        {
            placedThings.Remove(placement);
        }
    }

    static bool PlacedThingsContains(Placement placement)
    {
        lock (placedThings)
        {
            return placedThings.Contains(placement);
        }
    }

    private Rigidbody body;
    private void initialize()
    {
        gameController = Camera.main.GetComponent<GameController>();
        xOutOfField = transform.localPosition.x;
        yOutOfField = transform.localPosition.y;
        // Reads how many orientations this piece has from the game's building with the same id.
        turnable = gameController.GetGame().getAllBuildings().Find(b => b.id == id).turnable;

        ALLBUILDINGS.Add(this);
        calculatePlane();

        body = GetComponent<Rigidbody>();

        timeToClick = new Stopwatch();
    }

    void calculatePlane() {
        //Calculate the gameObject's plane by taking the ground's object dimensions and position.
        MeshFilter meshFilter = ground.GetComponent<MeshFilter>();
        // Builds the drag plane from the ground mesh's first normal in world space through the
        // ground's position, which treats the ground as flat.
        Vector3 groundNormal = meshFilter.transform.TransformDirection(meshFilter.mesh.normals[0]);
        plane = new Plane(groundNormal, ground.transform.position);

    }

    void Update()
    {
        // Until a GameController is found, Update returns early every frame and does nothing else.
        if (gameController == null) {
            gameController = Camera.main.GetComponent<GameController>();
            return;
        }


        if (firstRun) {
            initialize();
            firstRun = false;
        }

        // All board placements of this building id. More than one piece may share an id, hence the
        // claim check below.
        List<Placement> placements = gameController.GetGame().getBoard().placedBuildings.FindAll(p => p.building.id == id);


        // The piece claims the first placement not already taken by another piece, then stops
        // because placed becomes true.
        if (placements.Count != 0 && buildingPlacement == null){
            placements.ForEach(p => {
                if (!placed && !PlacedThingsContains(p)) {
                    Turn(p.direction);
                    Translate(p.position);
                    AddToPlacedThings(p);
                    placed = true;
                    buildingPlacement = p;
                }
            });
        }

        // Math.Abs is applied to the local coordinates because Translate stores y negated. A drift
        // of more than 0.01 snaps the piece back to its cell.
        if (placed && buildingPlacement != null && (Math.Abs(buildingPlacement.position.x - Math.Abs(transform.localPosition.x)) > 0.01 || Math.Abs(buildingPlacement.position.y - Math.Abs(transform.localPosition.y)) > 0.01)) {
             Translate(buildingPlacement.position);
        }


        // The claimed placement is gone from the board, so the piece releases it and becomes loose
        // again.
        if (placed && buildingPlacement != null && !placements.Contains(buildingPlacement))
        {
            
            RemoveFromPlacedThings(buildingPlacement);
            buildingPlacement = null;
            placed = false;
        }

        // A loose piece that is not dragged and not flagged as moving returns to its rest spot
        // with its chosen direction.
        if (!moves && !placed && !dragging) {
            if (transform.localPosition.x != xOutOfField || transform.localPosition.y != yOutOfField )
            {
                transform.localPosition = new Vector3(xOutOfField, yOutOfField, 0);
                Turn(currentDirection);
            }
        }
    }

    void Translate(Position position) {
        transform.localPosition = new Vector3(position.x, -position.y, 0);
    }

    void Turn(Direction direction) {
        // The direction is reduced modulo the number of orientations, and each case applies a
        // negative Z rotation in 90-degree steps.
        switch((Direction)((int)direction % (int)turnable)) {
            case Direction._0:
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;
            case Direction._90:
                transform.localRotation = Quaternion.Euler(0, 0, -90);
                break;
            case Direction._180:
                transform.localRotation = Quaternion.Euler(0, 0, -180);
                break;
            case Direction._270:
                transform.localRotation = Quaternion.Euler(0, 0, -270);
                break;
        }
    }


    public void OnMouseClick() {
        if (!placed)
        {
            // Rotation cycles through the piece's allowed orientations and works only while the
            // piece is not placed.
            ++currentDirection;
            currentDirection = (Direction)((int)currentDirection % (int)turnable);
            Turn(currentDirection);
            AudioController.getInstance().PlaySound("click");
        }
    }

    /// <summary>
    /// While true, dragging, return-to-rest and collision pushing are all suspended.
    /// </summary>
    public bool moves = false;

    private Vector3 touchPoint = Vector3.zero;

    //Eventhandler called by unity when drag happens
    public void OnMouseDrag() {
        if (!moves)
        {
            // The drag plane is recomputed only at the start of a drag.
            if (!placed && EventSystem.current.IsPointerOverGameObject())
            {
                if (!dragging)
                    calculatePlane();

                //Create a ray from the Mouse click position
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                //Initialise the enter variable
                float enter = 0.0f;

                int intPositionX;
                int intPositionY;

                if (plane.Raycast(ray, out enter))
                {
                    //Get the point that is clicked
                    Vector3 hitPoint = ray.GetPoint(enter);
                    // The offset between the piece and the cursor is taken once per drag, so the
                    // piece keeps its grip point instead of jumping to the cursor.
                    if(!dragging)
                        touchPoint = transform.position - hitPoint;
                    //Move your cube GameObject to the point where you clicked
                    dragging = true;
                    somethingIsBeingDragged = true;
                    transform.position = hitPoint + touchPoint;
                }
                intPositionX = Mathf.RoundToInt(transform.localPosition.x);
                intPositionY = Mathf.RoundToInt(-transform.localPosition.y);

                // Inside the 10x10 board, cells 0 to 9, the piece snaps to whole cells. Row
                // numbers grow downward, so local y is the negated row.
                if (intPositionX >= 0 && intPositionX < 10 && intPositionY >= 0 && intPositionY < 10)
                {
                    transform.localPosition = new Vector3(intPositionX, -intPositionY, 0);
                }
            }
        }
    }

    private Stopwatch timeToClick;

    /// <summary>
    /// Press-to-release time in milliseconds that still counts as a click.
    /// </summary>
    private const long TIMETOCLICK = 500;

    private void OnMouseDown()
    {
        timeToClick.Reset();
        timeToClick.Start();
    }

    /// <summary>
    /// A release within 500 ms over a pointer target rotates the piece. OnMouseDragEnd then runs
    /// either way, so a click also tries a placement at the current cell.
    /// </summary>
    private void OnMouseUp()
    {
        timeToClick.Stop();
        if (timeToClick.ElapsedMilliseconds < TIMETOCLICK  && EventSystem.current.IsPointerOverGameObject())
        {
            OnMouseClick();
        }

        OnMouseDragEnd();
    }



    public void OnMouseDragEnd() {
        if (!placed)
        {
            int intPositionX = Mathf.RoundToInt(transform.localPosition.x);
            int intPositionY = Mathf.RoundToInt(-transform.localPosition.y);

            // The placement uses the rounded cell, the chosen direction and the placeable building
            // with this id. takeTurn decides if it is accepted.
            Placement newPlacement = new Placement(intPositionX, intPositionY, currentDirection, gameController.GetGame().getPlacableBuildings().Find(b => b.id == id));
            if (gameController.takeTurn(newPlacement, false))
            {
                AddToPlacedThings(newPlacement);
                buildingPlacement = newPlacement;
                placed = true;
            }
            else if(intPositionX < -2 || intPositionX >= 12 || intPositionY < -2 || intPositionY >= 12)
            {
               
                // A failed drop more than two cells off the board becomes the new rest spot. For
                // example, column 13 is kept, while column 10 returns to the old spot in Update.
                xOutOfField = transform.localPosition.x;
                yOutOfField = transform.localPosition.y;
            }
            dragging = false;
            somethingIsBeingDragged = false;
        }
    }

    void setDropoff() {
        int intPositionX = Mathf.RoundToInt(transform.localPosition.x);
        int intPositionY = Mathf.RoundToInt(-transform.localPosition.y);

        // Same rule as a failed drop, but with a one-cell margin. It keeps a pushed piece's new
        // spot only when that spot is clear of the board.
        if (intPositionX < -1 || intPositionX >= 11 || intPositionY < -1 || intPositionY >= 11)
        {

            xOutOfField = transform.localPosition.x;
            yOutOfField = transform.localPosition.y;
        }
    }

    /// <summary>
    /// Moves the piece 1% of the way toward the ground's position per call. OnTouch calls it each
    /// frame while the piece is within 50 units of a camera frustum plane.
    /// </summary>
    public void MoveToMiddle() {
        
        if (!dragging && !placed && !somethingIsBeingDragged)
        {
            transform.position -= (transform.position - ground.transform.position) * 0.01f;
            setDropoff();
        }
    }

    /// <summary>
    /// Pushes the piece away from any touching object other than the ground by 1% of their
    /// separation per physics step, so loose pieces spread apart.
    /// </summary>
    private void OnCollisionStay(Collision other) {
        if (other.transform != ground.transform && !dragging && !placed && !somethingIsBeingDragged && !moves)
        {
            transform.position -= (other.transform.position - transform.position) * 0.01f;
            setDropoff();
        }
    }

    public bool IsPlaced()
    {
        return placed;
    } 

    /// <summary>
    /// Releases any claimed placement so another piece can take it.
    /// </summary>
    private void OnDestroy()
    {
        RemoveFromPlacedThings(buildingPlacement);
        ALLBUILDINGS.Remove(this);
    }
}
