/*
 * Builds the scrolling event log of the status frame: each filter gets one frame under
 * filterEventList, and start, interrupt and end events are instantiated inside it with their
 * numbers stored for localized text. knownFilter maps each collection item to its frame, and
 * itemExist creates that frame on first sight, clearing the list when the first filter arrives.
 * After each addition calculateSize stacks the frame's children and updateHeight resizes the whole
 * list, but only while this object is active. recalculateAllSizes redoes the layout, or shows the
 * info placeholder when nothing is known.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using Random = UnityEngine.Random;
using Audio;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Localization.Components;
using filter;
using ki.events;

namespace charts{
    public class StatusFrameEventHandler : MonoBehaviour{
        /// <summary>
        /// Placeholder prefab shown by recalculateAllSizes while no filter has reported an event.
        /// </summary>
        [SerializeField] private GameObject info;
        public GameObject filterFrame;
        public GameObject startEventFrame;
        public GameObject endEventFrame;
        public GameObject interruptEventFrame;
        public GameObject filterEventList;
        
        /// <summary>
        /// One frame per item; every add method goes through itemExist, so events for the same item
        /// go into the same frame.
        /// </summary>
        private Dictionary<CollectionItem, GameObject> knownFilter = new Dictionary<CollectionItem, GameObject>();
        
        //Adapt Height when new Gameobject are added to filterEventList.
        private void updateHeight(){
            // 25 is padding added to the children's total; e.g. frames of 100 and 60 give a list
            // height of 185.
            float tempHeight = 25;
            for(int i = 0; i < filterEventList.transform.childCount; i++){
                tempHeight += filterEventList.transform.GetChild(i).transform.GetComponent<RectTransform>().rect.height;
            }
            filterEventList.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(0, tempHeight);
        }

        public void addStartEvent(CollectionItem item){
            itemExist(item);

            GameObject temp = Instantiate(startEventFrame, knownFilter[item].transform);
            temp.transform.Find("Canvas").transform.Find("Start Body").GetComponent<ValueStorage>().intStorage1 = item.filter.filter.incoming.Count;
            temp.transform.Find("Canvas").transform.Find("Start Body").GetComponent<LocalizationTextHandler>().setTextByTag("EVENT_START");
            
            calculateSize(item);
        }

        public void addInterruptEvent(CollectionItem item){
            itemExist(item);

            GameObject temp = Instantiate(interruptEventFrame, knownFilter[item].transform);
            // Interrupt entries record the filter's configured time limit.
            temp.transform.Find("Canvas").transform.Find("Interrupt Body").GetComponent<ValueStorage>().longStorage1 = item.filter.filter.maxExecutionTimeInMs;
            temp.transform.Find("Canvas").transform.Find("Interrupt Body").GetComponent<LocalizationTextHandler>().setTextByTag("EVENT_INTERRUPT");
            
            calculateSize(item);
        }

        public void addEndEvent(CollectionItem item, End end){
            itemExist(item);
            
            GameObject temp = Instantiate(endEventFrame, knownFilter[item].transform);
            temp.transform.Find("Canvas").transform.Find("End Body").GetComponent<ValueStorage>().longStorage1 = item.filter.filter.time;
            temp.transform.Find("Canvas").transform.Find("End Body").GetComponent<ValueStorage>().intStorage1 = item.filter.filter.outgoing.Count;
            temp.transform.Find("Canvas").transform.Find("End Body").GetComponent<LocalizationTextHandler>().setTextByTag("EVENT_END");
            
            calculateSize(item);
        }

        private void itemExist(CollectionItem item){
            if(!knownFilter.ContainsKey(item)){
                // Clearing when the map is empty removes the info placeholder before the first
                // filter frame is added.
                if(knownFilter.Count <= 0){
                    clearFrame();
                }
                knownFilter.Add(item, Instantiate(filterFrame, filterEventList.transform));
                knownFilter[item].transform.Find("Canvas Content").transform.Find("Canvas").transform.Find("Image").GetComponent<Image>().sprite = item.filter.sprite;
                knownFilter[item].transform.Find("Canvas Content").transform.Find("Canvas").transform.Find("Name").GetComponent<LocalizationTextHandler>().setTextByTag(item.filter.longNameTag);
            }
        }

        private void calculateSize(CollectionItem item){
            // Skipped while inactive; InteractionStatusChart calls recalculateAllSizes when it
            // shows the frame, which lays out every item again.
            if(this.gameObject.activeSelf){
                float tempHeight = 0;
                for(int i = 0; i < knownFilter[item].transform.childCount; i++){
                    Vector3 temp = knownFilter[item].transform.GetChild(i).transform.localPosition;
                    // Children are stacked downward from the top: heights 40 and 30 put them at y
                    // 0 and -40 and give the frame a height of 70.
                    knownFilter[item].transform.GetChild(i).transform.localPosition = new Vector3(temp.x, -tempHeight, temp.z);
                    tempHeight += knownFilter[item].transform.GetChild(i).transform.GetComponent<RectTransform>().rect.height;
                }
                knownFilter[item].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(0, tempHeight);
                updateHeight();
            }
        }
        
        /// <summary>
        /// Empties the map as well, so the next event starts a fresh log.
        /// </summary>
        public void clearFrame(){
            knownFilter.Clear();
            foreach (Transform item in filterEventList.transform) {
                GameObject.Destroy(item.gameObject);
            }
        }

        public void recalculateAllSizes(){
            if(knownFilter.Count <= 0){
                clearFrame();
                Instantiate(info, filterEventList.transform);
            }
            else{
                foreach(CollectionItem item in knownFilter.Keys){
                    calculateSize(item);
                }
            }
        }
    }
}
