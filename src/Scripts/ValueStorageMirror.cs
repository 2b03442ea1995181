/*
 * Stores a building and a mirror string. Setting either one clears the shared WaitingForValue
 * flag, so the flag drops after the first of the two writes, not after both.
 */
using UnityEngine;

public class ValueStorageMirror : MonoBehaviour
{
    private string _building;
    private string _mirroredOver;

    public string Building
    {
        get { return _building; }
        set
        {
            _building = value;
            WaitingForValue = false;
        }
    }

    public string MirroredOver
    {
        get { return _mirroredOver; }
        set
        {
            _mirroredOver = value;
            WaitingForValue = false;
        }
    }

    public bool WaitingForValue { get; set; }
}
