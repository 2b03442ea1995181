/*
 * Holds what a deep-view row needs from a filter: its sprites and localization tags, taken from a
 * BasicFilter, and the result of deepcopy() on its ki filter instead of the live filter.
 */
using ki;
using UnityEngine;

namespace DeepView
{
    public class TurnStorageFilter
    {
        public ki.Filter filter { get; set; }

        public Sprite sprite;
        public Sprite selectedSprite;

        public string descriptionTag;

        public string shortNameTag;
        public string longNameTag;
        
        public string detailsTag;

        public TurnStorageFilter(filter.BasicFilter basicFilter)
        {
            sprite = basicFilter.sprite;
            selectedSprite = basicFilter.selectedSprite;

            descriptionTag = basicFilter.descriptionTag;

            shortNameTag = basicFilter.shortNameTag;
            longNameTag = basicFilter.longNameTag;
            
            detailsTag = basicFilter.detailsTag;

            filter = basicFilter.filter.deepcopy();
        }
    }
}
