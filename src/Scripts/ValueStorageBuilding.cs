/*
 * Stores a building string; setting it always clears WaitingForValue, so a reader can see that a
 * value was written after the flag was set true.
 */
using UnityEngine;

public class ValueStorageBuilding : MonoBehaviour
{
    private string _building;

    public string Building
    {
        get { return _building; }
        set
        {
            _building = value;
            WaitingForValue = false;
        }
    }

    public bool WaitingForValue { get; set; }
}
