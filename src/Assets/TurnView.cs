/*
 * Rebuilds the whole game on a 3D board: DisplayTurn instantiates a copy of each turn's placed
 * building under placedBuildings, and Clear destroys them and resets the view rotation.
 * DisplayTurn does not remove earlier pieces itself. Cells and directions are mapped the same way
 * as in TurnExplorer3DView.
 */
using UnityEngine;

public class TurnView : MonoBehaviour
{
    // for placement
    [SerializeField] private Transform view;
    [SerializeField] private Vector3 baseRotation;
    [SerializeField] private Transform placedBuildings;
    [SerializeField] private GameObject buildingLists;
    [SerializeField] private Material highlight;

    // for display
    public void DisplayTurn(cathedral.Game game, bool withTurn = true)
    {
        foreach(var turn in game.turns)
        {
            // Turns without an action give no piece and are skipped.
            var g = placeBuilding(turn.action);
            // With withTurn set, only the last turn's piece is highlighted, on each direct child's
            // renderer.
            if (withTurn && g != null && game.lastTurn() == turn)
            {
                foreach (Transform t in g.transform)
                {
                    t.gameObject.GetComponent<Renderer>().material = highlight;
                }
            }
        }
    }

    // for display
    // creates placemtn.building at Postion, does only work for 'normal' buildings - no specials

    private GameObject placeBuilding(cathedral.Placement placement)
    {
        if (placement == null)
        {
            return null;
        }
        GameObject go = Instantiate(buildingLists.transform.Find(placement.building.color.ToString()).Find(placement.building.name).gameObject, placedBuildings);
        Translate(go, placement.position);
        Turn(go, placement.direction, placement.building.turnable);

        return go;
    }

    public void Clear()
    {
        view.localEulerAngles = baseRotation;
        // Destroy takes effect at the end of the frame, so the loop can go on over the children it
        // removes.
        foreach (Transform placedBuild in placedBuildings)
        {
            Destroy(placedBuild.gameObject);
        }
    }

    private void Translate(GameObject building, cathedral.Position position)
    {
        // Cell (0, 0) maps to (-4.5, 4.5) and (9, 9) to (4.5, -4.5), which centres a 10 by 10
        // board.
        building.transform.localPosition = new Vector3(position.x - 4.5f, -position.y + 4.5f, 0f);
    }

    private void Turn(GameObject building, cathedral.Direction direction, cathedral.Turnable turnable)
    {
        // The direction is reduced modulo turnable; other results leave the rotation the prefab
        // was instantiated with.
        switch ((cathedral.Direction)((int)direction % (int)turnable))
        {
            case cathedral.Direction._0:
                building.transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;

            case cathedral.Direction._90:
                building.transform.localRotation = Quaternion.Euler(0, 0, -90);
                break;

            case cathedral.Direction._180:
                building.transform.localRotation = Quaternion.Euler(0, 0, -180);
                break;

            case cathedral.Direction._270:
                building.transform.localRotation = Quaternion.Euler(0, 0, -270);
                break;
        }
    }
}
