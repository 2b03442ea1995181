/*
 * Reorders turns by whether the board cell at each placement's anchor is empty (Color.None) or
 * occupied. It sorts the passed list in place and returns that same list. For Blue, a Blue event
 * is raised to listeners and the list is left as it is.
 */
using System.Collections.Generic;
using cathedral;
using ki.events;

namespace ki
{
    public class SortByPlacementColor : Filter
    {
        #region Properties

        /// <summary>
        /// True puts turns on empty anchor cells first; false puts those on occupied cells first.
        /// </summary>
        public bool neutralToOwned { get; set; }

        #endregion

        #region Constructor

        public SortByPlacementColor(bool neutralToOwned = true) : base("Sort by color of placement position(" +
                                                                       neutralToOwned + ")")
        {
            this.neutralToOwned = neutralToOwned;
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

            if (neutralToOwned)
            {
                // Each turn maps to 0 for an empty cell and 1 otherwise, and the difference orders
                // 0 before 1. The board is indexed [y, x]. List.Sort is unstable, so turns with
                // equal keys may change their relative order.
                possibleTurns.Sort((t1, t2) =>
                    ((game.getBoard().board[t1.placement.position.y, t1.placement.position.x] == Color.None) ? 0 : 1) -
                    (game.getBoard().board[t2.placement.position.y, t2.placement.position.x] == Color.None ? 0 : 1));
            }
            else
            {
                // The operands are swapped so that occupied cells come first.
                possibleTurns.Sort((t1, t2) =>
                    ((game.getBoard().board[t2.placement.position.y, t2.placement.position.x] == Color.None) ? 0 : 1) -
                    (game.getBoard().board[t1.placement.position.y, t1.placement.position.x] == Color.None ? 0 : 1));
            }


            return possibleTurns;
        }

        protected override Filter specialDeepCopy()
        {
            return new SortByPlacementColor(this.neutralToOwned);
        }

        #endregion
    }
}
