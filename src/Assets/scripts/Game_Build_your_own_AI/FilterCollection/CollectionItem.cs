/*
 * Turns a UI tile into a draggable, clickable view of one BasicFilter component. Pointer events
 * swap the tile's sprite between normal and selected, show a highlight child and send the filter's
 * name and description tags to two FilterText boxes. A static list of all live tiles lets any tile
 * reset every tile's highlight before highlighting itself. Pressing and holding a tile inside
 * targetList for more than 500 ms without dragging opens its Settings panel from Update. After a
 * drop creates a clone, init must run as a coroutine; it gives the tile its own filter copy and
 * subscribes to that filter's events, which then feed the status chart and status frame.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

using filter;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.ReorderableList;

namespace filter
{
    public class CollectionItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IDragHandler, IBeginDragHandler, IEndDragHandler, ki.Filter.EventListener
    {
        public GameObject textBoxName = default!;
        public GameObject textBoxDescription = default!;
        public Canvas canvas = default!;
        public BasicFilter filter = default!;

        /// <summary>
        /// Restarted on each pointer down and stopped on pointer up, so after release
        /// ElapsedMilliseconds holds how long the press lasted.
        /// </summary>
        Stopwatch timeToClick = default!;
        /// <summary>
        /// Press length in milliseconds that must be exceeded before the settings panel opens.
        /// </summary>
        const long TIMETOCLICK = 500;
        public GameObject targetList = default!;
        public GameObject filterDetails = default!;
        private bool clicked = false;
        private bool dragged = false;
        /// <summary>
        /// Shared by every CollectionItem so disableHighlight can reach all tiles. Entries are
        /// added in Start and removed in OnDestroy, and the null checks skip objects that Unity has
        /// already destroyed.
        /// </summary>
        private static List<GameObject> FILTERLIST = new List<GameObject>();
        public static ObjectIDGenerator checker = new ObjectIDGenerator();

        [SerializeField] protected charts.StatusChart statusChart = default!;
        protected charts.StatusFrameEventHandler statusFrameEventHandler = default!;


        public void Start()
        {

            timeToClick = new Stopwatch();
            // A tile with no filter or canvas is hidden and never joins FILTERLIST, so highlight
            // resets never touch it.
            if (this.filter == null || canvas == null)
            {
                this.gameObject.SetActive(false);
                return;
             }

            FILTERLIST.Add(this.gameObject);
            this.gameObject.GetComponent<Image>().sprite = this.filter.sprite;


            // Cloned tiles are forced back to unit scale here and again every frame in Update.
            if (this.gameObject.name.Contains("Clone"))
            {
                this.gameObject.transform.localScale = new Vector3(1, 1, 1);
            }


        }

        private void Update()
        {
            // Opens settings only for a tile that sits in the target list, was pressed, is not
            // being dragged and was held past TIMETOCLICK. Resetting clicked stops the panel from
            // reopening on every later frame.
            if (clicked && !dragged && timeToClick.ElapsedMilliseconds > TIMETOCLICK && targetList.transform == this.gameObject.transform.parent)
            {
                
                this.gameObject.GetComponent<Settings>().openSettings();
                clicked = false;

            } 

            if (this.gameObject.name.Contains("Clone"))
            {
                this.gameObject.transform.localScale = new Vector3(1, 1, 1);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
        }

        public void OnBeginDrag(PointerEventData eventData)
        {

            // Child 0 is the highlight that OnPointerDown shows; it is hidden as soon as a drag
            // begins.
            this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
            dragged = true;

        }

        public void OnEndDrag(PointerEventData eventData)
        {
            dragged = false;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Must run first: it clears the sprite and highlight on every tile, this one included,
            // before this tile is re-highlighted below.
            disableHighlight();

            this.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            this.gameObject.GetComponent<Image>().sprite = this.filter.selectedSprite;
            textBoxName.GetComponent<FilterText>().onClickInteraction(this.filter.longNameTag);

            textBoxDescription.GetComponent<FilterText>().onClickInteraction(this.filter.descriptionTag);

            // Reset then Start measures the new press from zero, whatever an earlier press left in
            // the stopwatch.
            timeToClick.Reset();
            timeToClick.Start();
            clicked = true;
            Audio.AudioController.getInstance().PlaySound("buildingRemoved");


        }

        public void OnPointerUp(PointerEventData eventData)
        {
            timeToClick.Stop();

        }

        public void OnPointerEnter(PointerEventData eventData)
        {

            // Hovering clears all highlights and shows the selected sprite, but it does not show
            // child 0 or start the click timer.
            disableHighlight();

            this.gameObject.GetComponent<Image>().sprite = this.filter.selectedSprite;

            textBoxName.GetComponent<FilterText>().beginHoverInteraction(this.filter.shortNameTag);

            textBoxDescription.GetComponent<FilterText>().beginHoverInteraction(this.filter.descriptionTag);
        }

        private void disableHighlight()
        {
        
            // Restores each tile's normal sprite. Every listed object must carry an Image and a
            // CollectionItem with a filter.
            FILTERLIST.ForEach(g => { if (g != null) { g.GetComponent<Image>().sprite = g.GetComponent<CollectionItem>().filter.sprite; } });
            FILTERLIST.ForEach(g => { if (g != null) { g.transform.GetChild(0).gameObject.SetActive(false); } });


        }

        /// <summary>
        /// Called by the ki filter this tile registered with in init. statusFrameEventHandler is
        /// assigned only in init, so this path relies on init having run. An End event is cast to
        /// ki.events.End for its extra data.
        /// </summary>
        public void newEvent(ki.events.KiEvent e)
        {
            switch (e.kiEventType)
            {
                case ki.events.KiEventType.Start:
                    statusChart.filterStarted(filter);
                    statusFrameEventHandler.addStartEvent(this);
                    break;
                case ki.events.KiEventType.Interrupted:
                    statusFrameEventHandler.addInterruptEvent(this);
                    break;
                case ki.events.KiEventType.End:
                    statusChart.filterEnded(filter);
                    statusFrameEventHandler.addEndEvent(this, (ki.events.End)e);
                    break;
            }
        }

        /// <summary>
        /// The first step adds a fresh component of the same BasicFilter subclass. The one-frame
        /// yield lets that component's Start run first, because Start creates a new ki filter from
        /// defaults. Copying values and the deep-copied ki filter afterwards means they are not
        /// overwritten by Start, and the clone no longer shares state with the tile it was copied
        /// from.
        /// </summary>
        public System.Collections.IEnumerator init()
        {
            statusFrameEventHandler = FindInactiveHelper.get("Status Frame").GetComponent<charts.StatusFrameEventHandler>();
            var newFilter = filter.addAsNewComponent(gameObject);
            yield return 0;
            filter.copyValues(newFilter);
            newFilter.filter = filter.filter.deepcopy();
            filter = newFilter;
            filter.filter.register(this);
        }

        /// <summary>
        /// Removes the tile from the shared list and unsubscribes from its filter so no events
        /// reach a destroyed tile.
        /// </summary>
        public void OnDestroy()
        {
            FILTERLIST.Remove(this.gameObject);
            if (this.filter != null)
            {
                filter.filter.unregister(this);
            }
        }
    }
}
