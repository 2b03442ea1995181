/*
 * Keeps turns whose anchor tile is Color.None on the current board, which is indexed [y, x].
 */
using System.Collections.Generic;
using cathedral;

namespace ki
{
    public class OnFreeTile : Filter
    {
        public OnFreeTile() : base("On Free Tile")
        {
        }

        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            return possibleTurns.FindAll(possibleTurn =>
                game.getBoard().board[possibleTurn.placement.position.y, possibleTurn.placement.position.x] ==
                Color.None);
        }

        protected override Filter specialDeepCopy()
        {
            return new OnFreeTile();
        }
    }
}
