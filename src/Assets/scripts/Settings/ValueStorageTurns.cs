/*
 * Holds an integer turn count on a GameObject.
 */
using UnityEngine;

namespace Scripts.Localization
{
    public class ValueStorageTurns : MonoBehaviour
    {
        public int turns { get; set; }
    }
}
