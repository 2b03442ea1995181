/*
 * Keeps the first x turns in the incoming order, so its effect depends on how earlier filters
 * ordered the list.
 */
using System;
using System.Collections.Generic;
using cathedral;

namespace ki
{
    public class SelectFirstX : Filter
    {
        #region Properties

        public uint x { get; set; }

        #endregion

        #region Constructor

        public SelectFirstX(uint x) : base("Select First " + x)
        {
            this.x = x;
        }

        #endregion

        #region Methods

        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            // The count is clamped: x = 3 over 5 turns gives indices 0 to 2, over 2 turns gives
            // both, and x = 0 gives an empty list.
            return new List<PossibleTurn>(possibleTurns.GetRange(0,
                Math.Min((Int32) x, possibleTurns.Count)));
        }

        protected override Filter specialDeepCopy()
        {
            return new SelectFirstX(this.x);
        }

        #endregion
    }
}
