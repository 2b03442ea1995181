/*
 * Shows a filter's result on the game viewer. It draws the filter's game with each outgoing
 * placement in the placed material, feeds the same filter to a building selector and builds it,
 * then picks the explanation key.
 */
using System;
using ki.events;
using UnityEngine;

namespace DeepView.Filter
{
    public class FitToSpace : Base
    {
        [SerializeField]
        private GameViewer gameViewer;

        [SerializeField]
        private DeepView.OnEvents.Buildings buildingSelector;

        [SerializeField]
        private Material placed;

        [SerializeField]
        private Material doesNotFit;

        protected override void OnFilterSet()
        {
            this.gameViewer.SetGame(this.filter.filter.game);
            foreach (var pTurn in this.filter.filter.outgoing)
            {
                this.gameViewer.AddPlacement(pTurn.placement, this.placed);
            }

            this.buildingSelector.SetEvent(this.filter);
            this.buildingSelector.Build();

            // An empty incoming list takes priority, so the fit explanation appears only when
            // there was something to test.
            if (this.filter.filter.incoming.Count <= 0)
            {
                this.explanation.StringReference.TableEntryReference = "NOTHING_TO_PLACE";
            }
            else
            {
                this.explanation.StringReference.TableEntryReference = "FIT_TO_SPACE_FILTER";
            }
        }
    }
}
