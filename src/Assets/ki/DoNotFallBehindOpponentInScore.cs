/*
 * Keeps only turns after which the current player's score, minus the placed building's score, does
 * not exceed the opponent's score. If no turn qualifies, it falls back to the highest-scoring
 * buildings and records this in ToFarBehind. Blue's turns pass through unchanged after a Blue
 * event.
 */
using System.Collections.Generic;
using cathedral;

namespace ki
{
    public class DoNotFallBehindOpponentInScore : Filter
    {
        public DoNotFallBehindOpponentInScore()
            : base("Keep own score over or same as opponent")
        {
        }

        /// <summary>
        /// True when the last call found no turn meeting the score rule; reset at the start of each
        /// call and carried into deep copies.
        /// </summary>
        public bool ToFarBehind { get; private set; }

        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            ToFarBehind = false;
            if (game.getCurrentPlayer() != Color.Blue)
            {
                var filtered = possibleTurns.FindAll(possibleTurn =>
                {
                    // With own score 20, opponent 15 and a building worth 5, 20 - 5 = 15 <= 15
                    // keeps the turn; a building worth 3 gives 17 and drops it.
                    return game.score()[game.getCurrentPlayer()] - possibleTurn.placement.building.score() <=
                           game.score()[Colors.getOpponent(game.getCurrentPlayer())];
                });

                // An empty input also lands here: ToFarBehind becomes true and the fallback
                // returns an empty list.
                if (filtered.Count <= 0)
                {
                    ToFarBehind = true;
                    int highestScore = 0;
                    possibleTurns.ForEach(possibleTurn =>
                    {
                        if (possibleTurn.placement.building.score() > highestScore)
                        {
                            highestScore = possibleTurn.placement.building.score();
                        }
                    });
                    // Every turn tied at the highest building score is kept.
                    filtered = possibleTurns.FindAll(possibleTurn => possibleTurn.placement.building.score() >= highestScore);
                }
                else
                {
                    ToFarBehind = false;
                }

                return filtered;
            }

            alertAllListenersAboutNewEvent(new events.Blue());
            return possibleTurns;
        }

        protected override Filter specialDeepCopy()
        {
            return new DoNotFallBehindOpponentInScore() {ToFarBehind = ToFarBehind};
        }
    }
}
