/*
 * Sorts turns in place by the current player's score minus the opponent's on each turn's resulting
 * board, largest difference first by default. For Blue, a Blue event is raised and the list is
 * returned unsorted.
 */
using System.Collections.Generic;
using cathedral;
using ki.events;

namespace ki
{
    public class SortByScoreDifference : Filter
    {
        #region Properties

        public bool ascending { get; set; }

        #endregion

        #region Constructor

        public SortByScoreDifference(bool ascending = false) : base("Sort by scoredifference(" + ascending + ")")
        {
            this.ascending = ascending;
        }

        #endregion

        #region Methods

        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            if (game.getCurrentPlayer() == Color.Blue)
            {
                alertAllListenersAboutNewEvent(new Blue());
                return possibleTurns;
            }

            Color player = game.getCurrentPlayer();
            // Colors.getOpponent supplies the other side here, where the other filters swap White
            // and Black inline.
            Color opponent = Colors.getOpponent(player);
            if (ascending)
            {
                possibleTurns.Sort((t1, t2) =>
                    (t1.GetBoard(true).score()[player] - t1.GetBoard(true).score()[opponent]) -
                    (t2.GetBoard(true).score()[player] - t2.GetBoard(true).score()[opponent]));
            }
            else
            {
                // A turn with scores 10 and 4 has key 6 and precedes one with key 2. Each
                // comparison rebuilds both keys from GetBoard(true).score().
                possibleTurns.Sort((t1, t2) =>
                    (t2.GetBoard(true).score()[player] - t2.GetBoard(true).score()[opponent]) -
                    (t1.GetBoard(true).score()[player] - t1.GetBoard(true).score()[opponent]));
            }


            return possibleTurns;
        }

        protected override Filter specialDeepCopy()
        {
            return new SortByScoreDifference(this.ascending);
        }

        #endregion
    }
}
