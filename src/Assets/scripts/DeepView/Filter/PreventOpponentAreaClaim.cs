/*
 * On the filter's game, marks the cells the opponent would newly own after any of the filter's
 * EnemyGains. It then picks an explanation from how many such cells exist.
 */
using System.Collections.Generic;
using System.Linq;
using cathedral;
using ki;
using UnityEngine;

namespace DeepView.Filter
{
    public class PreventOpponentAreaClaim : Base
    {
        [SerializeField]
        private GameViewer gameViewer;

        [SerializeField]
        private GameObject enemyGain;

        protected override void OnFilterSet()
        {
            this.gameViewer.SetGame(this.filter.filter.game);

            var positions = new HashSet<Position>();

            var owner = this.filter.filter.game.getCurrentPlayer();
            // The opponent's owned colour, compared directly against board cells below.
            var opponent = Colors.getOwned(Colors.getOpponent(owner));

            foreach (var pt in ((ki.PreventOpponentAreaClaim) this.filter.filter).EnemyGains)
            {
                // The board is scanned as a fixed 10 by 10 grid indexed [y, x], while Position
                // takes x first.
                for (var y = 0; y < 10; y++)
                {
                    for (var x = 0; x < 10; x++)
                    {
                        // A cell counts only if it is not opponent-owned now but is opponent-owned
                        // in the board from GetBoard(true). The HashSet keeps a cell once even
                        // when several gains claim it.
                        if (this.filter.filter.game.getBoard().board[y, x] != opponent && pt.GetBoard(true).board[y, x] == opponent)
                        {
                            positions.Add(new Position(x, y));
                        }
                    }
                }
            }
            
            this.gameViewer.HighlightPositions(positions.ToList(), this.enemyGain);

            if (this.filter.filter.incoming.Count <= 0)
            {
                this.explanation.StringReference.TableEntryReference = "NOTHING_TO_PLACE";
            }
            else if (positions.Count <= 0)
            {
                this.explanation.StringReference.TableEntryReference = "PREVENT_OPPONENT_AREA_CLAIM_FILTER_NOTHING_TO_PREVENT";
            }
            else
            {
                this.explanation.StringReference.TableEntryReference = "PREVENT_OPPONENT_AREA_CLAIM_FILTER_PREVENTING";
            }
        }
    }
}
