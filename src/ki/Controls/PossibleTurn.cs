/*
 * Pairs a placement with the board that results from it and builds that board's regions only when
 * first asked. Two turns are equal when both placement and board are equal.
 */
using cathedral;

namespace ki
{
    public class PossibleTurn
    {
        public Placement placement { get; }
        private Board board;
        /// <summary>
        /// Set once regions are built, so buildRegions runs at most once per turn.
        /// </summary>
        private bool regions;

        public Board GetBoard(bool build = true)
        {
            // Passing false returns the board without building regions, for callers that only read
            // cells.
            if (!regions && build)
            {
                board.buildRegions(placement);
                regions = true;
            }

            return board;
        }

        public PossibleTurn(Placement placement, Board board)
        {
            this.placement = placement;
            this.board = board;
        }

        public override bool Equals(object obj)
        {
            return obj is PossibleTurn pt ? placement.Equals(pt.placement) && board.Equals(pt.board) : false;
        }

        public override int GetHashCode()
        {
            // Hashes the same two fields Equals compares, so equal turns share a hash.
            return (placement, board).GetHashCode();
        }
    }
}
