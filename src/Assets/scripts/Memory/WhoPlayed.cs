/*
 * Positions the kivi element by anchoring it to the right edge, and sets a mask's left inset from
 * a fraction of the parent's width.
 */
using UnityEngine;

namespace WinnerScreen
{
    public class WhoPlayed : MonoBehaviour
    {
        [SerializeField] private RectTransform mask;
        [SerializeField] private RectTransform kivi;
        [SerializeField] private RectTransform parent;

        private float percent;
        private void OnGUI()
        {
            kivi.anchorMin = new Vector2(1f, 0f);
            kivi.offsetMin = new Vector2(-parent.rect.width, 0f);
        }

        /// <summary>
        /// Insets the mask's left edge by the parent width times (1 - percent); for example, width
        /// 400 and percent 0.25 give an inset of 300.
        /// </summary>
        public void KiviPercentage(float percent)
        {
            this.mask.offsetMin = new Vector2(this.parent.rect.width * (1.0f - percent), 0f);
        }
    }    
}
