/*
 * Wraps ki.DoNotFallBehindOpponentInScore, created in Start; addAsNewComponent adds another such
 * component to an object.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class DoNotFallBehindOpponentInScore : BasicFilter
    {
        void Start()
        {
            filter = new ki.DoNotFallBehindOpponentInScore();
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<DoNotFallBehindOpponentInScore>();
        }
    }
}
