/*
 * Holds one value of each type in settable properties on a GameObject for other scripts to read;
 * it has no logic.
 */
using UnityEngine;

public class ValueStorage : MonoBehaviour
{
    public long longStorage1 { get; set; }
    public int intStorage1 { get; set; }
    public uint uintStorage1 { get; set; }
    public float floatStorage1 { get; set; }
    public string stringStorage1 { get; set; }
    public string stringStorage2 { get; set; }
    public double doubleStorage1 { get; set; }
}
