/*
 * Wraps ki.SortByScore, built in Start with a fixed false argument; addAsNewComponent adds another
 * such component.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class SortByScore : BasicFilter
    {
        void Start()
        {
            filter = new ki.SortByScore(false);
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<SortByScore>();
        }
    }
}
