/*
 * Finds a GameObject by exact name among all loaded objects, inactive ones included, and returns
 * the first match or null.
 */
using UnityEngine;

public class FindInactiveHelper : MonoBehaviour
{
    public static GameObject get(string name)
    {
        foreach (GameObject itr in Resources.FindObjectsOfTypeAll<GameObject>())
        {
            if (itr.name == name)
            {
                return itr;
            }
        }
        return null;
    }
}
