/*
 * Draws one candidate turn as a 10 by 10 tile minimap and reacts to clicks on it. setTargets must
 * come before setTurn, because setTurn reads the view to choose the background. When only is set,
 * a click adds the turn's piece to the 3D view as a coloured special. Otherwise a click clears the
 * view, shows this turn in full and makes this item the current one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Tilemaps;

public class TurnExplorerItem : MonoBehaviour
{
    [SerializeField] private Image background;
    [SerializeField] private Material active;
    [SerializeField] private Material inactive;
    [SerializeField] private Tile none;
    [SerializeField] private Tile blue;
    [SerializeField] private Tile black;
    [SerializeField] private Tile black_owned;
    [SerializeField] private Tile white;
    [SerializeField] private Tile white_owned;
    [SerializeField] private Tile current;
    [SerializeField] private Tilemap tilemap;
    private TurnExplorer3DView view;

    public ki.PossibleTurn turn { get; private set; }
    public int turnNumber { get; private set; }
    public int id { get; private set; }
    public bool only { get; private set; }
    public Material coloring { get; private set; }

    public void setTurn(ki.PossibleTurn turn, int turnNumber)
    {
        this.turn = turn;
        this.turnNumber = turnNumber;
        // Row i and column j map to tile (j, -i), so row 0 is the top line and rows grow downward.
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                // Cells covered by the turn's own building get the current tile instead of the
                // board colour.
                if (isBuilding(j, i, turn))
                {
                    tilemap.SetTile(new Vector3Int(j, -i, 0), current);
                    continue;
                }
                // Colours without a case leave whatever tile was there before.
                switch (turn.GetBoard(true).board[i, j])
                {
                    case cathedral.Color.None:
                        tilemap.SetTile(new Vector3Int(j, -i, 0), none);
                        break;
                    case cathedral.Color.Blue:
                        tilemap.SetTile(new Vector3Int(j, -i, 0), blue);
                        break;
                    case cathedral.Color.Black:
                        tilemap.SetTile(new Vector3Int(j, -i, 0), black);
                        break;
                    case cathedral.Color.Black_Owned:
                        tilemap.SetTile(new Vector3Int(j, -i, 0), black_owned);
                        break;
                    case cathedral.Color.White:
                        tilemap.SetTile(new Vector3Int(j, -i, 0), white);
                        break;
                    case cathedral.Color.White_Owned:
                        tilemap.SetTile(new Vector3Int(j, -i, 0), white_owned);
                        break;
                }
            }
        }
        // Matching is by turn number, so an item rebuilt for the turn on display comes up active.
        if (view.GetCurrentTurnNumber() == turnNumber)
        {
            background.material = active;
        }
        else
        {
            background.material = inactive;
        }
    }

    public void Button()
    {
        System.Console.WriteLine("B " + turnNumber);
        if (only)
        {
            // Only mode leaves the view's current item and its other pieces untouched.
            view.PlaceSpecial(id, turn.placement, coloring);
        }
        else
        {
            view.Clear();
            view.setDisplay(turn);
            view.SetTurnData(turnNumber, turn.placement.building.color.ToString(), turn.placement.building.name, turn.placement.position.x, turn.placement.position.y, turn.placement.direction.ToString());
            // Deactivates the item shown before, ahead of this one being set active below.
            view.setCurrentDisplayedItem(this);
        }

        background.material = active;
    }

    public void Deactivate()
    {
        background.material = inactive;
    }

    private bool isBuilding(int x, int y, ki.PossibleTurn turn)
    {
        // Checks each part offset of the building, turned to the placement direction, plus the
        // placement position against the cell; x is the column and y the row.
        foreach (var buildingParts in turn.placement.building.turn(turn.placement.direction))
        {
            if (buildingParts.x + turn.placement.position.x == x && buildingParts.y + turn.placement.position.y == y)
            {
                return true;
            }
        }
        return false;
    }

    public void setTargets(TurnExplorer3DView view, int id = 0, bool only = false, Material coloring = null)
    {
        this.view = view;
        this.id = id;
        this.only = only;
        this.coloring = coloring;
    }
}
