/*
 * Event carrying one building id, tagged KiEventType.BuildingId.
 */
using cathedral;

namespace ki.events
{
    public class BuildingId : KiEvent
    {
        #region Properties

        public int id { get; }

        #endregion

        #region Constructor

        public BuildingId(int id) : base(KiEventType.BuildingId)
        {
            this.id = id;
        }

        #endregion
    }
}
