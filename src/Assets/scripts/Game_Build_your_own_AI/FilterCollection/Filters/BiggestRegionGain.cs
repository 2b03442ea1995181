/*
 * Wraps ki.BiggestRegionGain, which Start builds from the two inspector flags.
 * getBiggestRegionGainFilter casts the held filter back for the settings panel, and
 * addAsNewComponent adds another BiggestRegionGain to a given object.
 */
using ki;

using UnityEngine;
using UnityEngine.Serialization;

namespace filter
{
    public class BiggestRegionGain : BasicFilter
    {
        [FormerlySerializedAs("value")]
        public bool withStones = false;

        public bool onlyMultipleBuildings = true;

        void Start()
        {
            filter = new ki.BiggestRegionGain(withStones, onlyMultipleBuildings);
        }

        public ki.BiggestRegionGain getBiggestRegionGainFilter()
        {
            return (ki.BiggestRegionGain)filter;
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<BiggestRegionGain>();
        }

    }
}
