/*
 * Event carrying a list of turns and a count that defaults to 1, tagged KiEventType.Turns.
 */
using System.Collections.Generic;
using cathedral;
using ki.helper;

namespace ki.events
{
    public class Turns : KiEvent
    {
        public List<PossibleTurn> places { get; }
        public uint number { get; }

        #region Constructor

        public Turns(List<PossibleTurn> places, uint number = 1) : base(KiEventType.Turns)
        {
            this.places = places;
            this.number = number;
        }

        #endregion
    }
}
