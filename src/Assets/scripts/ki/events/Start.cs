/*
 * Event with no payload, tagged KiEventType.Start, holding only its type and time.
 */
namespace ki.events
{
    public class Start : KiEvent
    {
        #region Construteor

        public Start() : base(KiEventType.Start)
        {
        }

        #endregion
    }
}
