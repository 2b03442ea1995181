/*
 * Wraps ki.PreventOpponentAreaClaim, created in Start; addAsNewComponent adds another such
 * component to an object.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class PreventOpponentAreaClaim : BasicFilter
    {
        void Start()
        {
            filter = new ki.PreventOpponentAreaClaim();
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<PreventOpponentAreaClaim>();
        }
    }
}
