/*
 * Wraps ki.ProtectFromCapture, created in Start; addAsNewComponent adds another such component to
 * an object.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class ProtectFromCapture : BasicFilter
    {
        void Start()
        {
            filter = new ki.ProtectFromCapture();
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<ProtectFromCapture>();
        }
    }
}
