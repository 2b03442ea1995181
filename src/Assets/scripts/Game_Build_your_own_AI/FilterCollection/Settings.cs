/*
 * Serves as the abstract base for per-filter settings panels, which all share one scene frame.
 * Start finds that frame and its overlay, back and remove buttons by fixed names under "Build your
 * own AI". openSettings shows the frame and rebinds the three buttons to this instance before
 * calling the subclass's openDetails. The RemoveAllListeners calls matter: without them, handlers
 * from tiles opened earlier would still fire. Closing calls closeDetails and hides the frame.
 * Delete destroys the tile and then closes the panel.
 */
using Audio;

using filter;

using UnityEngine;
using UnityEngine.UI;

namespace filter
{
    public abstract class Settings : MonoBehaviour
    {
        protected GameObject filterSettingsFrame = default!;
        Button overlay = default!;
        Button returnButton = default!;
        Button deleteButton = default!;

        public abstract void openDetails();
        public abstract void closeDetails();

        void Start()
        {
            // GameObject.Find only returns active objects, so "Build your own AI" must be active
            // when this runs; transform.Find also reaches inactive children. Renaming any object
            // on these paths breaks the lookup.
            filterSettingsFrame = GameObject.Find("Build your own AI").gameObject.transform.Find("Filter Settings Frame").gameObject;
            overlay = filterSettingsFrame.gameObject.transform.Find("Canvas").gameObject.transform.Find("Greyscale Overlay").gameObject.GetComponent<Button>();
            returnButton = filterSettingsFrame.gameObject.transform.Find("Canvas").gameObject.transform.Find("AoE").gameObject.transform.Find("Back Button").gameObject.GetComponent<Button>();
            deleteButton = filterSettingsFrame.gameObject.transform.Find("Canvas").gameObject.transform.Find("AoE").gameObject.transform.Find("Remove Button").gameObject.GetComponent<Button>();

        }

        /// <summary>
        /// Empty hook; subclasses override it to look up their controls, and they call it from
        /// openDetails.
        /// </summary>
        protected virtual void startDetails()
        {
            
        }

        public void openSettings()
        {
            filterSettingsFrame.SetActive(true);
            overlay.onClick.RemoveAllListeners();
            overlay.onClick.AddListener(closeSettings);
            returnButton.onClick.RemoveAllListeners();
            returnButton.onClick.AddListener(closeSettings);
            deleteButton.onClick.RemoveAllListeners();
            deleteButton.onClick.AddListener(deleteFilter);
            openDetails();
        }

        private void closeSettings()
        {
            AudioController.getInstance().PlaySound("click");
            closeDetails();
            filterSettingsFrame.SetActive(false);
        }

        private void deleteFilter()
        {
            AudioController.getInstance().PlaySound("click");
            // Unity destroys the object at the end of the frame, so the closeSettings call that
            // follows still runs on this component.
            Destroy(this.gameObject);
            closeSettings();
        }
    }
}
