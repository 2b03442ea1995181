/*
 * Wraps ki.DoIKnowIt, created in Start; addAsNewComponent adds another such component elsewhere.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class DoIKnowIt : BasicFilter
    {
        void Start()
        {
            filter = new ki.DoIKnowIt();
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<DoIKnowIt>();
        }
    }
}
