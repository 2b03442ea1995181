/*
 * One batch of candidate placements for a single getTurnsFor call, tagged with that call's id.
 * work() runs checkPlacements on the batch and leaves the turns in result, which stays null until
 * then.
 */
using System.Collections.Generic;
using cathedral;
using ki.helper;

namespace ki.worker
{
    internal class Work
    {
        #region Properties

        public int id { get; }
        public Game game { get; }
        public List<Placement> possiblePlacements { get; }
        public List<PossibleTurn> result { get; set; }

        #endregion

        private bool _ignoreRules = false;

        #region Constructor

        public Work(int id, Game game, List<Placement> possiblePlacements, bool ignoreRules)
        {
            this.id = id;
            this.game = game;
            this._ignoreRules = ignoreRules;
            this.possiblePlacements = possiblePlacements;
        }

        #endregion

        #region Methods

        public void work()
        {
            // Called on a worker thread; the returned turns are read by the waiting getTurnsFor
            // call after it dequeues this object.
            result = PossibleTurns.checkPlacements(game, possiblePlacements, _ignoreRules);
        }

        #endregion
    }
}
