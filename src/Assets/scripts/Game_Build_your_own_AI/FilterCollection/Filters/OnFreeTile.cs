/*
 * Wraps ki.OnFreeTile, created in Start; addAsNewComponent adds another such component to an
 * object.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class OnFreeTile : BasicFilter
    {
        void Start()
        {
            filter = new ki.OnFreeTile();
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<OnFreeTile>();
        }
    }
}
