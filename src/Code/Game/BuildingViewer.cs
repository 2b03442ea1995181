/*
 * Creates a display copy of a building. The prefab is looked up under buildingList by the
 * building's color name, then its name, and parented to place. Unselected copies get the
 * notSelected material, and the instance is returned for the caller to keep or destroy.
 */
using cathedral;
using UnityEngine;
using static GameController;

public class BuildingViewer : MonoBehaviour
{
    [SerializeField]
    private Transform place;

    [SerializeField]
    private GameObject buildingList;

    [SerializeField]
    private Material notSelected;
    public GameObject SetBuilding(Building building, bool selected = true)
    {
        GameObject prefab = buildingList.transform.Find(building.color.ToString()).Find(building.name).gameObject;
        GameObject myBuilding = Instantiate(prefab, this.place);
        // Only direct children are recolored, and each must have a Renderer.
        if (!selected)
        {
            foreach(Transform place in myBuilding.transform)
            {
                place.gameObject.GetComponent<Renderer>().material = notSelected;
            }
        }

        return myBuilding;
    }
}
