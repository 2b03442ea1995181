/*
 * Draws the recorded board and marks the cells that the current player would newly own after each
 * possible turn of the region-gain filter. Cells gained by turns listed in BiggestGains are
 * collected apart from those of the other gains, and both sets are highlighted. The explanation
 * entry depends on whether there was anything to place and whether any biggest gain claims a cell.
 */
using System.Collections.Generic;
using System.Linq;
using cathedral;
using UnityEngine;

namespace DeepView.Filter
{
    public class BiggestRegionGain : Base
    {
        [SerializeField] private GameViewer gameViewer;
        [SerializeField] private GameObject smallGain;
        [SerializeField] private GameObject bigGain;

        protected override void OnFilterSet()
        {
            gameViewer.SetGame(filter.filter.game, null);

            // HashSets drop duplicates when several turns claim the same cell; a cell can still
            // land in both sets if a biggest gain and a smaller gain both claim it.
            var smallGainPositions = new HashSet<Position>();
            var bigGainPositions = new HashSet<Position>();
            foreach (var possibleTurn in ((ki.BiggestRegionGain) filter.filter).Gains)
            {
                if (((ki.BiggestRegionGain) filter.filter).BiggestGains.Contains(possibleTurn))
                {
                    // Scans a fixed 10 by 10 board, indexed [y, x], while Position takes (x, y). A
                    // cell counts when the current board does not hold the current player's owned
                    // value there but the board after possibleTurn, from GetBoard(true), does. For
                    // example, board[4, 3] empty now and owned afterwards adds Position(3, 4).
                    for (var y = 0; y < 10; y++)
                    {
                        for (var x = 0; x < 10; x++)
                        {
                            if (filter.filter.game.getBoard().board[y, x] !=
                                filter.filter.game.getCurrentPlayer().getOwned() &&
                                possibleTurn.GetBoard(true).board[y, x] == filter.filter.game.getCurrentPlayer()
                                    .getOwned())
                            {
                                bigGainPositions.Add(new Position(x, y));
                            }
                        }
                    }
                }
                else
                {
                    for (var y = 0; y < 10; y++)
                    {
                        for (var x = 0; x < 10; x++)
                        {
                            if (filter.filter.game.getBoard().board[y, x] !=
                                filter.filter.game.getCurrentPlayer().getOwned() &&
                                possibleTurn.GetBoard(true).board[y, x] == filter.filter.game.getCurrentPlayer()
                                    .getOwned())
                            {
                                smallGainPositions.Add(new Position(x, y));
                            }
                        }
                    }
                }
            }

            gameViewer.HighlightPositions(smallGainPositions.ToList(), smallGain);
            gameViewer.HighlightPositions(bigGainPositions.ToList(), bigGain);

            if (!filter.filter.incoming.Any())
            {
                explanation.StringReference.TableEntryReference = "NOTHING_TO_PLACE";
            }
            else if (!bigGainPositions.Any())
            {
                explanation.StringReference.TableEntryReference = "BIGGEST_REGION_GAIN_FILTER_NOTHING_TO_CLAIM";
            }
            else
            {
                explanation.StringReference.TableEntryReference = "BIGGEST_REGION_GAIN_FILTER_CLAIMING";
            }
        }
    }
}
