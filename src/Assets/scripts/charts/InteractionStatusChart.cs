/*
 * Makes a sprite act as a button that shows or hides the status frame, playing a click sound on
 * each press, and sets the idle sprite when the scene starts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using Random = UnityEngine.Random;
using Audio;
using UnityEngine.Localization.Components;

namespace charts{
    public class InteractionStatusChart : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler{
        public GameObject statusFrame;
        public Sprite idleSprite;
        // Start is called before the first frame update
        private void Start()
        {
            setIdleSprite();
        }

        public void setIdleSprite(){
            setStatusSprite(idleSprite);
        }

        public void setStatusSprite(Sprite sprite){
            this.gameObject.GetComponent<SpriteRenderer>().sprite = sprite;
        }

        /// <summary>
        /// Opening calls recalculateAllSizes because the handler skips layout while the frame is
        /// inactive, so entries added meanwhile need resizing.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData){
            AudioController.getInstance().PlaySound("click");
            if(statusFrame.activeSelf){
                statusFrame.SetActive(false);
            } else {
                statusFrame.SetActive(true);
                statusFrame.GetComponent<StatusFrameEventHandler>().recalculateAllSizes();
            }
        }

        /// <summary>
        /// The empty bodies satisfy the pointer interfaces.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData){
        }

        public void OnPointerExit(PointerEventData eventData){
        }
    }
}
