/*
 * Draws a game's board state as prefab instances under placedBuildings, using the same
 * color-then-name prefab lookup as BuildingViewer. It also adds extra placements, tile markers for
 * cells, placements or positions, and can clear everything. Translate and Turn map board cells and
 * directions to local transforms.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Localization;
using cathedral;
using UnityEngine.UI;
using System;
using Color = cathedral.Color;


public class GameViewer : MonoBehaviour
{

    [SerializeField]
    private Transform view;

    [SerializeField]
    private Vector3 baseRotation;

    [SerializeField]
    private Transform placedBuildings;

    [SerializeField]
    private GameObject buildingLists;

    [SerializeField]
    private Material highlight;

    public void SetGame(Game game, HashSet<Placement> toHighlight = null)
    {
        foreach (Transform placedBuilding in placedBuildings)
        {
            Destroy(placedBuilding.gameObject);
        }
        // Destroy takes effect at the end of the frame, so the old pieces vanish after the new
        // ones are added. The view's rotation is reset to baseRotation.
        view.localEulerAngles = baseRotation;
        foreach (Placement placement in game.getBoard().placedBuildings)
        {
            GameObject prefab = buildingLists.transform.Find(placement.building.color.ToString()).Find(placement.building.name).gameObject;
            GameObject building = Instantiate(prefab, placedBuildings);
            Translate(building, placement.position);
            Turn(building, placement.direction, placement.building.turnable);
            // Highlighted placements get the highlight material on each direct child.
            if(toHighlight != null && toHighlight.Contains(placement))
            {
                foreach (Transform place in building.transform)
                {
                    place.gameObject.GetComponent<Renderer>().material = highlight;
                }
            }
        }
    }

    /// <summary>
    /// Adds one placement without clearing the view. An optional material replaces the material of
    /// each direct child.
    /// </summary>
    public void AddPlacement(Placement placement, Material material = null)
    {
        GameObject prefab = buildingLists.transform.Find(placement.building.color.ToString()).Find(placement.building.name).gameObject;
        GameObject building = Instantiate(prefab, placedBuildings);
        Translate(building, placement.position);
        Turn(building, placement.direction, placement.building.turnable);
        if (material != null)
        {
            foreach (Transform place in building.transform)
            {
                place.gameObject.GetComponent<Renderer>().material = material;
            }
        }
    }

    public void AddPlacements(IEnumerable<Placement> placements, Material material = null)
    {
        foreach (Placement placement in placements)
        {
            AddPlacement(placement, material);
        }
    }

    void Translate(GameObject building, Position position)
    {
        // Centers the 10x10 board on the origin and flips rows downward: cell (0,0) goes to (-4.5,
        // 4.5) and cell (9,9) to (4.5, -4.5).
        building.transform.localPosition = new Vector3(position.x - 4.5f, -position.y + 4.5f, 0);
    }

    void Turn(GameObject building, Direction direction, Turnable turnable)
    {
        // Same mapping as BuildingManager.Turn: the direction is reduced modulo the orientation
        // count and turned about negative Z.
        switch ((Direction)((int)direction % (int)turnable))
        {
            case Direction._0:
                building.transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;
            case Direction._90:
                building.transform.localRotation = Quaternion.Euler(0, 0, -90);
                break;
            case Direction._180:
                building.transform.localRotation = Quaternion.Euler(0, 0, -180);
                break;
            case Direction._270:
                building.transform.localRotation = Quaternion.Euler(0, 0, -270);
                break;
        }
    }

    public void HighlightTiles(Game game, Color color, GameObject tile)
    {
        for (int y = 0; y < 10; ++y)
        {
            for (int x = 0; x < 10; ++x)
            {
                // The board is indexed [row, column], so y comes first.
                if (game.getBoard().board[y, x] == color)
                {
                    GameObject building = Instantiate(tile, placedBuildings);
                    Translate(building, new Position(x, y));
                }
            }
        }
    }

    /// <summary>
    /// Places one tile at each placement's anchor cell.
    /// </summary>
    public void HighlightTiles(List<Placement> placements, Color color, GameObject tile)
    {
        foreach (Placement placement in placements)
        {
            GameObject building = Instantiate(tile, placedBuildings);
            Translate(building, new Position(placement.position.x, placement.position.y));
        }
    }

    public void HighlightPositions(List<Position> positions, GameObject tile)
    {
        foreach (Position position in positions)
        {
            // Positions that are not Viable are skipped.
            if (position.Viable)
            {
                GameObject building = Instantiate(tile, placedBuildings);
                Translate(building, position);
            }
        }
    }

    /// <summary>
    /// Removes every child, including pieces and tiles. Destruction takes effect at the end of the
    /// frame.
    /// </summary>
    public void Clear()
    {
        foreach(Transform placedBuilding in placedBuildings)
        {
            Destroy(placedBuilding.gameObject);
        }
    }
}
