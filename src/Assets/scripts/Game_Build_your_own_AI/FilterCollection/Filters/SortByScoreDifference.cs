/*
 * Wraps ki.SortByScoreDifference, built in Start with a fixed false argument; addAsNewComponent
 * adds another such component.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class SortByScoreDifference : BasicFilter
    {
        void Start()
        {
            filter = new ki.SortByScoreDifference(false);
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<SortByScoreDifference>();
        }
    }
}
