/*
 * Keeps turns whose resulting board gives the opponent a higher score than now. It records in
 * PlacementsToTake each placement on the current board that is missing from at least one of those
 * resulting boards. Blue gets an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using cathedral;

namespace ki
{
    public class IncreaseOpponentScore : Filter
    {
        /// <summary>
        /// Rebuilt on every call, so it only describes the latest call; deep copies get their own
        /// list.
        /// </summary>
        public List<Placement> PlacementsToTake { get; private set; } = new List<Placement>();

        public IncreaseOpponentScore() : base("Increase Opponent Score")
        {
        }

        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            PlacementsToTake = new List<Placement>();
            
            if (game.getCurrentPlayer() == Color.Blue) return new List<PossibleTurn>();

            var opponent = Colors.getOpponent(game.getCurrentPlayer());
            var score = game.score()[opponent];
            
            var turns = possibleTurns.FindAll(possibleTurn => possibleTurn.GetBoard().score()[opponent] > score);

            turns.ForEach(turn =>
            {
                game.getBoard().placedBuildings.ForEach(placement =>
                {
                    if (!turn.GetBoard().placedBuildings.Contains(placement))
                    {
                        PlacementsToTake.Add(placement);
                    }
                });
            });

            // Placements found through several turns are deduplicated with a HashSet, which relies
            // on Placement's equality and hash code.
            PlacementsToTake = new HashSet<Placement>(PlacementsToTake).ToList();
            
            return turns;
        }

        protected override Filter specialDeepCopy()
        {
            return new IncreaseOpponentScore() {PlacementsToTake = new List<Placement>(PlacementsToTake)};
        }
    }
}
