/*
 * Shows the filter's game and uses the placed explanation only when the current player is
 * Color.Blue, marking the tiles of each outgoing placement with the cathedral tile. For any other
 * player nothing is highlighted and the NOT_BLUE key is used.
 */
using cathedral;
using UnityEngine;
using Color = cathedral.Color;

namespace DeepView.Filter
{
    public class GoodCathedralPlacement : Base
    {
        [SerializeField]
        private GameViewer gameViewer;

        [SerializeField]
        private GameObject cathedralTile;

        protected override void OnFilterSet()
        {
            this.gameViewer.SetGame(this.filter.filter.game);

            if (this.filter.filter.game.getCurrentPlayer() == Color.Blue)
            {
                this.gameViewer.HighlightTiles(this.filter.filter.outgoing.ConvertAll((pT) => pT.placement), Color.None, this.cathedralTile);
                this.explanation.StringReference.TableEntryReference = "GOOD_CATHEDRAL_PLACEMENT_FILTER_PLACED";
            }
            else
            {
                this.explanation.StringReference.TableEntryReference = "GOOD_CATHEDRAL_PLACEMENT_FILTER_NOT_BLUE";
            }
        }
    }
}
