/*
 * Keeps the possible turns that grow the current player's region size the most. For each turn the
 * gain is the region size on the board after the turn minus the size on the current board, and
 * only positive gains count. Turns are grouped by gain, and the largest group is returned and kept
 * in BiggestGains, with every positive gain turn in Gains. With onlyMultipleBuildings, turns are
 * first limited to those with a corner next to a cell of the building's own colour.
 */
using System.Collections.Generic;
using cathedral;

namespace ki
{
    public class BiggestRegionGain : Filter
    {
        public bool withStones { get; set; }
        public bool onlyMultipleBuildings { get; set; }

        /// <summary>
        /// Largest gain found in the last run, 0 when no turn gained.
        /// </summary>
        public int biggestRegion { get; private set; }

        public List<PossibleTurn> Gains { get; private set; } = new List<PossibleTurn>();

        public List<PossibleTurn> BiggestGains { get; private set; } = new List<PossibleTurn>();


        public BiggestRegionGain(bool withStones, bool onlyMultipleBuildings) : base("Where the biggest are selected")
        {
            this.withStones = withStones;
            this.onlyMultipleBuildings = onlyMultipleBuildings;
        }

        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            Dictionary<int, List<PossibleTurn>> gains = new Dictionary<int, List<PossibleTurn>>();
            biggestRegion = 0;
            Gains.Clear();
            BiggestGains.Clear();
            if (onlyMultipleBuildings)
            {
                // Uses GetBoard(false) so this check reads cells without building regions.
                possibleTurns = possibleTurns.FindAll(turn => BordersOnOther(turn.placement, turn.GetBoard(false)));
                
            }
            foreach (PossibleTurn turn in possibleTurns)
            {
                // Before 10 and after 16 gives a gain of 6; withStones and a building score of 3
                // make it 9.
                int gain = turn.GetBoard().regionSize(game.getCurrentPlayer()) -
                           game.getBoard().regionSize(game.getCurrentPlayer());
                if (gain > 0)
                {
                    if (withStones) gain += turn.placement.building.score();
                    if (!gains.ContainsKey(gain)) gains.Add(gain, new List<PossibleTurn>());
                    gains[gain].Add(turn);
                    Gains.Add(turn);
                    if (gain > biggestRegion) biggestRegion = gain;
                }
            }

            if (biggestRegion > 0)
            {
                // BiggestGains is the same list instance that is returned.
                BiggestGains = gains[biggestRegion];
                return gains[biggestRegion];
            }

            // An empty result makes Filter.execute hand the input through unchanged.
            return new List<PossibleTurn>();
        }


        private static bool BordersOnOther(Placement turnPlacement, Board board)
        {
            
            // Each corner offset is moved to the placement position and checked on the board,
            // which is indexed row y, column x.
            foreach (Position offset in turnPlacement.building.Corners(turnPlacement.direction))
            {
                Position check = offset + turnPlacement.position;
                if (check.Viable && board.board[check.y, check.x] == turnPlacement.building.color)
                {
                    return true;
                }
            }

            return false;
        }

        protected override Filter specialDeepCopy()
        {
            return new BiggestRegionGain(withStones, onlyMultipleBuildings)
            {
                Gains = new List<PossibleTurn>(Gains),
                BiggestGains = new List<PossibleTurn>(BiggestGains),
                biggestRegion = biggestRegion
            };
        }
    }
}
