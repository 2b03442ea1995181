/*
 * Event tagged KiEventType.End that carries a list of resulting turns, stored as the passed
 * reference.
 */
using System.Collections.Generic;

namespace ki.events
{
    public class End : KiEvent
    {
        #region Properties

        public List<PossibleTurn> results { get; }

        #endregion

        #region Constructor

        public End(List<PossibleTurn> results) : base(KiEventType.End)
        {
            this.results = results;
        }

        #endregion
    }
}
