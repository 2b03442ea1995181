/*
 * Event carrying a single placement, tagged KiEventType.Placement; the placement is fixed at
 * construction.
 */
using cathedral;

namespace ki.events
{
    public class APlacement : KiEvent
    {
        #region Properties

        public Placement placement { get; }

        #endregion

        #region Constructor

        public APlacement(Placement placement) : base(KiEventType.Placement)
        {
            this.placement = placement;
        }

        #endregion
    }
}
