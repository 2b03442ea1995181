/*
 * For Blue, keeps only turns whose anchor has both x and y between 3 and 6 inclusive, so (3, 6)
 * stays and (2, 5) is dropped; other players' turns pass through as the same list.
 */
using System.Collections.Generic;
using cathedral;

namespace ki
{
    public class GoodCathedralPlacement : Filter
    {
        public GoodCathedralPlacement()
            : base("Places the cathedral in a 'good' spot")
        {
        }

        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            if (game.getCurrentPlayer() == Color.Blue)
            {
                return possibleTurns.FindAll(possibleTurn =>
                    // Center Positions 
                    possibleTurn.placement.position.x >= 3 && possibleTurn.placement.position.x <= 6 &&
                    possibleTurn.placement.position.y >= 3 && possibleTurn.placement.position.y <= 6);
            }

            return possibleTurns;
        }

        protected override Filter specialDeepCopy()
        {
            return new GoodCathedralPlacement();
        }
    }
}
