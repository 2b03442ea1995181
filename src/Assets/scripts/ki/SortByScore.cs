/*
 * Sorts turns in place by the score() of the building each one places, highest first unless
 * ascending is set; the board is not consulted. For Blue, a Blue event is raised and the list is
 * returned unsorted.
 */
using System.Collections.Generic;
using cathedral;
using ki.events;

namespace ki
{
    public class SortByScore : Filter
    {
        #region Properties

        public bool ascending { get; set; }

        #endregion

        #region Constructor

        public SortByScore(bool ascending = false) : base("Sort by score(" + ascending + ")")
        {
            this.ascending = ascending;
        }

        #endregion

        #region Methods

        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            if (game.getCurrentPlayer() == Color.Blue)
            {
                alertAllListenersAboutNewEvent(new Blue());
                return possibleTurns;
            }

            if (ascending)
            {
                // Building scores 2 and 5 give -3, so the building scoring 2 comes first.
                possibleTurns.Sort((t1, t2) => t1.placement.building.score() - t2.placement.building.score());
            }
            else
            {
                possibleTurns.Sort((t1, t2) => t2.placement.building.score() - t1.placement.building.score());
            }

            return possibleTurns;
        }

        protected override Filter specialDeepCopy()
        {
            return new SortByScore(this.ascending);
        }

        #endregion
    }
}
