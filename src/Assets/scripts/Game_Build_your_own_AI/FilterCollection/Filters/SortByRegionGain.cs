/*
 * Wraps ki.SortByRegionGain, built in Start with a fixed false argument; addAsNewComponent adds
 * another such component.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class SortByRegionGain : BasicFilter
    {
        void Start()
        {
            filter = new ki.SortByRegionGain(false);
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<SortByRegionGain>();
        }
    }
}
