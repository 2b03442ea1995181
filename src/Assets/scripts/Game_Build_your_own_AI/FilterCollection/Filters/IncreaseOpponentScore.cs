/*
 * Wraps ki.IncreaseOpponentScore, created in Start; addAsNewComponent adds another such component
 * to an object.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class IncreaseOpponentScore : BasicFilter
    {
        void Start()
        {
            filter = new ki.IncreaseOpponentScore();
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<IncreaseOpponentScore>();
        }
    }
}
