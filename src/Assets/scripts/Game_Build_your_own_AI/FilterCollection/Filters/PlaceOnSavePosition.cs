/*
 * Wraps ki.PlaceOnSavePosition, created in Start; addAsNewComponent adds another such component to
 * an object.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class PlaceOnSavePosition : BasicFilter
    {
        void Start()
        {
            filter = new ki.PlaceOnSavePosition();
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<PlaceOnSavePosition>();
        }
    }
}
