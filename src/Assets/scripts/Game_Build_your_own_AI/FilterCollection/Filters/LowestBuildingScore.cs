/*
 * Wraps ki.LowestBuildingScore, created in Start; addAsNewComponent adds another such component to
 * an object.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class LowestBuildingScore : BasicFilter
    {
        void Start()
        {
            filter = new ki.LowestBuildingScore();
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<LowestBuildingScore>();
        }
    }
}
