/*
 * Wraps ki.FitToSpace, created in Start; addAsNewComponent adds another such component to an
 * object.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class FitToSpace : BasicFilter
    {
        void Start()
        {
            filter = new ki.FitToSpace();
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<FitToSpace>();
        }
    }
}
