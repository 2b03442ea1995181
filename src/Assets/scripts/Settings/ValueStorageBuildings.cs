/*
 * Collects building names and joins them into one readable list string for localized text. Each
 * assignment to Buildings adds a name to a set instead of replacing the value. build() joins the
 * names with ", " and puts AndConnector before the last one, then empties the set; the getter
 * returns that joined text.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scripts.Localization
{
    public class ValueStorageBuildings : MonoBehaviour
    {
        private string _buildings;
        /// <summary>
        /// A HashSet drops duplicate names, and its enumeration order, which sets the order in the
        /// text, is not guaranteed.
        /// </summary>
        private readonly HashSet<string> _buildingList = new HashSet<string>();

        public int NumberOfAllBuildings { get; set; }
        public int NumberOfSelectedBuildings { get; set; }

        public string Buildings
        {
            get => this._buildings;
            // Assigning adds a name rather than replacing the text, and it clears WaitingForValue.
            set
            {
                this._buildingList.Add(value);
                this.WaitingForValue = false;
            }
        }

        public bool WaitingForValue { get; set; }

        public string AndConnector { get; set; }
        
        private void Start()
        {
            this.build();
        }

        /// <summary>
        /// For the names A, B, C and AndConnector "and", this builds "A, B and C"; a single name
        /// gives "A" and an empty set gives "". Clearing the set afterwards means a second call
        /// without new names gives "".
        /// </summary>
        public void build()
        {
            this._buildings = "";
            int i = 0;
            foreach (var building in this._buildingList)
            {
                _buildings += building;
                if (i < this._buildingList.Count - 2)
                {
                    this._buildings += ", ";
                }
                else if (i == this._buildingList.Count - 2)
                {
                    this._buildings += " " + this.AndConnector + " ";
                }
                
                i++;
            }
            
            this._buildingList.Clear();
        }

        public void Clear()
        {
            this.NumberOfAllBuildings = 0;
            this.NumberOfSelectedBuildings = 0;
            this._buildings = "";
            this._buildingList.Clear();
        }
    }
}
