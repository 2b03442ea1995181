/*
 * Keeps every turn whose building has the lowest score among the candidates, all ties included,
 * and reports that score in a Score event first.
 */
using System.Collections.Generic;
using cathedral;

namespace ki
{
    public class LowestBuildingScore : Filter
    {
        public LowestBuildingScore() : base("Lowest Building Score")
        {
        }

        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            // The search starts from 10, so an empty input reports 10, and if every building
            // scored above 10 none would be kept.
            var lowestScore = 10;

            possibleTurns.ForEach(possibleTurn =>
            {
                if (possibleTurn.placement.building.score() < lowestScore)
                {
                    lowestScore = possibleTurn.placement.building.score();
                }
            });

            alertAllListenersAboutNewEvent(new events.Score(lowestScore));
            return possibleTurns.FindAll(possibleTurn => possibleTurn.placement.building.score() <= lowestScore);
        }

        protected override Filter specialDeepCopy()
        {
            return new LowestBuildingScore();
        }
    }
}
