/*
 * Redraws all placed buildings on an empty game, drawing the ones the filter lists as in peril in
 * the current player's colour. It then picks an explanation from the filter's counts.
 */
using System.Collections.Generic;
using System.Linq;
using cathedral;
using UnityEngine;
using Color = cathedral.Color;

namespace DeepView.Filter
{
    public class ProtectFromCapture : Base
    {
        [SerializeField]
        private GameViewer gameViewer;

        [SerializeField]
        private Material black;

        [SerializeField]
        private Material white;

        protected override void OnFilterSet()
        {
            this.gameViewer.SetGame(new Game());
            
            var list = new List<Placement>(this.filter.filter.game.getBoard().placedBuildings).FindAll(placement => !((ki.ProtectFromCapture) this.filter.filter).PlacementsInPeril.Contains(placement));

            this.gameViewer.AddPlacements(list);
            // In-peril placements get the black material when Black is to move and the white
            // material otherwise.
            this.gameViewer.AddPlacements(((ki.ProtectFromCapture) this.filter.filter).PlacementsInPeril, this.filter.filter.game.getCurrentPlayer() == Color.Black ? this.black : this.white);
            
            // Order matters: an empty incoming list outranks everything and NONE_IN_PERIL outranks
            // the outgoing check. CAN_NOT_PROTECT means something is in peril but no turn survived
            // the filter.
            if (this.filter.filter.incoming.Count <= 0)
            {
                this.explanation.StringReference.TableEntryReference = "NOTHING_TO_PLACE";
            }
            else if (((ki.ProtectFromCapture) this.filter.filter).PlacementsInPeril.Count <= 0)
            {
                this.explanation.StringReference.TableEntryReference = "PROTECT_FROM_CAPTURE_FILTER_NONE_IN_PERIL";
            }
            else if (this.filter.filter.outgoing.Count <= 0)
            {
                this.explanation.StringReference.TableEntryReference = "PROTECT_FROM_CAPTURE_FILTER_CAN_NOT_PROTECT";
            }
            else
            {
                this.explanation.StringReference.TableEntryReference = "PROTECT_FROM_CAPTURE_FILTER_PROTECT";
            }
        }
    }
}
