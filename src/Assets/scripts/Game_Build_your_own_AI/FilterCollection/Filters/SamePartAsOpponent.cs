/*
 * Wraps ki.SamePartAsOpponent, created in Start; addAsNewComponent adds another such component to
 * an object.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class SamePartAsOpponent : BasicFilter
    {
        void Start()
        {
            filter = new ki.SamePartAsOpponent();
        }
        
        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<SamePartAsOpponent>();
        }
    }
}
