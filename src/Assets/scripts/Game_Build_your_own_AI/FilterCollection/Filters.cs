/*
 * Keeps a position-keyed map of BasicFilters and mirrors every add, remove and clear on
 * gameController, so both always hold the same filters. setFilterSelection rebuilds everything
 * from the children of filterSelection, using each child's index as its position.
 */
using System.Collections.Generic;

using UnityEngine;

namespace filter
{
    public class Filters : MonoBehaviour
    {
        public GameController gameController = default!;

        public Dictionary<int, BasicFilter> FILTERMAP { get;  } = new Dictionary<int, BasicFilter>();

        public GameObject filterSelection = default!;
        public GameObject statusChart = default!;

        public void addFilterToFilterlist(int aPosition, BasicFilter aFilter)
        {
            // Removing first avoids the exception Dictionary.Add throws on a duplicate key, and it
            // makes the controller drop the old filter before the new one is added.
            if (FILTERMAP.ContainsKey(aPosition))
            {
                removeFilterFromFilterlist(aPosition);
            }
            FILTERMAP.Add(aPosition, aFilter);

            gameController.addFilter(aPosition, aFilter.filter);
        }

        public void removeFilterFromFilterlist(int aPosition)
        {
            FILTERMAP.Remove(aPosition);
            gameController.removeFilter(aPosition);
        }

        public void clearFilterlist()
        {
            FILTERMAP.Clear();
            gameController.removeAllFilter();
        }

        public void setFilterSelection()
        {
            clearFilterlist();
         
            // Children are added in sibling order, so the first child gets position 0. Every child
            // must carry a CollectionItem.
            for(int i = 0; i < this.filterSelection.transform.childCount; i++)
            {
                addFilterToFilterlist(i,  this.filterSelection.transform.GetChild(i).gameObject.GetComponent<CollectionItem>().filter);
            }


        }
    }
}
