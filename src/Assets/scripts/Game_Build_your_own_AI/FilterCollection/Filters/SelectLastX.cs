/*
 * Wraps ki.SelectLastX, which Start builds from the inspector value (default 5); the inspector
 * also holds bounds of 0 to 20. getSelectLastXFilter casts the held filter back, and
 * addAsNewComponent adds another SelectLastX.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class SelectLastX : BasicFilter
    {
        /// <summary>
        /// Helper variable to show the inital value from the inspector
        /// </summary>
        public uint value = 5;
        public uint maxValue = 20;

        public uint minValue = 0;
        void Start()
        {
            filter = new ki.SelectLastX(value);
        }

        public ki.SelectLastX getSelectLastXFilter()
        {
            return (ki.SelectLastX)filter;
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<SelectLastX>();
        }
    }
}
