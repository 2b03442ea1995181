/*
 * Base type for the ki events: each one records its KiEventType and the local time of its
 * construction, and neither changes afterwards.
 */
using System;

namespace ki.events
{
    public abstract class KiEvent
    {
        #region Properties

        public KiEventType kiEventType { get; }
        public DateTime time { get; }

        #endregion

        #region Constructor

        public KiEvent(KiEventType kiEventType)
        {
            this.kiEventType = kiEventType;
            this.time = DateTime.Now;
        }

        #endregion

    }
}
