/*
 * Edits a mirror-opponent filter through a settings frame: three buttons pick the mirror axis and
 * a range slider sets the maximum execution time. startDetails finds the frame's children by name,
 * caches the button colors, rebinds listeners and loads the filter's current values into the
 * controls. openDetails then shows the frame and highlights the button for the stored axis. Each
 * axis handler writes the axis to both the wrapper's value and the inner filter's mirrorOver, then
 * moves the highlight. closeDetails clears the highlight before hiding, which leaves the middle
 * button at its plain color for the next startDetails to read.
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
    public class SettingsMirrorOpponent : Settings{
        MirrorOpponent filter;
        Button middle;
        Button horizontal;
        Button vertical;
        Color normalColor;
        Color selectedColor;

        RangeSlider slider;
        GameObject interactionText;
        
        public GameObject mirrorOpponentFrame;
        /// <summary>
        /// Runs on every openDetails, so every lookup and binding here is redone each time the
        /// frame is shown.
        /// </summary>
        protected override void startDetails(){
            filter = (MirrorOpponent) this.gameObject.GetComponent<CollectionItem>().filter;

            middle = mirrorOpponentFrame.transform.Find("Middle Button").gameObject.GetComponent<Button>();
            horizontal = mirrorOpponentFrame.transform.Find("Horizontal Button").gameObject.GetComponent<Button>();
            vertical = mirrorOpponentFrame.transform.Find("Vertical Button").gameObject.GetComponent<Button>();

            slider = mirrorOpponentFrame.transform.Find("Range Slider").gameObject.GetComponent<RangeSlider>();
            interactionText = mirrorOpponentFrame.transform.Find("Interaction Text").gameObject;

            // Both colors are read from the middle button, so this relies on closeDetails having
            // reset its normalColor since the last highlight.
            normalColor = new Color(middle.colors.normalColor.r, middle.colors.normalColor.g, middle.colors.normalColor.b, middle.colors.normalColor.a);
            selectedColor = new Color(middle.colors.selectedColor.r, middle.colors.selectedColor.g, middle.colors.selectedColor.b, middle.colors.selectedColor.a);

            // Clearing first keeps repeated opens from stacking copies of the same handler, which
            // would then run once per past open.
            middle.onClick.RemoveAllListeners();
            middle.onClick.AddListener(setMirrorAxisToMiddle);
            horizontal.onClick.RemoveAllListeners();
            horizontal.onClick.AddListener(setMirrorAxisToHorizontal);
            vertical.onClick.RemoveAllListeners();
            vertical.onClick.AddListener(setMirrorAxisToVertical);

            slider.OnValueChanged.RemoveAllListeners();
            slider.OnValueChanged.AddListener(setMaxExecutionTime);
            
            // Loads the stored limit as the upper handle with the lower handle at 0, without
            // firing setMaxExecutionTime.
            slider.SetValueWithoutNotify(0, filter.filter.maxExecutionTimeInMs);
            interactionText.GetComponent<ValueStorage>().intStorage1 = filter.filter.maxExecutionTimeInMs;
            interactionText.GetComponent<LocalizeStringEvent>().RefreshString();
        }

        public override void openDetails(){
            this.startDetails();
            mirrorOpponentFrame.SetActive(true);
            // Nothing is deselected here; the buttons are expected to be plain after closeDetails,
            // and an axis outside these three cases leaves none highlighted.
            switch(((ki.MirrorOpponent)filter.filter).mirrorOver){
                case(ki.MirrorOpponent.Mirror.Horizontal):
                    changeColorFromButton(horizontal, selectedColor);
                    break;
                case(ki.MirrorOpponent.Mirror.Middle):
                    changeColorFromButton(middle, selectedColor);
                    break;
                case(ki.MirrorOpponent.Mirror.Vertical):
                    changeColorFromButton(vertical, selectedColor);
                    break;
            }
        }

        public override void closeDetails(){
            deselectAllButtons();
            mirrorOpponentFrame.SetActive(false);
        }

        public void setMirrorAxisToMiddle(){
            this.filter.value = ki.MirrorOpponent.Mirror.Middle;
            this.filter.getMirrorOpponentFilter().mirrorOver = ki.MirrorOpponent.Mirror.Middle;
            deselectAllButtons();
            changeColorFromButton(middle, selectedColor);
        }
        public void setMirrorAxisToHorizontal(){
            this.filter.value = ki.MirrorOpponent.Mirror.Horizontal;
            this.filter.getMirrorOpponentFilter().mirrorOver = ki.MirrorOpponent.Mirror.Horizontal;
            deselectAllButtons();
            changeColorFromButton(horizontal, selectedColor);
        }
        public void setMirrorAxisToVertical(){
            this.filter.value = ki.MirrorOpponent.Mirror.Vertical;
            this.filter.getMirrorOpponentFilter().mirrorOver = ki.MirrorOpponent.Mirror.Vertical;
            deselectAllButtons();
            changeColorFromButton(vertical, selectedColor);
        }

        private void deselectAllButtons(){
            changeColorFromButton(middle, normalColor);
            changeColorFromButton(horizontal, normalColor);
            changeColorFromButton(vertical, normalColor);
        }

        /// <summary>
        /// ColorBlock is a struct, so it is copied, edited and assigned back; only normalColor
        /// changes.
        /// </summary>
        private void changeColorFromButton(Button button, Color color){
            ColorBlock colorBlock = button.colors;
            colorBlock.normalColor = color;
            button.colors = colorBlock;
        }

        /// <summary>
        /// Only the upper handle counts, and the cast truncates, so 1499.8 becomes 1499 ms. The
        /// label's stored number is updated before RefreshString so the localized text shows the
        /// new limit.
        /// </summary>
        public void setMaxExecutionTime(float aMinValue, float aMaxValue){
            filter.filter.maxExecutionTimeInMs = (int)aMaxValue;
            interactionText.GetComponent<ValueStorage>().intStorage1 = filter.filter.maxExecutionTimeInMs;
            interactionText.GetComponent<LocalizeStringEvent>().RefreshString();
        }
    }
}
