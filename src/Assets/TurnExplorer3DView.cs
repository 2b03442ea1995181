/*
 * Shows a 3D preview of a board together with the text details of one turn. setDisplay and
 * FillField instantiate copies of building prefabs under placedBuildings, and PlaceSpecial adds
 * highlighted extra pieces keyed by id. Clear destroys all of them and resets the view rotation
 * and the text. setCurrentDisplayedItem tracks the shown TurnExplorerItem so the previous one can
 * be deactivated, and GetCurrentTurnNumber reports that item's turn number.
 */
using UnityEngine;
using UnityEngine.Localization.Components;

public class TurnExplorer3DView : MonoBehaviour
{
    [SerializeField] private TMPro.TextMeshProUGUI data;
    [SerializeField] private LocalizeStringEvent dataLocalization;
    [SerializeField] private LocalizeStringEvent dataColorLocalization;
    [SerializeField] private LocalizeStringEvent dataBuildingLocalization;
    [SerializeField] private LocalizeStringEvent dataDirectionLocalization;
    [SerializeField] private Scripts.Localization.ValueStorageTurnData dataValues;

    // for placement
    [SerializeField] private Transform view;
    [SerializeField] private Vector3 baseRotation;
    [SerializeField] private Transform placedBuildings;
    [SerializeField] private GameObject buildingLists;
    [SerializeField] private Material highlight;
    private TurnExplorerItem currentDisplayedItem;
    private int turnNumber = -1;
    /// <summary>
    /// Extra pieces added by PlaceSpecial, one per id; Clear destroys them together with the other
    /// children and empties this map.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, GameObject> specials = new System.Collections.Generic.Dictionary<int, GameObject>();

    // for display
    public void setDisplay(ki.PossibleTurn turn)
    {
        foreach (var building in turn.GetBoard(true).placedBuildings)
        {
            var g = placeBuilding(building);
            // The building at the turn's own placement position is highlighted; every direct child
            // of that instance is expected to carry a Renderer.
            if (building.position == turn.placement.position)
            {
                foreach (Transform t in g.transform)
                {
                    t.gameObject.GetComponent<Renderer>().material = highlight;
                }
            }
        }
    }

    public void FillField(cathedral.Game game)
    {
        // Places the buildings from the board of the game's last turn, with no highlight.
        foreach(var building in game.lastTurn().board.placedBuildings)
        {
            placeBuilding(building);
        }
    }

    public void PlaceSpecial(int id, cathedral.Placement placement, Material highlight)
    {
        // The new piece is created before the old one with the same id is destroyed, so each id
        // keeps one piece; the highlight parameter here hides the field of the same name.
        var plc = placeBuilding(placement);
        foreach (Transform t in plc.transform)
        {
            t.gameObject.GetComponent<Renderer>().material = highlight;
        }
        if (specials.ContainsKey(id))
        {
            Destroy(specials[id]);
            specials.Remove(id);
        }
        specials.Add(id, plc);
    }

    public void setCurrentDisplayedItem(TurnExplorerItem newItem)
    {
        // The previous item is deactivated even when the same item is chosen again;
        // TurnExplorerItem.Button sets its background active afterwards.
        if (currentDisplayedItem != null)
        {
            currentDisplayedItem.Deactivate();
        }
        currentDisplayedItem = newItem;
        turnNumber = newItem.turnNumber;
    }

    public void SetTurnData(int aTurnNumber, string aColor, string aBuilding, int aX, int aY, string aDirection)
    {
        dataValues.turnNumber = aTurnNumber;
        dataValues.x = aX;
        dataValues.y = aY;
        // Blue pieces get no colour entry; every other colour uses its name as the table key.
        if (aColor.Equals(cathedral.Color.Blue.ToString()))
        {
            dataColorLocalization.StringReference.TableEntryReference = string.Empty;
        }
        else
        {
            dataColorLocalization.StringReference.TableEntryReference = aColor;
        }
        // Building keys are prefixed and upper-cased, so a name abc looks up BUILD_ABC.
        dataBuildingLocalization.StringReference.TableEntryReference = ("BUILD_" + aBuilding.ToUpperInvariant());
        dataDirectionLocalization.StringReference.TableEntryReference = aDirection;
        dataLocalization.RefreshString();
    }

    public int GetCurrentTurnNumber()
    {
        // Returns -1 until an item has been shown; Clear does not reset the item, so its number
        // stays after clearing.
        if (currentDisplayedItem != null)
        {
            return turnNumber;
        }
        else return -1;
    }

    // for display
    // creates placemtn.building at Postion, does only work for 'normal' buildings - no specials

    private GameObject placeBuilding(cathedral.Placement placement)
    {
        GameObject go = Instantiate(buildingLists.transform.Find(placement.building.color.ToString()).Find(placement.building.name).gameObject, placedBuildings);
        Translate(go, placement.position);
        Turn(go, placement.direction, placement.building.turnable);

        return go;
    }

    public void Clear()
    {
        data.text = "";
        view.localEulerAngles = baseRotation;
        foreach (Transform placedBuild in placedBuildings)
        {
            // Destroy takes effect at the end of the frame, so the loop can go on over the
            // children it removes.
            Destroy(placedBuild.gameObject);
        }
        specials.Clear();
    }

    private void Translate(GameObject building, cathedral.Position position)
    {
        // Maps board cells onto a grid centred on the origin with rows running down: cell (0, 0)
        // lands at (-4.5, 4.5) and (9, 9) at (4.5, -4.5).
        building.transform.localPosition = new Vector3(position.x - 4.5f, -position.y + 4.5f, 0f);
    }

    private void Turn(GameObject building, cathedral.Direction direction, cathedral.Turnable turnable)
    {
        // Reduces the direction modulo turnable, as the AI animation does; other results keep the
        // prefab's own rotation.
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
