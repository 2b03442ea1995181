/*
 * Event with no payload, tagged KiEventType.NewTurn, holding only its type and time.
 */
namespace ki.events
{
    public class NewTurn : KiEvent
    {
        #region Constructor

        public NewTurn() : base(KiEventType.NewTurn)
        {
        }

        #endregion
    }
}
