/*
 * Holds one turn's number, color, building, x and y position, and direction as plain properties on
 * a GameObject.
 */
using UnityEngine;

namespace Scripts.Localization
{
    public class ValueStorageTurnData : MonoBehaviour
    {
        public int turnNumber { get; set; }

        public string color { get; set; }

        public string building { get; set; }

        public int x { get; set; }

        public int y { get; set; }

        public string direction { get; set; }
    }
}
