/*
 * Wraps ki.GoodCathedralPlacement, created in Start; addAsNewComponent adds another such component
 * to an object.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class GoodCathedralPlacement : BasicFilter
    {
        void Start()
        {
            filter = new ki.GoodCathedralPlacement();
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<GoodCathedralPlacement>();
        }
    }
}
