/*
 * Enumerates and caches legal turns per player. A static constructor tries every building at every
 * cell and allowed direction on an empty board, giving candidate placements per color and building
 * id. getTurnsFor returns cached turns for the current board when present. Otherwise it picks
 * candidates from the cache of the board three turns back or from the empty-board list. It splits
 * them into batches of 50 for BackgroundWorker's threads, waits for every batch tagged with its
 * call id, and caches the results per building id.
 */
using System.Collections.Generic;
using cathedral;
using System;
using System.Diagnostics;
using System.Linq;
using ki.events;
using ki.worker;
using Debug = System.Diagnostics.Debug;

namespace ki.helper
{
    public class PossibleTurns
    {
        #region Variables

        /// All possible player placements(without ki selection algorithm applyed).
        private static Dictionary<Color, Dictionary<int, List<Placement>>> allPossiblePlacements =
            new Dictionary<Color, Dictionary<int, List<Placement>>>();

        ///All possible player turns(based on last Board) (with ki selection algorithm applyed)
        private static Dictionary<int[], Dictionary<Color, Dictionary<int, List<PossibleTurn>>>>
            allPossibleTurnsForBoard = new Dictionary<int[], Dictionary<Color, Dictionary<int, List<PossibleTurn>>>>();

        /// <summary>
        /// Supplies a fresh id for each uncached getTurnsFor call; results on the shared queue are
        /// matched by this id.
        /// </summary>
        private static int idCounter = 0;

        #endregion

        #region Construction

        /// Initialize all possible player placements.
        static PossibleTurns()
        {
            // Setup dictionarys
            allPossiblePlacements.Add(Color.Blue, new Dictionary<int, List<Placement>>());
            allPossiblePlacements.Add(Color.Black, new Dictionary<int, List<Placement>>());
            allPossiblePlacements.Add(Color.White, new Dictionary<int, List<Placement>>());
            // calculateFirst indexes the outer map by each building's color, so all three color
            // entries must exist before it runs.
            calculateFirst();
        }

        /// Will calculate all possible placements for both players and for each type of building. This is for an empty board.
        private static void calculateFirst()
        {
            // A fresh game with ignoreRules set. Each successful takeTurn is undone at once, so
            // every trial starts from the same empty board.
            Game game = new Game();
            game.ignoreRules = true;
            foreach (Building building in game.lastTurn().board.freeBuildings.Keys)
            {
                // One list per color and building id, filled across all 100 cells.
                allPossiblePlacements[building.color][building.id] = new List<Placement>();
                for (int y = 0; y < 10; y++)
                {
                    for (int x = 0; x < 10; x++)
                    {
                        Position pos = new Position(x, y);
                        // Full tries 270, 180 and 90 degrees here and Half only 90. Every listed
                        // case then falls through to the 0-degree trial below, giving Full four
                        // directions, Half two and No one.
                        switch (building.turnable)
                        {
                            case Turnable.No:
                                break;
                            case Turnable.Half:
                                Placement placementHalf =
                                    new Placement(pos, Direction._90, building);
                                if (game.takeTurn(placementHalf, true))
                                {
                                    allPossiblePlacements[building.color][building.id].Add(placementHalf);
                                    game.undoLastTurn();
                                }

                                break;
                            case Turnable.Full:
                                Placement placement1 =
                                    new Placement(pos, Direction._270, building);
                                if (game.takeTurn(placement1, true))
                                {
                                    allPossiblePlacements[building.color][building.id].Add(placement1);
                                    game.undoLastTurn();
                                }

                                Placement placement2 =
                                    new Placement(pos, Direction._180, building);
                                if (game.takeTurn(placement2, true))
                                {
                                    allPossiblePlacements[building.color][building.id].Add(placement2);
                                    game.undoLastTurn();
                                }

                                Placement placement3 =
                                    new Placement(pos, Direction._90, building);
                                if (game.takeTurn(placement3, true))
                                {
                                    allPossiblePlacements[building.color][building.id].Add(placement3);
                                    game.undoLastTurn();
                                }

                                break;
                            default:
                                // continue also skips the 0-degree trial, so an unlisted Turnable
                                // value yields no placements at that cell.
                                continue;
                        }

                        Placement placement =
                            new Placement(pos, Direction._0, building);
                        if (game.takeTurn(placement, true))
                        {
                            allPossiblePlacements[building.color][building.id].Add(placement);
                            game.undoLastTurn();
                        }
                    }
                }
            }
        }

        #endregion

        #region Utility

        /// <summary>
        /// Find Possible Placements for <see cref="Game.getCurrentPlayer"/>
        /// </summary>
        /// <param name="game">Current Game state</param>
        /// <param name="ignoreRules">Ignore the games rules</param>
        /// <returns>Array of possible Turns</returns>
        public static List<PossibleTurn> getTurnsFor(Game game, bool ignoreRules = false)
        {
            // Uses the current player and delegates to the per-player overload.
            return getTurnsFor(game, game.getCurrentPlayer(), ignoreRules);
        }

        /// <summary>
        /// Get All Possible Turns
        /// </summary>
        /// <param name="game">Current Game state</param>
        /// <param name="ignoreRules">Ignore the games rules</param>
        /// <returns>Array of all possible Turns</returns>
        public static List<PossibleTurn> getAllTurns(Game game, bool ignoreRules = false)
        {
            List<PossibleTurn> possibleTurns = new List<PossibleTurn>();
            // Concatenates the turns for Blue, Black and White, each computed or read from cache
            // by the per-player overload.
            foreach (Color color in allPossiblePlacements.Keys)
            {
                possibleTurns.AddRange(getTurnsFor(game, color, ignoreRules));
            }

            return possibleTurns;
        }

        public static void clearPossibleTurns()
        {
            // Drops only the per-board cache; the empty-board placements built in the static
            // constructor remain.
            allPossibleTurnsForBoard.Clear();
        }

        /// <summary>
        /// Sums turn counts for all three colors with rules ignored, printing the running total
        /// after each color.
        /// </summary>
        public static int getNumberOfPossibleTurnsInGame(Game game)
        {
            int number = 0;
            number += getTurnsFor(game, Color.Blue, true).Count;
            Console.WriteLine(number);
            number += getTurnsFor(game, Color.Black, true).Count;
            Console.WriteLine(number);
            number += getTurnsFor(game, Color.White, true).Count;
            Console.WriteLine(number);
            return number;
        }


        /// <summary>
        /// Find Possible Turns for player
        /// </summary>
        /// <param name="game">Current Game state</param>
        /// <param name="player">Player to find all possible Turns for</param>
        /// <param name="ignoreRules">Ignore the games rules</param>
        /// <param name="debug">Print some debug messages to console</param>
        /// <returns>Array of possible Turns</returns>
        public static List<PossibleTurn> getTurnsFor(Game game, Color player, bool ignoreRules = false, bool debug = false)
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            List<PossibleTurn> possibleTurns = new List<PossibleTurn>();
            // On a cache hit, every per-building list stored for this board and player is returned
            // as is, without checking the turns again.
            if (allPossibleTurnsForBoard.ContainsKey(game.lastTurn().board.GetRepresentation()) &&
                allPossibleTurnsForBoard[game.lastTurn().board.GetRepresentation()].ContainsKey(player))
            {
                foreach (List<PossibleTurn> placements in
                    allPossibleTurnsForBoard[game.lastTurn().board.GetRepresentation()][player].Values)
                {
                    possibleTurns.AddRange(placements);
                }
            }
            else
            {
                List<Placement> possiblePlacements = new List<Placement>();
                // Only buildings the game reports as placeable for this player are used as
                // candidates in both branches below.
                List<Building> placeableBuildings = game.getPlacableBuildings(player);

                // Due to symetric triks we can sometimes use really old boards from the last time this player made a placement
                #region Last Used Placement Detection

                int lastBoardForPlacementOfPlayer = game.turns.Count - 3;
                // The board from three turns back is reused only if its cache has an entry for
                // this player and every building placed on it is still placed now. Its cached
                // placements then replace the empty-board list.
                if (lastBoardForPlacementOfPlayer >= 0 &&
                    allPossibleTurnsForBoard.ContainsKey(game.turns[lastBoardForPlacementOfPlayer].board
                        .GetRepresentation()) &&
                    allPossibleTurnsForBoard[game.turns[lastBoardForPlacementOfPlayer].board.GetRepresentation()]
                        .ContainsKey(player) &&
                    game.turns[lastBoardForPlacementOfPlayer].board.placedBuildings.All(game.lastTurn().board.placedBuildings.Contains))
                {
                    foreach (Building placeableBuilding in placeableBuildings)
                    {
                        // LastIndex() - 2 is the same index as turns.Count - 3 checked above.
                        possiblePlacements.AddRange(
                            allPossibleTurnsForBoard[
                                game.turns[game.turns.LastIndex() - 2].board.GetRepresentation()][
                                player][placeableBuilding.id].Select(turn => turn.placement));
                    }
                }
                else
                {
                    foreach (Building placeableBuilding in placeableBuildings)
                    {
                        // Fallback: every empty-board placement of each placeable building.
                        possiblePlacements.AddRange(allPossiblePlacements[player][placeableBuilding.id]);
                    }
                }

                #endregion


                // The new magic
                int timesToDeque = 50;

                // Counts batches, not threads; each batch comes back as exactly one result.
                int availableWorkers = 0;

                int currentWorkId = idCounter++;
                // Load into worker queue
                for (int i = 0; i < possiblePlacements.Count; i += timesToDeque)
                {
                    // Batches hold up to 50 placements: 120 candidates become slices 0-49, 50-99
                    // and 100-119, so three results are awaited. Every batch receives the same
                    // game object.
                    BackgroundWorker.work.Enqueue(new Work(currentWorkId, game,
                        possiblePlacements.GetRange(i, System.Math.Min(possiblePlacements.Count - i, timesToDeque)),
                        ignoreRules));
                    availableWorkers++;
                }

                // Wait until all are done
                int currentFinished = 0;
                // Busy-waits by peeking at the head of the shared results queue. Only results with
                // this call's id are dequeued, so a result from another call at the head is left
                // for its own caller while this loop keeps spinning.
                while (currentFinished < availableWorkers)
                {
                    if (BackgroundWorker.results.Count > 0 && BackgroundWorker.results.TryPeek(out Work result))
                    {
                        if (result.id == currentWorkId)
                        {
                            BackgroundWorker.results.TryDequeue(out result);
                            // Batches are dequeued in the order they finish, so the order of
                            // possibleTurns follows completion, not the order of the candidates.
                            possibleTurns.AddRange(result.result);
                            currentFinished++;
                        }
                    }
                }

                // The nested maps for this board and player are created the first time results are
                // stored.
                if (!allPossibleTurnsForBoard.ContainsKey(game.lastTurn().board.GetRepresentation()))
                {
                    allPossibleTurnsForBoard[game.lastTurn().board.GetRepresentation()] =
                        new Dictionary<Color, Dictionary<int, List<PossibleTurn>>>();
                }

                if (!allPossibleTurnsForBoard[game.lastTurn().board.GetRepresentation()].ContainsKey(player))
                {
                    allPossibleTurnsForBoard[game.lastTurn().board.GetRepresentation()][player] =
                        new Dictionary<int, List<PossibleTurn>>();
                }

                // Results are stored per building id, which is how both the cache-hit path and the
                // three-turns-back path read them. A placeable building with no legal turns gets
                // an empty list.
                foreach (Building placeableBuilding in placeableBuildings)
                {
                    allPossibleTurnsForBoard[game.lastTurn().board.GetRepresentation()][player]
                        [placeableBuilding.id] =
                            possibleTurns.FindAll(turn => turn.placement.building.id == placeableBuilding.id);
                }
            }

            stopWatch.Stop();

            // The debug flag only controls printing the turn count and elapsed milliseconds.
            if (debug)
            {
                System.Console.WriteLine("(PermWorker)Time needed to find possible turns(" + possibleTurns.Count +
                                          "): " + stopWatch.ElapsedMilliseconds);
            }

            return possibleTurns;
        }


        ///Find all Possible Turns for game state and list of placements.
        public static List<PossibleTurn> checkPlacements(Game game, List<Placement> placementsToCheck,
            bool ignoreRules = false)
        {
            List<PossibleTurn> possibleTurns = new List<PossibleTurn>();
            // takeTurn and undoLastTurn act on gameCopy, not on the game shared across batches.
            // Each success records a copy of the board after placing, then undoes the turn before
            // the next trial.
            Game gameCopy = game.copy();
            // The rule setting applies to the copy only; the passed game keeps its own
            // ignoreRules.
            gameCopy.ignoreRules = ignoreRules;
            foreach (Placement placement in placementsToCheck)
            {
                if (gameCopy.takeTurn(placement, true))
                {
                    possibleTurns.Add(new PossibleTurn(placement, gameCopy.getBoard().copy()));
                    gameCopy.undoLastTurn();
                }
            }

            return possibleTurns;
        }

        #endregion
    }
}
