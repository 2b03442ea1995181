/*
 * Keeps the last x turns of the incoming order, copying them into a new list.
 */
using System;
using System.Collections.Generic;
using cathedral;

namespace ki
{
    public class SelectLastX : Filter
    {
        #region Properties

        public uint x { get; set; }

        #endregion

        #region Constructor

        public SelectLastX(uint x) : base("Select last " + x)
        {
            this.x = x;
        }

        #endregion

        #region Methods

        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            // The start is clamped at 0 and the length at the list size. With 5 turns and x = 2,
            // it starts at 3 and takes indices 3 and 4. With 1 turn and x = 3, it starts at 0 and
            // takes 1.
            return new List<PossibleTurn>(possibleTurns.GetRange(Math.Max(0, possibleTurns.Count - (Int32) x),
                Math.Min((Int32) x, possibleTurns.Count)));
        }

        protected override Filter specialDeepCopy()
        {
            return new SelectLastX(x);
        }
        #endregion
    }
}
