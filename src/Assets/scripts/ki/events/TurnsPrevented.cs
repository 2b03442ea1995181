/*
 * Event mapping each of our turns to the opponent turns it prevents, the same shape as the map
 * PreventOpponentAreaClaim builds, tagged KiEventType.TurnsPrevented.
 */
using System.Collections.Generic;

namespace ki.events
{
    public class TurnsPrevented: KiEvent
    {
        #region Properties

        public Dictionary<PossibleTurn, List<PossibleTurn>> places { get; }

        #endregion

        #region Constructor

        public TurnsPrevented(Dictionary<PossibleTurn, List<PossibleTurn>> places) : base(KiEventType.TurnsPrevented)
        {
            this.places = places;
        }

        #endregion
    }
}
