/*
 * Drives the settings panel of a BiggestRegionGain tile. Each open re-reads the tile's filter and
 * finds the two toggle buttons, the range slider and the text inside biggestRegionGain. It rebinds
 * their listeners to this instance and loads the current maxExecutionTimeInMs without firing the
 * slider callback. It then highlights the button that matches withStones by setting that button's
 * normal color to its selected color. The two buttons write withStones to both the component and
 * its ki filter. The slider's upper handle sets the time limit, and closing restores both buttons
 * to their normal color.
 */
using filter;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Localization.Components;

namespace filter
{
    public class SettingsBiggestRegionGain : Settings
    {
        BiggestRegionGain filter = default!;

        Button with = default!;
        Button without = default!;

        Color normalColor = new Color();
        Color selectedColor = new Color();

        RangeSlider slider = default!;
        GameObject interactionText = default!;

        public GameObject biggestRegionGain = default!;

        protected override void startDetails()
        {
            // The tile's filter must be a BiggestRegionGain component, or this cast throws.
            filter = (BiggestRegionGain)this.gameObject.GetComponent<CollectionItem>().filter;
            with = biggestRegionGain.transform.Find("With Button").gameObject.GetComponent<Button>();
            without = biggestRegionGain.transform.Find("Without Button").gameObject.GetComponent<Button>();
            slider = biggestRegionGain.transform.Find("Range Slider").gameObject.GetComponent<RangeSlider>();
            interactionText = biggestRegionGain.transform.Find("Interaction Text").gameObject;

            // Read on every open. closeDetails has restored the normal color by then, so the value
            // read here is the button's unhighlighted color. The button's selectedColor is then
            // reused as the highlight.
            normalColor = new Color(with.colors.normalColor.r, with.colors.normalColor.g, with.colors.normalColor.b, with.colors.normalColor.a);
            selectedColor = new Color(with.colors.selectedColor.r, with.colors.selectedColor.g, with.colors.selectedColor.b, with.colors.selectedColor.a);

            // Listeners are cleared first because the panel controls are shared, and earlier
            // tiles' handlers would otherwise still change their own filters.
            with.onClick.RemoveAllListeners();
            with.onClick.AddListener(calcWithBuildiungs);
            without.onClick.RemoveAllListeners();
            without.onClick.AddListener(calcWithoutBuildiungs);
            slider.OnValueChanged.RemoveAllListeners();
            slider.OnValueChanged.AddListener(setMaxExecutionTime);
            // Sets the lower handle to 0 and the upper handle to the stored limit without calling
            // setMaxExecutionTime.
            slider.SetValueWithoutNotify(0, filter.filter.maxExecutionTimeInMs);
            // The localized string reads the number from ValueStorage, and RefreshString redraws
            // the text with it.
            interactionText.GetComponent<ValueStorage>().intStorage1 = filter.filter.maxExecutionTimeInMs;
            interactionText.GetComponent<LocalizeStringEvent>().RefreshString();
        }
        public override void openDetails()
        {
            startDetails();
            biggestRegionGain.SetActive(true);
            if (filter.getBiggestRegionGainFilter().withStones)
            {
                changeColorFromButton(with, selectedColor);
            }
            else
            {
                changeColorFromButton(without, selectedColor);
            }
        }

        /// <summary>
        /// ColorBlock is a struct, so it is copied, changed and assigned back; changing a field of
        /// button.colors in place would not compile.
        /// </summary>
        private void changeColorFromButton(Button button, Color color)
        {
            var colorBlock = button.colors;
            colorBlock.normalColor = color;
           button.colors = colorBlock;
        }

        private void deselectAllButtons()
        {
            changeColorFromButton(with, normalColor);
            changeColorFromButton(without, normalColor);
        }

        public override void closeDetails()
        {
            deselectAllButtons();
            biggestRegionGain.SetActive(false);
        }

        public void calcWithBuildiungs()
        {

            // Both the component field and the ki filter are updated so they stay in step.
            filter.withStones = true;
            filter.getBiggestRegionGainFilter().withStones = true;

            deselectAllButtons();

            changeColorFromButton(with, selectedColor);
        }

        public void calcWithoutBuildiungs()
        {
            filter.withStones = false;
            filter.getBiggestRegionGainFilter().withStones = false;

            deselectAllButtons();

            changeColorFromButton(without, selectedColor);
        }

        /// <summary>
        /// Only the upper handle matters; the value is truncated, so 250.7 is stored as 250 ms and
        /// then shown in the text.
        /// </summary>
        public void setMaxExecutionTime(float aMinValue, float aMaxValue)
        {
            filter.filter.maxExecutionTimeInMs = (int)aMaxValue;
            interactionText.GetComponent<ValueStorage>().intStorage1 = filter.filter.maxExecutionTimeInMs;
            interactionText.GetComponent<LocalizeStringEvent>().RefreshString();
        }
    }
}
