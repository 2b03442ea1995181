/*
 * Payload-free event that the sorting filters raise when the current player is Blue.
 */
namespace ki.events
{
    public class Blue : KiEvent
    {
        #region Constructor

        public Blue() : base(KiEventType.Blue)
        {
        }

        #endregion
    }
}
