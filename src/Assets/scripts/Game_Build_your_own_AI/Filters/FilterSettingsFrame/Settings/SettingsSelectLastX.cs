/*
 * Settings frame for a select-last-X filter, with one range slider for X and another for the
 * maximum execution time, and a localized label beside each. Each openDetails first runs
 * startDetails, which finds the controls by name, rebinds listeners and pushes the filter's stored
 * values into them without notification, then shows the frame; closeDetails just hides it.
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
    public class SettingsSelectLastX : Settings{
        SelectLastX filter;

        RangeSlider slider;
        RangeSlider slider2;
        GameObject interactionText;
        GameObject interactionText2;
        
        public GameObject selectLastXFrame;
        protected override void startDetails(){
            filter = (SelectLastX) this.gameObject.GetComponent<CollectionItem>().filter;

            slider = selectLastXFrame.transform.Find("Range Slider").gameObject.GetComponent<RangeSlider>();
            slider2 = selectLastXFrame.transform.Find("Range Slider 2").gameObject.GetComponent<RangeSlider>();
            interactionText = selectLastXFrame.transform.Find("Interaction Text").gameObject;
            interactionText2 = selectLastXFrame.transform.Find("Interaction Text 2").gameObject;

            // Listeners are rebound on every open; without the removal each later change would
            // reach setLastTurns once per earlier open.
            slider.OnValueChanged.RemoveAllListeners();
            slider.OnValueChanged.AddListener(setLastTurns);
            
            // The lower handle sits at the filter's minValue and the upper at the current X; only
            // the upper is read back.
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
            selectLastXFrame.SetActive(true);
        }

        public override void closeDetails(){
            selectLastXFrame.SetActive(false);
        }

        /// <summary>
        /// The cast to uint drops the fraction, so 9.6 becomes 9. The same X goes to the wrapper's
        /// value and to the inner filter's x, and the first label is refreshed to show it.
        /// </summary>
        public void setLastTurns(float aMinValue, float aMaxValue)
        {
            filter.value = (uint)aMaxValue;
            filter.getSelectLastXFilter().x = filter.value;
            interactionText.GetComponent<ValueStorage>().uintStorage1 = filter.value;
            interactionText.GetComponent<LocalizeStringEvent>().RefreshString();
        }

        /// <summary>
        /// Truncates the upper handle to whole milliseconds; e.g. 250.9 stores 250 and shows it in
        /// the second label.
        /// </summary>
        public void setMaxExecutionTime(float aMinValue, float aMaxValue){
            filter.filter.maxExecutionTimeInMs = (int)aMaxValue;
            interactionText2.GetComponent<ValueStorage>().intStorage1 = filter.filter.maxExecutionTimeInMs;
            interactionText2.GetComponent<LocalizeStringEvent>().RefreshString();
        }
    }
}
