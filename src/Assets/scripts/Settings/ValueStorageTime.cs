/*
 * Holds an integer time value on a GameObject.
 */
using UnityEngine;

namespace Scripts.Localization
{
    public class ValueStorageTime : MonoBehaviour
    {
        public int time { get; set; }
    }
}
