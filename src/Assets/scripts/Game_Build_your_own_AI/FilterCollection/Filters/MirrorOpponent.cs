/*
 * Wraps ki.MirrorOpponent, built in Start with the inspector's Mirror value.
 * getMirrorOpponentFilter casts the held filter back, and addAsNewComponent adds another
 * MirrorOpponent to an object.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class MirrorOpponent : BasicFilter
    {
        public ki.MirrorOpponent.Mirror value;
        void Start()
        {
            filter = new ki.MirrorOpponent(value);
        }

        public ki.MirrorOpponent getMirrorOpponentFilter()
        {
            return (ki.MirrorOpponent)filter;
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<MirrorOpponent>();
        }
    }
}
