using ki;
using UnityEngine;
using UnityEngine.UI;

namespace filter
{
    /// <summary>
    /// Abstract base for filter components, holding two sprites, four localization tag strings and
    /// a Filter. Subclasses create a component of their own type on a GameObject through
    /// addAsNewComponent. copyValues carries these shared fields over to another instance.
    /// </summary>
    public abstract class BasicFilter : MonoBehaviour
    {
        public Sprite sprite, selectedSprite;

        public string descriptionTag, shortNameTag, longNameTag, detailsTag;

        public Filter filter { get; set; }

        public abstract BasicFilter addAsNewComponent(GameObject gameObject);

        /// <summary>
        /// Writes this instance's values into the argument, not the other way round.
        /// </summary>
        public void copyValues(BasicFilter basicFilter)
        {
            basicFilter.sprite = sprite;
            basicFilter.selectedSprite = selectedSprite;

            basicFilter.descriptionTag = descriptionTag;
            basicFilter.shortNameTag = shortNameTag;
            basicFilter.longNameTag = longNameTag;
            basicFilter.detailsTag = detailsTag;

            basicFilter.filter = this.filter;
        }
    }
}
