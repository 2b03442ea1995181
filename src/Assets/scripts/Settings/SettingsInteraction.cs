/*
 * Switches between the manual, demo, presentation and imprint panels of the settings screen. Start
 * wires the three buttons and captures two colors from the manual button's ColorBlock. Each click
 * plays a sound and toggles the status: clicking a closed tab opens it, and clicking the open tab
 * returns to imprint. openSettingsFrame then hides every panel and resets button colors before
 * showing the one matching the status.
 */
using Audio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace settings
{
    public class SettingsInteraction : MonoBehaviour
    {
        public GameObject manualButton;
        public GameObject manualFrame;

        public GameObject demoButton;
        public GameObject demoFrame;

        public GameObject presentationButton;
        public GameObject presentationFrame;

        public GameObject imprintFrame;

        /// <summary>
        /// Starts on IMPRINT, so the imprint panel is shown first with no button highlighted.
        /// </summary>
        private SCREEN status = SCREEN.IMPRINT;

        private Color normalColor;
        private Color selectedColor;

        void Start()
        {
            // RemoveAllListeners clears only listeners added from code, so listeners assigned in
            // the inspector remain.
            manualButton.GetComponent<Button>().onClick.RemoveAllListeners();
            manualButton.GetComponent<Button>().onClick.AddListener(clickedOnManual);

            demoButton.GetComponent<Button>().onClick.RemoveAllListeners();
            demoButton.GetComponent<Button>().onClick.AddListener(clickedOnDemo);

            presentationButton.GetComponent<Button>().onClick.RemoveAllListeners();
            presentationButton.GetComponent<Button>().onClick.AddListener(clickedOnPresentation);

            // Both colors come from the manual button and are applied to all three buttons, so the
            // buttons share one look.
            normalColor = new Color(manualButton.GetComponent<Button>().colors.normalColor.r,
                manualButton.GetComponent<Button>().colors.normalColor.g,
                manualButton.GetComponent<Button>().colors.normalColor.b,
                manualButton.GetComponent<Button>().colors.normalColor.a);

            selectedColor = new Color(manualButton.GetComponent<Button>().colors.selectedColor.r,
                manualButton.GetComponent<Button>().colors.selectedColor.g,
                manualButton.GetComponent<Button>().colors.selectedColor.b,
                manualButton.GetComponent<Button>().colors.selectedColor.a);

            openSettingsFrame();
        }

        /// <summary>
        /// Closes everything before opening one panel, so exactly one panel is visible. IMPRINT has
        /// no button, so no button is highlighted in that state.
        /// </summary>
        private void openSettingsFrame()
        {
            this.closeSettingsFrame();
            switch (this.status)
            {
                case SCREEN.MANUAL:
                    this.manualFrame.SetActive(true);
                    this.changeColorFromButton(this.manualButton, this.selectedColor);
                    break;
                case SCREEN.DEMO:
                    this.demoFrame.SetActive(true);
                    this.changeColorFromButton(this.demoButton, this.selectedColor);
                    break;
                case SCREEN.PRESENTATION:
                    this.presentationFrame.SetActive(true);
                    this.changeColorFromButton(this.presentationButton, this.selectedColor);
                    break;
                case SCREEN.IMPRINT:
                    this.imprintFrame.SetActive(true);
                    break;
            }
        }

        private void closeSettingsFrame()
        {
            this.changeColorFromButton(this.manualButton, this.normalColor);
            this.changeColorFromButton(this.demoButton, this.normalColor);
            this.changeColorFromButton(this.presentationButton, this.normalColor);

            this.imprintFrame.SetActive(false);
            this.manualFrame.SetActive(false);
            this.demoFrame.SetActive(false);
            this.presentationFrame.SetActive(false);
        }

        /// <summary>
        /// ColorBlock is a struct, so the modified copy must be assigned back to the button; the
        /// Image color is set too, so the change shows directly.
        /// </summary>
        private void changeColorFromButton(GameObject button, Color color)
        {
            var colorBlock = button.GetComponent<Button>().colors;
            colorBlock.normalColor = color;
            button.GetComponent<Button>().colors = colorBlock;
            button.GetComponent<Image>().color = color;
        }

        public void clickedOnManual()
        {
            AudioController audioController = AudioController.getInstance();
            audioController.PlaySound("click");
            if (this.status != SCREEN.MANUAL)
            {
                this.status = SCREEN.MANUAL;
            }
            else
            {
                this.status = SCREEN.IMPRINT;
                // Clearing the EventSystem selection takes the button out of its selected state
                // when its tab is closed.
                EventSystem.current.SetSelectedGameObject(null);
            }

            this.openSettingsFrame();
        }

        public void clickedOnDemo()
        {
            AudioController audioController = AudioController.getInstance();
            audioController.PlaySound("click");
            if (this.status != SCREEN.DEMO)
            {
                this.status = SCREEN.DEMO;
            }
            else
            {
                this.status = SCREEN.IMPRINT;
                EventSystem.current.SetSelectedGameObject(null);
            }

            this.openSettingsFrame();
        }

        public void clickedOnPresentation()
        {
            AudioController audioController = AudioController.getInstance();
            audioController.PlaySound("click");
            if (this.status != SCREEN.PRESENTATION)
            {
                this.status = SCREEN.PRESENTATION;
            }
            else
            {
                this.status = SCREEN.IMPRINT;
                EventSystem.current.SetSelectedGameObject(null);
            }

            this.openSettingsFrame();
        }

        /// <summary>
        /// IMPRINT is the fallback state that each toggle returns to.
        /// </summary>
        private enum SCREEN
        {
            MANUAL,
            DEMO,
            PRESENTATION,
            IMPRINT
        }
    }
}
