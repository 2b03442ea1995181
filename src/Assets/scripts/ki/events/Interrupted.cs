/*
 * Event with no payload, tagged KiEventType.Interrupted, holding only its type and time.
 */
namespace ki.events
{
    public class Interrupted : KiEvent
    {
        #region Constructor

        public Interrupted() : base(KiEventType.Interrupted)
        {
        }

        #endregion
    }
}
