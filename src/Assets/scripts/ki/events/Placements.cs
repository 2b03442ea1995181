/*
 * Event carrying a list of placements, tagged KiEventType.Placements; the list is held as passed,
 * not copied.
 */
using System.Collections.Generic;
using cathedral;

namespace ki.events
{
    public class Placements : KiEvent
    {
        #region Properties

        public List<Placement> placements { get; }

        #endregion
        
        #region Constructor

        public Placements(List<Placement> placements) : base(KiEventType.Placements)
        {
            this.placements = placements;
        }

        #endregion
    }
}
