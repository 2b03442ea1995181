/*
 * Points the LocalizeStringEvent on this object at a new table entry key.
 */
using UnityEngine;
using UnityEngine.Localization.Components;

public class LocalizationTextHandler : MonoBehaviour
{
    public void setTextByTag(string tag)
    {
        gameObject.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = tag;
    }
}
