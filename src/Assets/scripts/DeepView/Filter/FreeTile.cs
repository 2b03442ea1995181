/*
 * Draws the filter's game and marks tiles by owner state: neutral tiles get one prefab, and tiles
 * owned by either side get another. It then picks an explanation from how many incoming turns
 * survived the filter.
 */
using cathedral;
using ki.events;
using UnityEngine;
using Color = cathedral.Color;

namespace DeepView.Filter
{
    public class FreeTile : Base
    {
        [SerializeField]
        private GameViewer gameViewer;

        [SerializeField]
        private GameObject neutralTile;

        [SerializeField]
        private GameObject ownedTile;

        protected override void OnFilterSet()
        {
            this.gameViewer.SetGame(this.filter.filter.game);
            this.gameViewer.HighlightTiles(this.filter.filter.game, Color.None, this.neutralTile);
            this.gameViewer.HighlightTiles(this.filter.filter.game, Color.Black_Owned, this.ownedTile);
            this.gameViewer.HighlightTiles(this.filter.filter.game, Color.White_Owned, this.ownedTile);

            // Equal counts are tested first, so 0 in and 0 out reads ALL_FREE. 5 in and 0 out
            // gives NONE_FREE, and 5 in and 2 out gives SOME_FREE.
            if (this.filter.filter.incoming.Count == this.filter.filter.outgoing.Count)
            {
                this.explanation.StringReference.TableEntryReference = "ON_FREE_TILE_FILTER_ALL_FREE";
            }
            else if (this.filter.filter.outgoing.Count <= 0)
            {
                this.explanation.StringReference.TableEntryReference = "ON_FREE_TILE_FILTER_NONE_FREE";
            }
            else
            {
                this.explanation.StringReference.TableEntryReference = "ON_FREE_TILE_FILTER_SOME_FREE";
            }
        }
    }
}
