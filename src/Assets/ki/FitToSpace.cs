/*
 * Searches depth first on a game copy with rules ignored for a sequence of the current player's
 * placements inside their own area that lowers that player's score the most. It backtracks through
 * a stack of (candidate list, index) pairs. The search ends when the candidates run out, a target
 * score is reached or the time budget is nearly spent. The caller's list is cleared and refilled
 * with the turns of the best sequence, in order; Blue gets an empty list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using cathedral;
using ki.helper;

namespace ki
{
    public class FitToSpace : Filter
    {
        public FitToSpace() : base("Fit the most into claimed space")
        {
        }

        protected override List<PossibleTurn> filter(Game game, List<PossibleTurn> possibleTurns)
        {
            var player = game.getCurrentPlayer();
            if (player == Color.Blue) return new List<PossibleTurn>();
            
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            
            // The search takes and undoes turns, so it works on a copy to leave the caller's game
            // as it was.
            game = game.copy();

            // Candidates are turns anchored on a tile of the player's owned color whose building
            // scores above 1, tried from the largest score down.
            var turns = possibleTurns.FindAll(turn => game.getBoard().GetColorOfPosition(turn.placement.position) == Colors.getOwned(player))
                .FindAll(turn => turn.placement.building.score() > 1);
            turns.Sort((a, b) => b.placement.building.score() - a.placement.building.score());

            game.ignoreRules = true;
            // Each entry holds one depth's candidate list and the index of the turn taken there;
            // the last entry is the most recent turn.
            var traced = new List<(List<PossibleTurn>, int)>();

            var bestTurns = new List<(List<PossibleTurn>, int)>();
            // Only scores below 50 are ever recorded as best.
            var bestScore = 50;
            
            // Target score, never negative: a score of 12 with 8 claimed tiles gives 4, and the
            // search stops once the score reaches 4.
            var missingArea = Math.Max(0, game.score()[player] - game.getBoard().getClaimedArea(player));
            // i may reach turns.Count so that an exhausted depth is noticed; 100 ms of the budget
            // are held back.
            for (var i = 0; i <= turns.Count && stopWatch.ElapsedMilliseconds < (maxExecutionTimeInMs - 100); i++)
            {
                if (i >= turns.Count && traced.Count <= 0)
                {
                    break;
                }

                // Backtrack: restore the parent depth's list and index and undo its turn; the loop
                // increment then moves to the next sibling.
                if (i >= turns.Count)
                {
                    turns = traced[traced.LastIndex()].Item1;
                    i = traced[traced.LastIndex()].Item2;
                    traced.RemoveAt(traced.LastIndex());
                    game.undoLastTurn();
                }
                else if (game.takeTurn(turns[i].placement))
                {
                    traced.Add((turns, i));
                    turns = GetTurnsLeft(turns, game);
                    // -1 so that the increment starts the new depth at index 0.
                    i = -1;
                }

                if (game.score()[player] < bestScore)
                {
                    bestScore = game.score()[player];
                    bestTurns.Clear();
                    // Stack entries are copied, and the lists they point to are never modified
                    // afterwards, so the recorded path stays intact.
                    bestTurns.AddRange(traced);
                    
                }

                if (game.score()[player] <= missingArea)
                {
                    break;
                }

            }
            
            stopWatch.Stop();
            
            // If no score under 50 was reached, the result is empty.
            possibleTurns.Clear();
            foreach (var tuple in bestTurns)
            {
                possibleTurns.Add(tuple.Item1[tuple.Item2]);
            }

            return possibleTurns;
        }

        protected override Filter specialDeepCopy()
        {
            return new FitToSpace();
        }
        
        /// <summary>
        /// Keeps the candidates that can still be placed after the turns already taken, trying each
        /// on a separate copy and undoing it again.
        /// </summary>
        private static List<PossibleTurn> GetTurnsLeft(List<PossibleTurn> possibilities, Game game)
        {
            game = game.copy();
            game.ignoreRules = true;
            return possibilities.FindAll(turn =>
            {
                if (game.takeTurn(turn.placement))
                {
                    game.undoLastTurn();
                    return true;
                }

                return false;
            });
        }
    }
}
