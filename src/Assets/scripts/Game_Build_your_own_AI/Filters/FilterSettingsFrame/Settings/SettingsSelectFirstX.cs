/*
 * Edits a select-first-X filter with two range sliders in its frame: the first sets X and the
 * second the maximum execution time, each mirrored in a localized label. openDetails calls
 * startDetails to look up the controls by name, rebind their listeners and load the filter's
 * current values before showing the frame; closeDetails only hides it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;
using Random = UnityEngine.Random;
using Audio;
using UnityEngine.Localization.Components;
using filter;

namespace filter{
    public class SettingsSelectFirstX : Settings{
        SelectFirstX filter;

        RangeSlider slider;
        RangeSlider slider2;
        GameObject interactionText;
        GameObject interactionText2;
        
        public GameObject selectFirstXFrame;
        protected override void startDetails(){
            filter = (SelectFirstX) this.gameObject.GetComponent<CollectionItem>().filter;

            slider = selectFirstXFrame.transform.Find("Range Slider").gameObject.GetComponent<RangeSlider>();
            slider2 = selectFirstXFrame.transform.Find("Range Slider 2").gameObject.GetComponent<RangeSlider>();
            interactionText = selectFirstXFrame.transform.Find("Interaction Text").gameObject;
            interactionText2 = selectFirstXFrame.transform.Find("Interaction Text 2").gameObject;

            // startDetails runs on each open, so old listeners are dropped to avoid firing
            // setFirstTurns several times per change.
            slider.OnValueChanged.RemoveAllListeners();
            slider.OnValueChanged.AddListener(setFirstTurns);
            
            // Both sliders are set without notification, so loading values does not write them
            // back to the filter.
            slider.SetValueWithoutNotify(filter.minValue, filter.value);

            slider2.OnValueChanged.RemoveAllListeners();
            slider2.OnValueChanged.AddListener(setMaxExecutionTime);
            
            slider2.SetValueWithoutNotify(filter.minValue, filter.filter.maxExecutionTimeInMs);

            interactionText.GetComponent<ValueStorage>().uintStorage1 = filter.value;
            interactionText.GetComponent<LocalizeStringEvent>().RefreshString();

            interactionText2.GetComponent<ValueStorage>().intStorage1 = filter.filter.maxExecutionTimeInMs;
            interactionText2.GetComponent<LocalizeStringEvent>().RefreshString();
        }

        public override void openDetails(){
            this.startDetails();
            selectFirstXFrame.SetActive(true);
        }

        public override void closeDetails(){
            selectFirstXFrame.SetActive(false);
        }

        /// <summary>
        /// Uses the upper handle only; the float-to-uint cast truncates, e.g. 4.7 gives X = 4. X is
        /// written both to the wrapper's value and to the inner filter's x so the two stay equal.
        /// </summary>
        public void setFirstTurns(float aMinValue, float aMaxValue)
        {
            filter.value = (uint)aMaxValue;
            filter.getSelectFirstXFilter().x = filter.value;
            interactionText.GetComponent<ValueStorage>().uintStorage1 = filter.value;
            interactionText.GetComponent<LocalizeStringEvent>().RefreshString();
        }

        /// <summary>
        /// Same truncation as for X, into an int in milliseconds; the second label shows the
        /// result.
        /// </summary>
        public void setMaxExecutionTime(float aMinValue, float aMaxValue){
            filter.filter.maxExecutionTimeInMs = (int)aMaxValue;
            interactionText2.GetComponent<ValueStorage>().intStorage1 = filter.filter.maxExecutionTimeInMs;
            interactionText2.GetComponent<LocalizeStringEvent>().RefreshString();
        }
    }
}
