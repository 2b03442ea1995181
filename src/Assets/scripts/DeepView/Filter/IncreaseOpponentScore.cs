/*
 * Redraws the board on an empty game so the placements listed in PlacementsToTake are drawn apart
 * from the rest. It then picks an explanation from the filter's counts.
 */
using System.Collections.Generic;
using System.Linq;
using cathedral;
using UnityEngine;
using Color = cathedral.Color;

namespace DeepView.Filter
{
    public class IncreaseOpponentScore : Base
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
            // Every placed building not in PlacementsToTake, added without a material argument.
            var list = new List<Placement>(this.filter.filter.game.getBoard().placedBuildings).FindAll(placement => !((ki.IncreaseOpponentScore) this.filter.filter).PlacementsToTake.Contains(placement));

            this.gameViewer.AddPlacements(list);
            // Placements to take get the black material when White is to move and the white
            // material otherwise.
            this.gameViewer.AddPlacements(((ki.IncreaseOpponentScore) this.filter.filter).PlacementsToTake, this.filter.filter.game.getCurrentPlayer() == Color.White ? this.black : this.white);

            // Checks run in order, so an empty incoming list gives NOTHING_TO_PLACE even when
            // there are placements to take. CAN_NOT_TAKE needs placements to take and no surviving
            // turns.
            if (this.filter.filter.incoming.Count <= 0)
            {
                this.explanation.StringReference.TableEntryReference = "NOTHING_TO_PLACE";
            }
            else if (((ki.IncreaseOpponentScore) this.filter.filter).PlacementsToTake.Count <= 0)
            {
                this.explanation.StringReference.TableEntryReference = "INCREASE_OPPONENT_SCORE_FILTER_NONE_TO_TAKE";
            }
            else if (this.filter.filter.outgoing.Count <= 0)
            {
                this.explanation.StringReference.TableEntryReference = "INCREASE_OPPONENT_SCORE_FILTER_CAN_NOT_TAKE";
            }
            else
            {
                this.explanation.StringReference.TableEntryReference = "INCREASE_OPPONENT_SCORE_FILTER_TAKE";
            }
        }
    }
}
