/*
 * Sorts turns in place by how much area the current player has claimed on the board each turn
 * produces, largest first by default. For Blue, a Blue event is raised and the list is returned
 * unsorted.
 */
using System.Collections.Generic;
using cathedral;
using ki.events;
using UnityEngine.Serialization;

namespace ki
{
    public class SortByRegionGain : Filter
    {
        #region Properties

        public bool ascending { get; set; }

        #endregion

        #region Constructor

        public SortByRegionGain(bool ascending = false) : base("Sort by gained region(" + ascending + ")")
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

            Color player = game.getCurrentPlayer();
            if (ascending)
            {
                // Subtracting the two area counts gives the comparison sign: areas 3 and 7 yield
                // -4, which puts the turn with 3 first.
                possibleTurns.Sort((t1, t2) =>
                    t1.GetBoard(true).getClaimedArea(player) - t2.GetBoard(true).getClaimedArea(player));
            }
            else
            {
                // Reversed operands put the larger claimed area first.
                possibleTurns.Sort((t1, t2) =>
                    t2.GetBoard(true).getClaimedArea(player) - t1.GetBoard(true).getClaimedArea(player));
            }


            return possibleTurns;
        }

        protected override Filter specialDeepCopy()
        {
            return new SortByRegionGain(this.ascending);
        }

        #endregion
    }
}
