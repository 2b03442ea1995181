/*
 * Wraps ki.SelectFirstX, which Start builds from the inspector value (default 5); the inspector
 * also holds bounds of 0 to 20. getSelectFirstXFilter casts the held filter back, and
 * addAsNewComponent adds another SelectFirstX.
 */
using ki;

using UnityEngine;

namespace filter
{
    public class SelectFirstX : BasicFilter
    {
        /// <summary>
        /// Helper variable to show the inital value from the inspector
        /// </summary>
        public uint value = 5;
        public uint maxValue = 20;

        public uint minValue = 0; 
        public void Start()
        {
            filter = new ki.SelectFirstX(value);
        }

        public ki.SelectFirstX getSelectFirstXFilter()
        {
            return (ki.SelectFirstX)filter;
        }

        public override BasicFilter addAsNewComponent(GameObject gameObject)
        {
            return gameObject.AddComponent<SelectFirstX>();
        }
    }
}
