/*
 * Narrows our candidate turns to those that block the most opponent turns that would gain area. It
 * asks PossibleTurns for the opponent's turns and keeps those that pass Methods.CanCloseAnArea and
 * claim more than the opponent's current area plus AreaSizeGreaterThan. It stores them in
 * EnemyGains. Each of our turns is then scored by how many of those opponent placements fail on
 * the board it produces, and only the top-scoring turns survive.
 */
using System.Collections.Generic;
using System.Linq;
using cathedral;
using ki.events;
using ki.helper;

namespace ki
{
    public class PreventOpponentAreaClaim : Filter
    {
        #region Properties

        /// <summary>
        /// Margin for an opponent gain: with a current opponent area of 5 and the default 1, an
        /// opponent turn counts only if it yields 7 or more.
        /// </summary>
        public int AreaSizeGreaterThan { get; set; } = 1;
        /// <summary>
        /// Replaced on every filter call, so it holds only the opponent gains found in the most
        /// recent call.
        /// </summary>
        public List<PossibleTurn> EnemyGains { get; private set; } = new List<PossibleTurn>();

        #endregion

        #region Constructor

        public PreventOpponentAreaClaim() : base("Prevent opponent from claiming area")
        {
        }

        #endregion

        #region Methods

        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            EnemyGains.Clear();
            // For the Blue player the result is an empty list, not the input.
            if (game.getCurrentPlayer() == Color.Blue)
            {
                return new List<PossibleTurn>();
            }

            // Black and White swap here; Blue was handled above.
            Color opponent = game.getCurrentPlayer() == Color.White ? Color.Black : Color.White;

            // Get the opponent's perspective
            List<PossibleTurn> opponentPossibleTurns = PossibleTurns.getTurnsFor(game, opponent, true);
            // Filter for turns that can claim an area
            opponentPossibleTurns = opponentPossibleTurns.FindAll(turn => Methods.CanCloseAnArea(turn, game.getBoard()));
            // Filter for turns that are gaining more than the current area
            opponentPossibleTurns = opponentPossibleTurns.FindAll(p =>
                p.GetBoard(true).getClaimedArea(opponent) >
                game.getBoard().getClaimedArea(opponent) + AreaSizeGreaterThan);

            // Save enemy's gaining turns
            EnemyGains = new List<PossibleTurn>(opponentPossibleTurns);

            // Identify our turns that can claim an area
            List<PossibleTurn> turnsThatCanClaim = possibleTurns.FindAll(turn => Methods.CanCloseAnArea(turn, game.getBoard()));
            Dictionary<PossibleTurn, List<PossibleTurn>> turnsToTurnsPreventing =
                new Dictionary<PossibleTurn, List<PossibleTurn>>();
            int max = 0;
            foreach (PossibleTurn turn in possibleTurns)
            {
                // && binds tighter than ||, so an opponent placement is checked if our turn can
                // itself close an area or lies within 3 cells on both axes. It counts as prevented
                // when placing it on a copy of our resulting board returns false.
                List<PossibleTurn> turnsPreventing =
                    opponentPossibleTurns.FindAll(p =>
                        (turnsThatCanClaim.Contains(turn) || System.Math.Abs(turn.placement.position.x -
                                                                             p.placement.position.x) <= 3 &&
                         System.Math.Abs(turn.placement.position.y - p.placement.position.y) <= 3) &&
                        !turn.GetBoard(true).copy().placeBuilding(p.placement, true));
                // Turns that prevent nothing never enter the map, so they can never be returned.
                if (turnsPreventing.Count > 0)
                {
                    turnsToTurnsPreventing.Add(turn, new List<PossibleTurn>(turnsPreventing));
                }

                if (turnsPreventing.Count > max)
                {
                    max = turnsPreventing.Count;
                }
            }

            List<PossibleTurn> filteredTurns = new List<PossibleTurn>();
            // Since max is the largest count, >= keeps only ties at the maximum: counts 2, 0, 2, 1
            // return the two turns with 2. With no opponent gains the result is empty.
            foreach (KeyValuePair<PossibleTurn, List<PossibleTurn>> keyValuePair in turnsToTurnsPreventing)
            {
                if (keyValuePair.Value.Count >= max)
                {
                    filteredTurns.Add(keyValuePair.Key);
                }
            }

            return filteredTurns;
        }

        protected override Filter specialDeepCopy()
        {
            return new PreventOpponentAreaClaim
            {
                AreaSizeGreaterThan = this.AreaSizeGreaterThan,
                EnemyGains = new List<PossibleTurn>(this.EnemyGains)
            };
        }

        #endregion
    }
}
