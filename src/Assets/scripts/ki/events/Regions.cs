/*
 * Event mapping a region-gain amount to the turns that reach it, tagged KiEventType.Regions; the
 * dictionary is held as passed.
 */
using System.Collections.Generic;

namespace ki.events
{
    public class Regions : KiEvent
    {
        #region Properties

        public Dictionary<int, List<PossibleTurn>> regionGainToTurns { get; }

        #endregion

        #region Constructor

        public Regions(Dictionary<int, List<PossibleTurn>> regionGainToTurns) : base(KiEventType.Regions)
        {
            this.regionGainToTurns = regionGainToTurns;
        }

        #endregion
    }
}
