/*
 * Lets the user pick a building and see where it may go. The building selector is built from the
 * filter with this component registered. Configure gives a building object a
 * Tools.BuildingSelector that reports back to Clicked. Clicked highlights every cell covered by a
 * surviving turn of that building.
 */
using System.Collections.Generic;
using System.Linq;
using cathedral;
using UnityEngine;

namespace DeepView.Filter
{
    public class PlaceOnSavePosition : Base, OnEvents.Buildings.IConfigurator, Tools.BuildingSelector.IAction
    {
        [SerializeField]
        private GameViewer gameViewer;

        [SerializeField]
        private OnEvents.Buildings buildingSelector;

        [SerializeField]
        private GameObject savePosition;

        protected override void OnFilterSet()
        {
            this.gameViewer.SetGame(this.filter.filter.game);
            this.buildingSelector.SetEvent(this.filter);
            this.buildingSelector.Register(this);
            this.buildingSelector.Build();

            if (this.filter.filter.incoming.Count <= 0)
            {
                this.explanation.StringReference.TableEntryReference = "NOTHING_TO_PLACE";
            }
            else
            {
                this.explanation.StringReference.TableEntryReference = "PLACE_ON_SAVE_POSITION_FILTER";
            }
        }

        public void Configure(Building building, GameObject gameObject)
        {
            // Registers this component as the selector's action, which is how Clicked receives a
            // building id.
            var buildingSelector = gameObject.AddComponent<Tools.BuildingSelector>();
            buildingSelector.Id = building.id;

            buildingSelector.Register(this);
        }

        public void Clicked(int building)
        {
            this.gameViewer.SetGame(this.filter.filter.game);

            var positions = new List<Position>();
            foreach (var turn in this.filter.filter.outgoing)
            {
                if (turn.placement.building.id == building)
                {
                    // turn(direction) gives the building's cells for that direction, each offset
                    // by the placement position; for example, cells (0,0) and (1,0) at position
                    // (3,4) become (3,4) and (4,4).
                    positions.AddRange(turn.placement.building.turn(turn.placement.direction).Select(position => position + turn.placement.position));
                }
            }

            // Turns of the same building share cells, so the list goes through a HashSet before
            // highlighting.
            this.gameViewer.HighlightPositions(new HashSet<Position>(positions).ToList(), this.savePosition);
        }
    }
}
