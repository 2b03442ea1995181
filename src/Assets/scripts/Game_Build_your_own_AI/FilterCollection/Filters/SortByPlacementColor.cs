/*
 * Wraps ki.SortByPlacementColor, built in Start with a fixed true argument; addAsNewComponent adds
 * another such component.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class SortByPlacementColor : BasicFilter
    {
        void Start()
        {
            filter = new ki.SortByPlacementColor(true);
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<SortByPlacementColor>();
        }
    }
}
