/*
 * Provides the settings panel for filters whose only setting is an execution time limit. Each open
 * re-reads the tile's filter and finds the range slider and the text in defaultFrame. It rebinds
 * the slider to this instance and loads the current maxExecutionTimeInMs without firing the
 * callback. Moving the slider's upper handle writes the truncated value back and refreshes the
 * text.
 */
using filter;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Localization.Components;

namespace filter
{
    public class SettingsDefault : Settings
    {
        BasicFilter filter = default!;

        RangeSlider slider = default!;
        GameObject interactionText = default!;

        public GameObject defaultFrame = default!;

        protected override void startDetails()
        {
            filter = this.gameObject.GetComponent<CollectionItem>().filter;
            
            slider = defaultFrame.transform.Find("Range Slider").gameObject.GetComponent<RangeSlider>();
            interactionText = defaultFrame.transform.Find("Interaction Text").gameObject;

            // The slider is shared across tiles, so its old listener is cleared before this tile's
            // handler is bound.
            slider.OnValueChanged.RemoveAllListeners();
            slider.OnValueChanged.AddListener(setMaxExecutionTime);
            // The lower handle is set to 0 and the upper to the stored limit, without notifying
            // listeners.
            slider.SetValueWithoutNotify(0, filter.filter.maxExecutionTimeInMs);
            interactionText.GetComponent<ValueStorage>().intStorage1 = filter.filter.maxExecutionTimeInMs;
            interactionText.GetComponent<LocalizeStringEvent>().RefreshString();
        }
        public override void openDetails()
        {
            startDetails();
            defaultFrame.SetActive(true);
        }

        public override void closeDetails()
        {
            defaultFrame.SetActive(false);
        }

        /// <summary>
        /// aMinValue is ignored; for example, an upper handle at 99.9 stores 99 and redraws the
        /// text with 99.
        /// </summary>
        public void setMaxExecutionTime(float aMinValue, float aMaxValue)
        {
            filter.filter.maxExecutionTimeInMs = (int)aMaxValue;
            interactionText.GetComponent<ValueStorage>().intStorage1 = filter.filter.maxExecutionTimeInMs;
            interactionText.GetComponent<LocalizeStringEvent>().RefreshString();
        }
    }
}
