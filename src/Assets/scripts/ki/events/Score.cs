/*
 * Event carrying one integer score, tagged KiEventType.Score, plus the base type and time.
 */
namespace ki.events
{
    public class Score : KiEvent
    {
        #region Properties

        public int score { get; }

        #endregion

        #region Constructor

        public Score(int score) : base(KiEventType.Score)
        {
            this.score = score;
        }

        #endregion
    }
}
