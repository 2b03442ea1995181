/*
 * Wraps ki.HighestBuildingScore, created in Start; addAsNewComponent adds another such component
 * to an object.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class HighestBuildingScore : BasicFilter
    {
        void Start()
        {
            filter = new ki.HighestBuildingScore();
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<HighestBuildingScore>();
        }
    }
}
