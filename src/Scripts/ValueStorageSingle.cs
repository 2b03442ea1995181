/*
 * Holds a float shown through a LocalizeStringEvent and asks that event to refresh its string
 * whenever the value is set from here.
 */
using UnityEngine;
using UnityEngine.Localization.Components;

public class ValueStorageSingle : MonoBehaviour
{
    [SerializeField] private LocalizeStringEvent singleEvent;
    [SerializeField] private float defaultValue;

    public float single { get; set; }

    private void Start()
    {
        single = defaultValue;
        singleEvent.RefreshString();
    }

    public void setSingle(float min, float max)
    {
        // Stores the max argument as the new value.
        single = max;
        singleEvent.RefreshString();
    }
}
