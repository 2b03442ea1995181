/*
 * Shows or hides one localized text box according to its three inspector flags. One flag is
 * applied at startup, one on hover and one on click. It also points the box's LocalizeStringEvent
 * at the table entry key passed in.
 */
using System;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization.Components;

namespace filter
{
    public class FilterText : MonoBehaviour
    {
        private String? lastTextTag = null;
        public bool start;
        public bool hover;
        public bool click;

        // Start is called before the first frame update
        void Start()
        {
            this.gameObject.SetActive(start);
        }

        public void beginHoverInteraction(String textTag)
        {
            this.gameObject.SetActive(hover);
            setText(textTag);
            
        }

        public void onClickInteraction(String textTag)
        {
            this.gameObject.SetActive(click);

            setText(textTag);

        }


        /// <summary>
        /// Changing TableEntryReference switches which localized entry the box shows. The object
        /// must carry a LocalizeStringEvent.
        /// </summary>
        public void setText(String textTag)
        {

            this.lastTextTag = this.gameObject.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference;
            this.gameObject.GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = textTag;
                

        }
    }
}
