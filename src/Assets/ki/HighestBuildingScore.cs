/*
 * Keeps every turn whose building has the highest score among the candidates, all ties included,
 * and reports that score in a Score event first.
 */
using System.Collections.Generic;
using cathedral;

namespace ki
{
    public class HighestBuildingScore : Filter
    {
        public HighestBuildingScore() : base("Highest Building Score")
        {
        }

        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            // Starting at 0 means an empty candidate list reports 0 and returns an empty list.
            var highestScore = 0;

            possibleTurns.ForEach(possibleTurn =>
            {
                if (possibleTurn.placement.building.score() > highestScore)
                {
                    highestScore = possibleTurn.placement.building.score();
                }
            });

            alertAllListenersAboutNewEvent(new events.Score(highestScore));
            return possibleTurns.FindAll(possibleTurn => possibleTurn.placement.building.score() >= highestScore);
        }

        protected override Filter specialDeepCopy()
        {
            return new HighestBuildingScore();
        }
    }
}
